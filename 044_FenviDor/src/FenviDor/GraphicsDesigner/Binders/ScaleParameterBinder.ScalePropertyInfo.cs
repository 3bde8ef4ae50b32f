/*
 * Connects a scale preview shape (ScaleParameter) to the scale settings it draws and to the bar,
 * meter or sliding part those settings belong to, using one-way WPF bindings. Bind climbs two
 * levels with GetParentObject: from the scale settings to their scale-and-mark info, then to the
 * owning part info. The part that is found supplies the scale type, the float flag, the angles and
 * the min/max values and their types. The line, tick, mark and font settings always come from
 * scalePropertyInfo itself. If no supported part is found, only those common bindings are set.
 */
using System;
using System.Windows.Data;
using FenviDor.Components.Parts;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Binders.Converters;
using FenviDor.Models;
using FenviDor.GraphicsDesigner.Converters;
using Torvoto.Infrastructure;
using BarPart = FenviDor.Components.Parts.BarPart;
using MeterPart = FenviDor.Components.Parts.MeterPart;
using SlidingPart = FenviDor.Components.Parts.SlidingPart;

namespace FenviDor.GraphicsDesigner.Binders
{
    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// Live-links a scale preview to the scale settings and to the bar, meter or sliding part
        /// that owns them. Every binding is OneWay, so the preview follows the settings but never
        /// writes back. The paths are the ones the static constructor builds from the registered
        /// property names (ScaleParameterBinder.PathSetup.cs).
        /// </summary>
        public static void Bind(ScaleParameter scaleParameter, ScalePropertyInfo scalePropertyInfo)
        {
            // The three part locals start as null because later blocks test them to choose their
            // bindings. The scale-info locals need no initial value, since each is assigned inside
            // an if condition before it is read.
            BarPart.BarInfo barPartInfo = null;
            BarPart.BarScaleAndMarkInfo barScaleInfo;
            MeterPart.MeterInfo meterInfo = null;
            MeterPart.MeterScaleAndMarkInfo meterScaleAndMarkInfo;
            SlidingPart.SlidingInfo sliding = null;
            SlidingPart.SlidingScaleInfo scaleInfo;
            MultiBinding scaleTypeBinding, slidingScaleTypeBinding;
            // Both arguments are checked before any SetBinding call, so a null argument throws and
            // leaves the preview without any partial wiring.
            if (scaleParameter == null)
            {
                throw new ArgumentNullException("scaleParameter");
            }
            if (scalePropertyInfo == null)
            {
                throw new ArgumentNullException("scalePropertyInfo");
            }

            // The cast with as gives null when the parent is some other kind of object, so this
            // branch is skipped and barPartInfo stays null. It also stays null when the
            // grandparent is not a BarInfo, which skips every bar block below.
            if ((barScaleInfo = GetParentObject(scalePropertyInfo) as BarPart.BarScaleAndMarkInfo) != null)
            {
                barPartInfo = GetParentObject(barScaleInfo) as BarPart.BarInfo;
            }
            if (barPartInfo != null)
            {
                //scaleType
                scaleTypeBinding = new MultiBinding();
                // The converter reruns whenever either source changes, so switching the shape or
                // the direction re-derives the scale type.
                scaleTypeBinding.Bindings.Add(new Binding(BarShapePath) { Mode = BindingMode.OneWay, Source = barPartInfo });
                // A MultiBinding passes the values to its converter in the order the bindings were
                // added, so the converter receives the shape first and the clavate direction
                // second.
                scaleTypeBinding.Bindings.Add(new Binding(BarClavateDirectionPath) { Mode = BindingMode.OneWay, Source = barPartInfo });
                scaleTypeBinding.Converter = new BarShapeToScaleTypeConverter();
                // SetBinding replaces any binding or local value already set on ScaleTypeProperty.
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, scaleTypeBinding);

                //IsDotNumber
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty,
                    new Binding(BarReadAddressDataTypePath) { Mode = BindingMode.OneWay, Source = barPartInfo }
                    .Action(c => c.Converter = new DataTypeToIsFloatConverter()));
            }

            // Follows the same two-step parent climb as the bar case, this time looking for a
            // meter scale-and-mark info and then its MeterInfo.
            if ((meterScaleAndMarkInfo = GetParentObject(scalePropertyInfo) as MeterPart.MeterScaleAndMarkInfo) != null)
            {
                meterInfo = GetParentObject(meterScaleAndMarkInfo) as MeterPart.MeterInfo;
            }
            // A meter sets ScaleType as a plain local value and does not bind it, so the preview
            // stays Arc whatever later happens to the meter's settings.
            if (meterInfo != null)
            {
                //scaleType
                scaleParameter.ScaleType = ScaleType.Arc;

                //IsDotNumber
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty,
                    new Binding(MeterReadAddressDataTypePath) { Mode = BindingMode.OneWay, Source = meterInfo }
                    .Action(c => c.Converter = new DataTypeToIsFloatConverter()));
            }

            // Follows the same two-step parent climb for sliding parts: first a SlidingScaleInfo,
            // then its SlidingInfo.
            if ((scaleInfo = GetParentObject(scalePropertyInfo) as SlidingPart.SlidingScaleInfo) != null)
            {
                sliding = GetParentObject(scaleInfo) as SlidingPart.SlidingInfo;
            }
            if (sliding != null)
            {
                //scaleType
                slidingScaleTypeBinding = new MultiBinding();
                // The sliding scale type depends on both the sliding type and the direction.
                // Changing either one updates it.
                slidingScaleTypeBinding.Bindings.Add(new Binding(SlidingTypePath) { Mode = BindingMode.OneWay, Source = sliding });
                // The converter receives the sliding type first and the direction second, which is
                // the order the bindings were added here.
                slidingScaleTypeBinding.Bindings.Add(new Binding(SlidingDirectionPath) { Mode = BindingMode.OneWay, Source = sliding });
                slidingScaleTypeBinding.Converter = new SlidingTypeToScaleTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, slidingScaleTypeBinding);

                //IsDotNumber
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty,
                    new Binding(SlidingReadAddressDataTypePath) { Mode = BindingMode.OneWay, Source = sliding }
                    .Action(c => c.Converter = new DataTypeToIsFloatConverter()));
            }

            //scalePosistionType
            {
                // This binding and the line, tick and font bindings after it are set for every
                // call, whether or not a part was found, because their source is always
                // scalePropertyInfo.
                scaleParameter.SetBinding(ScaleParameter.ScalePositionTypeProperty, new Binding(PropertyScalePositionTypePath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //LineColor
            {
                scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding(PropertyLineColorPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //LineThickness
            {
                scaleParameter.SetBinding(ScaleParameter.LineThicknessProperty, new Binding(PropertyLineWidthPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //DashStyle
            {
                scaleParameter.SetBinding(ScaleParameter.DashStyleProperty, new Binding(PropertyLineDashStylePath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //StartAngle, EndAngle
            if (barPartInfo != null)
            {
                // The angles come from the part, not from the scale settings, so each kind of part
                // has its own block. The checks run in the order bar, meter, sliding.
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding(BarStartAnglePath) { Mode = BindingMode.OneWay, Source = barPartInfo });
                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding(BarEndAnglePath) { Mode = BindingMode.OneWay, Source = barPartInfo });
            }
            if (meterInfo != null)
            {
                // Meter angles are read from the meter's starting and end angle paths.
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding(MeterStartingAnglePath) { Mode = BindingMode.OneWay, Source = meterInfo });
                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding(MeterEndAnglePath) { Mode = BindingMode.OneWay, Source = meterInfo });
            }
            if (sliding != null)
            {
                // Sliding angles are read from the sliding part's start and end angle paths.
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding(SlidingStartAnglePath) { Mode = BindingMode.OneWay, Source = sliding });
                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding(SlidingEndAnglePath) { Mode = BindingMode.OneWay, Source = sliding });
            }

            //MasterScaleScores
            {
                // Master scale maps to MainScaleParts and MainScaleLength. Slave scale maps to
                // SubScaleParts and SubScaleLength. The names do not match one to one.
                scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding(PropertyMainScalePartsPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //masterScareLength
            {
                // The master tick length comes from MainScaleLength. The tick count was bound in
                // the block just above.
                scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty,
                    new Binding(PropertyMainScaleLengthPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //displaySlaveScale
            {
                // DisplaySlaveScale only carries the switch. The slave tick count and length below
                // are bound in every case, even when the switch is off.
                scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding(PropertyIsUseSubScalePath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });

            }

            //SlaveScaleScores
            {
                scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding(PropertySubScalePartsPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //slaveScareLength
            {
                scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty,
                    new Binding(PropertySubScaleLengthPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //displayAxis
            {
                // DisplayAxis is fed from IsUseAxis, and in the next block DisplayMark is fed from
                // IsUseFlag.
                scaleParameter.SetBinding(ScaleParameter.DisplayAxisProperty, new Binding(PropertyIsUseAxisPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //displayMark
            {
                scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty,
                    new Binding(PropertyIsUseFlagPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkIntegerLength
            {
                // The mark digit counts come from the scale settings, while IsFloat comes from the
                // part's read-address data type, so the two are set separately.
                scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding(PropertyIntegerPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkDecimalLength
            {
                scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding(PropertyDecimalPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkFontFamily
            {
                // The font family, size and colour for the marks all come from the scale settings
                // and have no converter, so the source values are passed on as they are.
                scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding(PropertyFontNamePath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkFontSize
            {
                scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding(PropertyFontSizePath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkFontColor
            {
                scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding(PropertyFontColorPath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MaxValue, MaxValueType, MinValue, MinValueType
            if (barPartInfo != null)
            {
                // Each limit is split into a constant value and a separate value type, and each
                // half gets its own binding from the part.
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty,
                    new Binding(BarMaximumConstantPath) { Mode = BindingMode.OneWay, Source = barPartInfo });

                // A Binding cannot be changed after it has been applied, so the variable is given
                // a new Binding for the minimum type rather than reusing the one already set.
                Binding barBinding = new Binding(BarMaximumTypePath) { Mode = BindingMode.OneWay, Source = barPartInfo };
                barBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, barBinding);

                scaleParameter.SetBinding(ScaleParameter.MinValueProperty,
                    new Binding(BarMinimumConstantPath) { Mode = BindingMode.OneWay, Source = barPartInfo });

                barBinding = new Binding(BarMinimumTypePath) { Mode = BindingMode.OneWay, Source = barPartInfo };
                barBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, barBinding);
            }
            if (meterInfo != null)
            {
                // For meters the constants come from MeterMaxConstantValue and
                // MeterMinConstantValue. Their types are read from separate paths below.
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty,
                    new Binding(MeterMaxConstantValuePath) { Mode = BindingMode.OneWay, Source = meterInfo });

                // Meters keep their type as a ValuesType beside the constant and need a different
                // converter from bar and sliding parts.
                Binding meterBinding = new Binding(MeterMaxValuePath) { Mode = BindingMode.OneWay, Source = meterInfo };
                // Each binding gets its own converter instance. Bar and sliding parts instead use
                // NumberInfoTypeToScaleValueTypeConverter.
                meterBinding.Converter = new ValuesTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, meterBinding);

                scaleParameter.SetBinding(ScaleParameter.MinValueProperty,
                    new Binding(MeterMinConstantValuePath) { Mode = BindingMode.OneWay, Source = meterInfo });

                meterBinding = new Binding(MeterMinValuePath) { Mode = BindingMode.OneWay, Source = meterInfo };
                meterBinding.Converter = new ValuesTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, meterBinding);
            }
            if (sliding != null)
            {
                // Sliding parts follow the same pattern as bar parts: a constant path plus a type
                // path that goes through NumberInfoTypeToScaleValueTypeConverter.
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty,
                    new Binding(SlidingMaximumConstantPath) { Mode = BindingMode.OneWay, Source = sliding });

                Binding slidingBinding = new Binding(SlidingMaximumTypePath) { Mode = BindingMode.OneWay, Source = sliding };
                slidingBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, slidingBinding);

                scaleParameter.SetBinding(ScaleParameter.MinValueProperty,
                    new Binding(SlidingMinimumConstantPath) { Mode = BindingMode.OneWay, Source = sliding });

                // A new Binding is built for the minimum type because the maximum-type binding has
                // already been applied to the preview.
                slidingBinding = new Binding(SlidingMinimumTypePath) { Mode = BindingMode.OneWay, Source = sliding };
                slidingBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, slidingBinding);
            }

            //ReverseScale
            {
                // ReverseScale is the last common binding. None of the common bindings depend on
                // the order they are set in, because each one targets a different property.
                scaleParameter.SetBinding(ScaleParameter.ReverseScaleProperty, new Binding(PropertyIsReversePath) { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }
        }


    }
}
