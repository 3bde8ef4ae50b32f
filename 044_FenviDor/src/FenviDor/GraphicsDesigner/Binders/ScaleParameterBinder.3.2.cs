/*
 * Connects one axis of a trend chart's scale display to the chart's settings through one-way WPF
 * data bindings, so the scale follows later changes in its sources. The single Bind method takes a
 * ScaleParameter, the TrendChartScaleInfo that supplies most values, and a flag that chooses
 * between the X and Y sets of property names. Direction-based settings, and the X axis's upper
 * bound, come from the parent TrendChartInfo and are bound only when the scale info's Parent is of
 * that type. The Y axis gets digit-length bindings, a float flag and multi-source minimum and
 * maximum bindings. The X axis gets constant bounds starting at zero and time and date label
 * bindings, while colours, ticks, fonts and grid are bound for both axes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Binders.Converters;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// 量程绑定器
    /// </summary>
    public static class ScaleParameterBinder
    {
        /// <summary>
        /// 绑定量程参数
        /// </summary>
        /// <param name="scaleParameter"></param>
        /// <param name="trendChartScaleInfo"></param>
        /// <param name="isX"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Bind([NotNull] ScaleParameter scaleParameter, [NotNull] TrendChartScaleInfo trendChartScaleInfo, bool isX)
        {
            // Both arguments are required, and the null checks run before any binding is made, so
            // a rejected call leaves the scale parameter unchanged.
            if (scaleParameter == null) throw new ArgumentNullException(nameof(scaleParameter));
            if (trendChartScaleInfo == null) throw new ArgumentNullException(nameof(trendChartScaleInfo));
            //所属趋势图
            var trendChartInfo = trendChartScaleInfo.Parent as TrendChartInfo;

            // Parent is read with "as", so a null parent or one of another type yields null and
            // skips these three bindings, leaving those properties at whatever ScaleParameter
            // already holds. All three read the same TrendChartDirection value, and isX goes in as
            // the converter parameter so that one direction setting can give different results for
            // the X scale and the Y scale.
            if (trendChartInfo != null)
            {
                //量程排列方向
                scaleParameter.Bind(ScaleParameter.ScaleTypeProperty, new Binding(nameof(TrendChartInfo.TrendChartDirection)) { Mode = BindingMode.OneWay, Source = trendChartInfo, Converter = new TrendChartDirectionToScaleTypeConverter(), ConverterParameter = isX });
                //布置方向
                scaleParameter.Bind(ScaleParameter.ScalePositionTypeProperty, new Binding(nameof(TrendChartInfo.TrendChartDirection)) { Mode = BindingMode.OneWay, Source = trendChartInfo, Converter = new TrendChartDirectionToScalePositionTypeConverter(), ConverterParameter = isX });
                //反向
                scaleParameter.Bind(ScaleParameter.ReverseScaleProperty, new Binding(nameof(TrendChartInfo.TrendChartDirection)) { Mode = BindingMode.OneWay, Source = trendChartInfo, Converter = new TrendChartDirectionToReverseScaleConverter(), ConverterParameter = isX });
            }
            //量程线颜色
            scaleParameter.Bind(ScaleParameter.LineColorProperty, new Binding(isX ? TrendChartScaleInfo.ScaleXColorPropertyName : TrendChartScaleInfo.ScaleYColorPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //显示主量程刻量
            scaleParameter.Bind(ScaleParameter.MasterScaleScoresProperty, new Binding(isX ? TrendChartScaleInfo.MasterScaleXScoresPropertyName : TrendChartScaleInfo.MasterScaleYScoresPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //显示主量程长度
            scaleParameter.Bind(ScaleParameter.MasterScaleLengthProperty, new Binding(isX ? TrendChartScaleInfo.MasterScaleXLengthPropertyName : TrendChartScaleInfo.MasterScaleYLengthPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //是否显示副量程
            scaleParameter.Bind(ScaleParameter.DisplaySlaveScaleProperty, new Binding(isX ? TrendChartScaleInfo.DisplaySlaveScaleXPropertyName : TrendChartScaleInfo.DisplaySlaveScaleYPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //显示副量程刻量
            scaleParameter.Bind(ScaleParameter.SlaveScaleScoresProperty, new Binding(isX ? TrendChartScaleInfo.SlaveScaleXScoresPropertyName : TrendChartScaleInfo.SlaveScaleYScoresPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //显示副量程长度
            scaleParameter.Bind(ScaleParameter.SlaveScaleLengthProperty, new Binding(isX ? TrendChartScaleInfo.SlaveScaleXLengthPropertyName : TrendChartScaleInfo.SlaveScaleYLengthPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //是否显示量程刻度
            scaleParameter.Bind(ScaleParameter.DisplayMarkProperty, new Binding(isX ? TrendChartScaleInfo.HasXPropertyName : TrendChartScaleInfo.HasYPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            // Digit-length settings are bound only for Y. There are no X-named properties for
            // them, and the X labels are switched to custom time and date labels further down.
            if (!isX)
            {
                //显示整数位长度
                scaleParameter.Bind(ScaleParameter.MarkIntegerLengthProperty, new Binding(TrendChartScaleInfo.YIntegerModulusPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                //显示小数位长度
                scaleParameter.Bind(ScaleParameter.MarkDecimalLengthProperty, new Binding(TrendChartScaleInfo.CountOfDecimalsYPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            }
            //量程刻度文字字体名称
            scaleParameter.Bind(ScaleParameter.MarkFontFamilyProperty, new Binding(isX ? TrendChartScaleInfo.XFontFamilyPropertyName : TrendChartScaleInfo.YFontFamilyPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //量程刻度文字大小
            scaleParameter.Bind(ScaleParameter.MarkFontSizeProperty, new Binding(isX ? TrendChartScaleInfo.XFontSizePropertyName : TrendChartScaleInfo.YFontSizePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //量程刻度文字颜色
            scaleParameter.Bind(ScaleParameter.MarkFontColorProperty, new Binding(isX ? TrendChartScaleInfo.XFontColorPropertyName : TrendChartScaleInfo.YFontColorPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            // On X the upper bound comes from the chart's XTimeLimitLength through a converter.
            // The lower bound is assigned 0 and both value types are assigned Constant directly,
            // not bound, so later changes to the scale info do not alter them.
            if (isX)
            {
                // With no TrendChartInfo parent, X gets no bound maximum and its min, max and
                // value types are not set here at all.
                if (trendChartInfo != null)
                {
                    //最大值
                    scaleParameter.Bind(ScaleParameter.MaxValueProperty, new Binding(nameof(TrendChartInfo.XTimeLimitLength)) { Mode = BindingMode.OneWay, Source = trendChartInfo, Converter = new TrendChartMaxSamplesToScaleParameterMaxValueConverter() });
                    //最大值类型
                    scaleParameter.MaxValueType = ScaleValueType.Constant;
                    //最小值
                    scaleParameter.MinValue = 0d;
                    //最小值类型
                    scaleParameter.MinValueType = ScaleValueType.Constant;
                }
            }
            else
            {
                //最大值
                var multiBinding = new MultiBinding();
                // A MultiBinding hands its source values to the converter in the order they are
                // added, so the converter receives the Y time limit length first, then the fixed
                // maximum, then the variable maximum. Reordering these lines changes what the
                // converter sees. A change to any one of the three sources re-runs the conversion.
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YTimeLimitLengthPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMaxPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMaxVariablePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Converter = new TrendChartScaleYToMaxValueConverter();
                // A fresh MultiBinding is built for each target below, rather than the object
                // being changed and reused, because WPF seals a binding once it has been applied.
                scaleParameter.Bind(ScaleParameter.MaxValueProperty, multiBinding);
                //定义最大值类型
                multiBinding = new MultiBinding();
                // The maximum's value type uses the same three-slot layout as the maximum: time
                // limit length first, then the fixed type, then the variable type. This keeps the
                // value and its type driven by the same inputs.
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YTimeLimitLengthPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMaxTypePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMaxTypeVariablePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Converter = new TrendChartScaleYToMaxValueTypeConverter();
                scaleParameter.Bind(ScaleParameter.MaxValueTypeProperty, multiBinding);
                //标签是否浮点数
                scaleParameter.Bind(ScaleParameter.IsFloatProperty, new Binding(TrendChartScaleInfo.DataTypePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo, Converter = new DataTypeToIsFloatConverter() });
                //最小值
                multiBinding = new MultiBinding();
                // The minimum mirrors the maximum and uses the same converter class. The slot
                // order is the same: time limit length, then the fixed minimum, then the variable
                // minimum.
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YTimeLimitLengthPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMinPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMinVariablePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Converter = new TrendChartScaleYToMaxValueConverter();
                scaleParameter.Bind(ScaleParameter.MinValueProperty, multiBinding);
                //定义最小值类型
                multiBinding = new MultiBinding();
                // The minimum's value type also reuses the maximum's type converter, with the time
                // limit length first, then YMinType, then YMinTypeVariable.
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YTimeLimitLengthPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMinTypePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Bindings.Add(new Binding(TrendChartScaleInfo.YMinTypeVariablePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                multiBinding.Converter = new TrendChartScaleYToMaxValueTypeConverter();
                scaleParameter.Bind(ScaleParameter.MinValueTypeProperty, multiBinding);
            }
            //显示网格
            scaleParameter.Bind(ScaleParameter.ShowGridProperty, new Binding(isX ? TrendChartScaleInfo.ShowGridXPropertyName : TrendChartScaleInfo.ShowGridYPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            //网格颜色
            scaleParameter.Bind(ScaleParameter.GridColorProperty, new Binding(isX ? TrendChartScaleInfo.LineXColorPropertyName : TrendChartScaleInfo.LineYColorPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            // Only X switches to custom labels and binds time and date formatting. For Y,
            // IsCustomLabels and the label-format properties are left as the ScaleParameter
            // already has them, so its marks come from the integer and decimal lengths and the
            // float flag bound above.
            if (isX)
            {
                //自定义标签
                scaleParameter.IsCustomLabels = true;
                //时间类型
                scaleParameter.Bind(ScaleParameter.LabelTypeProperty, new Binding(TrendChartScaleInfo.XScaleValueTypePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo, Converter = new TrendChartXScaleValueTypeToLabelTypeConverter() });
                //时间格式
                scaleParameter.Bind(ScaleParameter.TimeLabelFormatProperty, new Binding(nameof(TrendChartDefinition.TrendChartTimeFormat)) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo, Converter = new TrendChartTimeFormatToTimeLabelFormatConverter() });
                //显示时间
                scaleParameter.Bind(ScaleParameter.ShowTimeProperty, new Binding(TrendChartScaleInfo.DisplayXTimePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                //日期
                scaleParameter.Bind(ScaleParameter.ShowDateProperty, new Binding(TrendChartScaleInfo.DisplayXDatePropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
                //日期格式
                scaleParameter.Bind(ScaleParameter.DateLabelFormatProperty, new Binding(TrendChartScaleInfo.XDateFormatPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo, Converter = new TrendChartDateFormatToDateLabelFormatConverter() });
                //日期分隔符
                scaleParameter.Bind(ScaleParameter.DateSeparatorProperty, new Binding(TrendChartScaleInfo.TimeFormatSeparatorPropertyName) { Mode = BindingMode.OneWay, Source = trendChartScaleInfo });
            }
        }
    }
}
