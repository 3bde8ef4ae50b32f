/*
 * Connects a ScaleParameter to the scale settings in a ScalePropertyInfo and to the bar, meter or
 * sliding part that owns those settings, using one-way WPF data bindings so that values flow from
 * the settings into the parameter and never back. Bind follows two Owner links from the
 * ScalePropertyInfo and tries each of the three part kinds in turn. For each kind that resolves,
 * it adds bindings for scale type, the float flag, start and end angles, and minimum and maximum
 * values with their value types. Settings shared by all kinds, such as line, tick, axis, mark font
 * and reverse settings, are bound to the ScalePropertyInfo whether or not a part was found.
 * SetBinding on a property replaces any binding set there earlier, so where two blocks target the
 * same property, the later call decides the result.
 */
using Torvoto.Core;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.GraphicsDesigner.Binders.Converters;
using FenviDor.GraphicsDesigner.Converters;
using FenviDor.GraphicsDesigner.Presentation.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// ScaleParameter绑定器。
    /// </summary>
    public static class ScaleParameterBinder
    {
        /// <summary>
        /// 绑定。
        /// </summary>
        /// <param name="scaleParameter">度标参数。</param>
        /// <param name="scalePropertyInfo">度标值。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Bind(ScaleParameter scaleParameter, ScalePropertyInfo scalePropertyInfo)
        {
            // Both arguments are required. A null one throws ArgumentNullException before any
            // binding is attached, which leaves the parameter untouched.
            if (scaleParameter == null)
                throw new ArgumentNullException(nameof(scaleParameter));
            if (scalePropertyInfo == null)
                throw new ArgumentNullException(nameof(scalePropertyInfo));

            // 动态提取Part。
            BarInfo barInfo = null;
            // The bar is found in two steps: the info's Owner must be a BarScaleAndMarkInfo, and
            // that object's Owner must be a BarInfo. If either cast fails, barInfo stays null and
            // every bar-specific binding below is skipped. The meter and sliding lookups further
            // down use the same two-step pattern.
            BarScaleAndMarkInfo barScaleAndMarkInfo = scalePropertyInfo.Owner as BarScaleAndMarkInfo;
            if (barScaleAndMarkInfo != null)
                barInfo = barScaleAndMarkInfo.Owner as BarInfo;

            if (barInfo != null)
            {
                // The scale type is computed rather than copied. Both child bindings name barInfo
                // as Source with no Path, so each one supplies barInfo as a whole. The
                // MultiBinding converter then receives both values and produces the ScaleType.
                MultiBinding assistBinding = new MultiBinding();
                assistBinding.Bindings.Add(new Binding() { Source = barInfo, Mode = BindingMode.OneWay });
                assistBinding.Bindings.Add(new Binding() { Source = barInfo, Mode = BindingMode.OneWay });
                assistBinding.Converter = new BarShapeToScaleTypeConverter(); // 条形状=>度标类型。
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, assistBinding);

                // The float flag is derived by DataTypeToIsFloatConverter. With no Path set, the
                // converter is handed the whole barInfo rather than one of its properties.
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty, new Binding()
                {
                    Source = barInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new DataTypeToIsFloatConverter()
                });
            }

            // This lookup runs whatever happened with the bar lookup. It resolves a meter only
            // when the Owner chain is MeterScaleAndMarkInfo and then MeterInfo.
            MeterInfo meterInfo = null;
            MeterScaleAndMarkInfo meterScaleAndMarkInfo = scalePropertyInfo.Owner as MeterScaleAndMarkInfo;
            if (meterScaleAndMarkInfo != null)
                meterInfo = meterScaleAndMarkInfo.Owner as MeterInfo;

            if (meterInfo != null)
            {
                // A meter gets the constant ScaleType.Meter as a local value instead of a binding.
                // Its scale type therefore does not depend on any meter property, unlike bars and
                // sliding parts.
                scaleParameter.ScaleType = ScaleType.Meter;

                // The float flag follows the same converter rule as for bars, with the whole
                // meterInfo as input.
                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty, new Binding()
                {
                    Source = meterInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new DataTypeToIsFloatConverter()
                });
            }

            // Sliding parts are resolved like bars: the Owner must be a SlidingScaleInfo whose own
            // Owner is a SlidingInfo.
            SlidingInfo slidingInfo = null;
            SlidingScaleInfo slidingScaleInfo = scalePropertyInfo.Owner as SlidingScaleInfo;
            if (slidingScaleInfo != null)
                slidingInfo = slidingScaleInfo.Owner as SlidingInfo;

            if (slidingInfo != null)
            {
                // The sliding scale type comes from SlidingTypeToScaleTypeConverter. It is fed
                // slidingInfo through two pathless child bindings, mirroring the bar case.
                MultiBinding slidingAssistBinding = new MultiBinding();
                slidingAssistBinding.Bindings.Add(new Binding() { Source = slidingInfo, Mode = BindingMode.OneWay });
                slidingAssistBinding.Bindings.Add(new Binding() { Source = slidingInfo, Mode = BindingMode.OneWay });
                slidingAssistBinding.Converter = new SlidingTypeToScaleTypeConverter();
                scaleParameter.SetBinding(ScaleParameter.ScaleTypeProperty, slidingAssistBinding);

                scaleParameter.SetBinding(ScaleParameter.IsFloatProperty, new Binding()
                {
                    Source = slidingInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new DataTypeToIsFloatConverter()
                });
            }

            // 绑定刻度位置。
            scaleParameter.SetBinding(ScaleParameter.ScalePositionTypeProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // Line colour, thickness and dash style come from the scale settings for every part
            // kind. They are bound even when no owning part was resolved.
            scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            scaleParameter.SetBinding(ScaleParameter.LineThicknessProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            scaleParameter.SetBinding(ScaleParameter.DashStyleProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // Start and end angles come from the owning part, not from the scale settings. If no
            // part resolved, neither property gets a binding and both keep whatever value the
            // parameter already held.
            if (barInfo != null)
            {
                // 绑定开始角度。
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding()
                {
                    Source = barInfo,
                    Mode = BindingMode.OneWay
                });

                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding()
                {
                    Source = barInfo,
                    Mode = BindingMode.OneWay
                });
            }

            // The meter's angles are bound exactly like the bar's, with meterInfo as the source.
            if (meterInfo != null)
            {
                // 绑定开始角度。
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding()
                {
                    Source = meterInfo,
                    Mode = BindingMode.OneWay
                });

                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding()
                {
                    Source = meterInfo,
                    Mode = BindingMode.OneWay
                });
            }

            // The sliding part's angles follow the same pattern as the bar and meter angles, with
            // slidingInfo as the source.
            if (slidingInfo != null)
            {
                scaleParameter.SetBinding(ScaleParameter.StartAngleProperty, new Binding()
                {
                    Source = slidingInfo,
                    Mode = BindingMode.OneWay
                });

                scaleParameter.SetBinding(ScaleParameter.EndAngleProperty, new Binding()
                {
                    Source = slidingInfo,
                    Mode = BindingMode.OneWay
                });
            }

            // 绑定主度标刻度数量。
            scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定主度标长度。
            scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定副度标显示信息。
            scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定副度标刻度数量。
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定副度标长度标志。
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定轴向。
            scaleParameter.SetBinding(ScaleParameter.DisplayAxisProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // Mark visibility is read from the scale settings, as are the mark length, font, size
            // and colour bindings after it. None of these depend on which part kind was found.
            scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定整数刻度字符。
            scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定小数刻度字符。
            scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定刻度字体。
            scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定刻度大小。
            scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // 绑定刻度颜色。
            scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });

            // The range limits and their value types come from the owning part. For bars, the
            // value types pass through NumberInfoTypeToScaleValueTypeConverter, and each call gets
            // its own converter instance.
            if (barInfo != null)
            {
                // 绑定最大值。
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, new Binding()
                {
                    Source = barInfo,
                    Mode = BindingMode.OneWay
                });

                // 绑定-值类型。
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, new Binding()
                {
                    Source = barInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new NumberInfoTypeToScaleValueTypeConverter() // 数值信息类型 => 度标值类型。
                });

                // 绑定最小值。
                scaleParameter.SetBinding(ScaleParameter.MinValueProperty, new Binding()
                {
                    Source = barInfo,
                    Mode = BindingMode.OneWay
                });

                // 绑定-值类型。
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, new Binding()
                {
                    Source = barInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new NumberInfoTypeToScaleValueTypeConverter() // 数值信息类型 => 度标值类型。
                });
            }

            // For meters, the value types go through ValuesTypeToScaleValueTypeConverter instead
            // of the number-info converter used for bars and sliding parts. A meter's value-type
            // input is therefore converted by a different rule.
            if (meterInfo != null)
            {
                // 绑定最大值。
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, new Binding()
                {
                    Source = meterInfo,
                    Mode = BindingMode.OneWay
                });

                // 绑定-值类型。
                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, new Binding()
                {
                    Source = meterInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new ValuesTypeToScaleValueTypeConverter() // 数值信息类型 => 度标值类型。
                });

                // 绑定最小值。
                scaleParameter.SetBinding(ScaleParameter.MinValueProperty, new Binding()
                {
                    Source = meterInfo,
                    Mode = BindingMode.OneWay
                });

                // 绑定-值类型。
                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, new Binding()
                {
                    Source = meterInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new ValuesTypeToScaleValueTypeConverter() // 数值信息类型 => 度标值类型。
                });
            }

            // Sliding parts bind their range the same way bars do, including
            // NumberInfoTypeToScaleValueTypeConverter for both value types.
            if (slidingInfo != null)
            {
                scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, new Binding()
                {
                    Source = slidingInfo,
                    Mode = BindingMode.OneWay
                });

                scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, new Binding()
                {
                    Source = slidingInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new NumberInfoTypeToScaleValueTypeConverter() // 数值信息类型 => 度标值类型。
                });

                scaleParameter.SetBinding(ScaleParameter.MinValueProperty, new Binding()
                {
                    Source = slidingInfo,
                    Mode = BindingMode.OneWay
                });

                scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, new Binding()
                {
                    Source = slidingInfo,
                    Mode = BindingMode.OneWay,
                    Converter = new NumberInfoTypeToScaleValueTypeConverter() // 数值信息类型 => 度标值类型。
                });
            }

            // The reverse flag is bound last and comes from the scale settings, so it applies
            // whether or not an owning part resolved.
            scaleParameter.SetBinding(ScaleParameter.ReverseScaleProperty, new Binding()
            {
                Source = scalePropertyInfo,
                Mode = BindingMode.OneWay
            });
        }
    }
}
