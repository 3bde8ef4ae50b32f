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
        /// writes back. Binding paths are plain strings: renaming a source property breaks its link
        /// silently instead of failing to compile.
        /// </summary>
        public static void Bind(ScaleParameter scaleParameter, ScalePropertyInfo scalePropertyInfo)
        {
            BarPart.BarInfo barPartInfo = null;
            BarPart.BarScaleAndMarkInfo barScaleInfo;
            MeterPart.MeterInfo meterInfo = null;
            MeterPart.MeterScaleAndMarkInfo meterScaleAndMarkInfo;
            SlidingPart.SlidingInfo sliding = null;
            SlidingPart.SlidingScaleInfo scaleInfo;
            MultiBinding scaleTypeBinding, slidingScaleTypeBinding;
            // Both arguments are checked before any parent lookup, so a null fails here and not
            // inside a cast.
            if (scaleParameter == null)
            {
                throw new ArgumentNullException("scaleParameter");
            }
            if (scalePropertyInfo == null)
            {
                throw new ArgumentNullException("scalePropertyInfo");
            }

            // Only a scale whose parent is a BarScaleAndMarkInfo, and whose grandparent is a
            // BarInfo, gets the bar bindings. If either cast fails, barPartInfo stays null and the
            // whole bar branch is skipped. The meter and sliding lookups below work the same way.
            if ((barScaleInfo = GetParentObject(scalePropertyInfo) as BarPart.BarScaleAndMarkInfo) != null)
            {
                barPartInfo = GetParentObject(barScaleInfo) as BarPart.BarInfo;
            }
            // If no part branch matches, scale type, IsFloat, angles and value range are never
            // bound here. Only the properties taken from scalePropertyInfo are linked.
            if (barPartInfo != null)
            {
                //scaleType
                scaleTypeBinding = new MultiBinding();
                // The converter reruns whenever either source changes, so switching the visibility
                // switch or the shape re-derives the scale type.
                scaleTypeBinding.Bindings.Add(new Binding("VisivilitySwitch") { Mode = BindingMode.OneWay, Source = barPartInfo });
                scaleTypeBinding.Bindings.Add(new Binding("Shape") { Mode = BindingMode.OneWay, Source = barPartInfo });
                scaleTypeBinding.Converter = new BarShapeToScaleTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, scaleTypeBinding);

                //IsDotNumber
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty,
                    new Binding("BasicNumericValue.DataType") { Mode = BindingMode.OneWay, Source = barPartInfo }
                    .Action(c => c.Converter = new DataTypeToIsFloatConverter()));
            }

            if ((meterScaleAndMarkInfo = GetParentObject(scalePropertyInfo) as MeterPart.MeterScaleAndMarkInfo) != null)
            {
                meterInfo = GetParentObject(meterScaleAndMarkInfo) as MeterPart.MeterInfo;
            }
            if (meterInfo != null)
            {
                //scaleType
                scaleParameter.ScaleType = ScaleType.Arc;

                //IsDotNumber
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty,
                    new Binding("ValueType") { Mode = BindingMode.OneWay, Source = meterInfo }
                    .Action(c => c.Converter = new DataTypeToIsFloatConverter()));
            }

            if ((scaleInfo = GetParentObject(scalePropertyInfo) as SlidingPart.SlidingScaleInfo) != null)
            {
                sliding = GetParentObject(scaleInfo) as SlidingPart.SlidingInfo;
            }
            if (sliding != null)
            {
                //scaleType
                slidingScaleTypeBinding = new MultiBinding();
                // The sliding scale type depends on both the page style and the direction.
                // Changing either one updates it.
                slidingScaleTypeBinding.Bindings.Add(new Binding("PageStyle") { Mode = BindingMode.OneWay, Source = sliding });
                slidingScaleTypeBinding.Bindings.Add(new Binding("Direction") { Mode = BindingMode.OneWay, Source = sliding });
                slidingScaleTypeBinding.Converter = new SlidingTypeToScaleTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, slidingScaleTypeBinding);

                //IsDotNumber
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty,
                    new Binding("DataType") { Mode = BindingMode.OneWay, Source = sliding }
                    .Action(c => c.Converter = new DataTypeToIsFloatConverter()));
            }

            //scalePosistionType
            {
                // From here on, settings come from scalePropertyInfo itself and apply to every
                // part type.
                scaleParameter.SetBinding(ScaleParameter.ScalePositionTypeProperty, new Binding("ScalePositionType") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //LineColor
            {
                scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding("LinkStroke") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //LineThickness
            {
                scaleParameter.SetBinding(ScaleParameter.LineThicknessProperty, new Binding("LinkThickness") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //DashStyle
            {
                scaleParameter.SetBinding(ScaleParameter.DashStyleProperty, new Binding("DashStyle") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //StartAngle, EndAngle
            if (barPartInfo != null)
            {
                // Angles come from the owning part, not from scalePropertyInfo, so each part
                // branch binds its own pair.
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding("StartAngle") { Mode = BindingMode.OneWay, Source = barPartInfo });
                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding("EndAngle") { Mode = BindingMode.OneWay, Source = barPartInfo });
            }
            if (meterInfo != null)
            {
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding("StartAngle") { Mode = BindingMode.OneWay, Source = meterInfo });
                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding("EndAngle") { Mode = BindingMode.OneWay, Source = meterInfo });
            }
            if (sliding != null)
            {
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding("StartAngle") { Mode = BindingMode.OneWay, Source = sliding });
                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding("EndAngle") { Mode = BindingMode.OneWay, Source = sliding });
            }

            //MasterScaleScores
            {
                // Master scale maps to ScaleScores and ScaleSize. Slave scale maps to
                // ProScaleScores and PartScaleSize. The names do not match one to one.
                scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding("ScaleScores") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //masterScareLength
            {
                scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty,
                    new Binding("ScaleSize") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //displaySlaveScale
            {
                scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding("DisplayPartScale") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });

            }

            //SlaveScaleScores
            {
                scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding("ProScaleScores") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //slaveScareLength
            {
                scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty,
                    new Binding("PartScaleSize") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //displayAxis
            {
                scaleParameter.SetBinding(ScaleParameter.DisplayAxisProperty, new Binding("IsDisplayScale") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //displayMark
            {
                scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty,
                    new Binding("IsDisplayMark") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkIntegerLength
            {
                scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding("IntegerLengthMark") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkDecimalLength
            {
                scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding("DecimalLengthMark") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkFontFamily
            {
                // The path must match the source property name exactly as it stands, repeated word
                // included.
                scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding("MarkFontFontFamily") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkFontSize
            {
                scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding("MarkFontSize") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MarkFontColor
            {
                scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding("MarkFontStroke") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }

            //MaxValue, MaxValueType, MinValue, MinValueType
            if (barPartInfo != null)
            {
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty,
                    new Binding("BasicNumericValue.MaxValue") { Mode = BindingMode.OneWay, Source = barPartInfo });

                // Min and max take their type from the same DataType, so both ends of the range
                // always share one value type.
                Binding barBinding = new Binding("BasicNumericValue.DataType") { Mode = BindingMode.OneWay, Source = barPartInfo };
                barBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, barBinding);

                scaleParameter.SetBinding(ScaleParameter.MinValueProperty,
                    new Binding("BasicNumericValue.MinValue") { Mode = BindingMode.OneWay, Source = barPartInfo });

                barBinding = new Binding("BasicNumericValue.DataType") { Mode = BindingMode.OneWay, Source = barPartInfo };
                barBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, barBinding);
            }
            if (meterInfo != null)
            {
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty,
                    new Binding("MaxValue") { Mode = BindingMode.OneWay, Source = meterInfo });

                // Meters keep their type under ValueType and need a different converter from bar
                // and sliding parts.
                Binding meterBinding = new Binding("ValueType") { Mode = BindingMode.OneWay, Source = meterInfo };
                meterBinding.Converter = new ValuesTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, meterBinding);

                scaleParameter.SetBinding(ScaleParameter.MinValueProperty,
                    new Binding("MinValue") { Mode = BindingMode.OneWay, Source = meterInfo });

                meterBinding = new Binding("ValueType") { Mode = BindingMode.OneWay, Source = meterInfo };
                meterBinding.Converter = new ValuesTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, meterBinding);
            }
            if (sliding != null)
            {
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty,
                    new Binding("MaxValue") { Mode = BindingMode.OneWay, Source = sliding });

                Binding slidingBinding = new Binding("DataType") { Mode = BindingMode.OneWay, Source = sliding };
                slidingBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, slidingBinding);

                scaleParameter.SetBinding(ScaleParameter.MinValueProperty,
                    new Binding("MinValue") { Mode = BindingMode.OneWay, Source = sliding });

                slidingBinding = new Binding("DataType") { Mode = BindingMode.OneWay, Source = sliding };
                slidingBinding.Converter = new NumberInfoTypeToScaleValueTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, slidingBinding);
            }

            //ReverseScale
            {
                scaleParameter.SetBinding(ScaleParameter.ReverseScaleProperty, new Binding("Reverse") { Mode = BindingMode.OneWay, Source = scalePropertyInfo });
            }
        }


    }
}
