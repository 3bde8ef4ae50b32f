/*
 * Binds a chart-axis shape's display properties to an XY chart scale description through one-way
 * WPF bindings, picking the X-axis or Y-axis source path for each setting from isX. Most settings
 * use one Binding each, while the max and min values and their types come from multi-value
 * converters fed three source paths at once. Every binding sets xyChartScaleInfo as its explicit
 * Source, so the target's DataContext plays no part, and changes flow only from source to shape.
 */
namespace FenviDor.GraphicsDesigner.Binders
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    using FenviDor.GraphicsDesigner.Binders.Converters;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Components.Parts.XYChartPart;

    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// Sets the fixed orientation fields first and then attaches bindings; calling it again on
        /// the same scaleParameter replaces each binding, since SetBinding overrides any binding
        /// the dependency property held before.
        /// </summary>
        public static void Bind(ScaleParameter scaleParameter, XYChartScaleInfo xyChartScaleInfo, bool isX)
        {
            // Both arguments are checked before anything is touched, so a null input leaves
            // scaleParameter unchanged.
            if (scaleParameter == null)
            {
                throw new ArgumentNullException("scaleParameter");
            }

            if (xyChartScaleInfo == null)
            {
                throw new ArgumentNullException("xyChartScaleInfo");
            }

            // These three are assigned directly, not bound, so source changes never alter them;
            // isX true gives X, Bottom and IsLeftToRight false, and isX false gives Y, Left and
            // IsLeftToRight true.
            scaleParameter.ScaleType = isX ? ScaleType.X : ScaleType.Y;
            scaleParameter.PositionType = isX ? ScalePositionType.Bottom : ScalePositionType.Left;
            scaleParameter.IsLeftToRight = !isX;

            //坐标颜色（线条颜色）
            scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding(isX ? lineColorXPath2 : lineColorYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            // Master scale scores come from the path matching the axis, the same X-or-Y choice
            // every binding below makes.
            scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding(isX ? masterScaleScoresXPath2 : masterScaleScoresYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //主刻度长度
            scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty, new Binding(isX ? vrnO8RWHAL : masterScaleLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //显示副刻度
            scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding(isX ? displaySlaveScaleXPath : displaySlaveScaleYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //副刻度颜色
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding(isX ? slaveScaleScoresXPath : slaveScaleScoresYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //副刻度长度
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty, new Binding(isX ? slaveScaleLengthXPath : slaveScaleLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //显示刻度名称
            scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty, new Binding(isX ? displayMarkXPath : displayMarkYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //整数部分长度
            scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding(isX ? markIntegerLengthXPath : markIntegerLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //小数部分长度
            scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding(isX ? markDecimalLengthXPath : markDecimalLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //刻度名称字体
            scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding(isX ? markFontFamilyXPath2 : markFontFamilyYPath2) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //刻度名称字号
            scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding(isX ? markFontSizeXPath : markFontSizeYPath2) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //刻度名称颜色
            scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding(isX ? markFontColorXPath2 : markFontColorYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });

            //最大值
            var maxValue = new MultiBinding();
            // The converter receives values in the order they are added: value path first, then
            // min value path, then secondary value path; reordering these Add calls changes what
            // it sees at each index.
            maxValue.Bindings.Add(new Binding(isX ? valueXPath : valueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValue.Bindings.Add(new Binding(isX ? minValueXPath : minValueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValue.Bindings.Add(new Binding(isX ? secondaryValueXPath : secondaryValueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            // The multi-binding re-runs this converter whenever any of its three sources changes,
            // and the result becomes MaxValue.
            maxValue.Converter = new XYChartScaleToMaxValueConverter();
            scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, maxValue);

            // Shares the first source path with the max value binding but pairs it with the
            // tertiary and auxiliary paths to produce MaxValueType.
            var maxValueType = new MultiBinding();
            maxValueType.Bindings.Add(new Binding(isX ? valueXPath : valueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueType.Bindings.Add(new Binding(isX ? tertiaryValueXPath : tertiaryValueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueType.Bindings.Add(new Binding(isX ? auxiliaryValueXPath : auxiliaryValueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueType.Converter = new XYChartScaleToMaxValueTypeConverter();
            scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, maxValueType);

            // The bound data type passes through DataTypeToIsFloatConverter, so IsFloat gets the
            // converter's output rather than the raw value.
            scaleParameter.SetBinding(ScaleParameter.IsFloatProperty, new Binding(isX ? isFloatXPath : isFloatYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo, Converter = new DataTypeToIsFloatConverter() });

            // Built like the max value binding, with the value path first and the label and
            // caption paths second and third, using XYChartScaleToMaxValueConverter too.
            var minValue = new MultiBinding();
            minValue.Bindings.Add(new Binding(isX ? valueXPath : valueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValue.Bindings.Add(new Binding(isX ? labelXPath : labelYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValue.Bindings.Add(new Binding(isX ? captionXPath : captionYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValue.Converter = new XYChartScaleToMaxValueConverter();
            scaleParameter.SetBinding(ScaleParameter.MinValueProperty, minValue);

            // Mirrors the max value type binding, feeding the value, prefix and suffix paths to
            // its converter in that order.
            var minValueType = new MultiBinding();
            minValueType.Bindings.Add(new Binding(isX ? valueXPath : valueYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueType.Bindings.Add(new Binding(isX ? prefixXPath : prefixYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueType.Bindings.Add(new Binding(isX ? suffixXPath : suffixYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueType.Converter = new XYChartScaleToMaxValueTypeConverter();
            scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, minValueType);

            //显示主线
            scaleParameter.SetBinding(ScaleParameter.ShowGridProperty, new Binding(isX ? showGridXPath : fTYOK4G3Nl) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            //主线颜色
            scaleParameter.SetBinding(ScaleParameter.GridColorProperty, new Binding(isX ? gridColorXPath : gridColorYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
        }
    }
}
