/*
 * Connects one axis of an XY chart's scale settings to a scale-drawing parameter object through
 * WPF data binding. A boolean picks the X or Y set of property paths on the same scale-info
 * source, so one method serves both axes. Orientation, position and reversal are written once.
 * Line color, tick, mark-font and grid properties follow the source through one-way bindings.
 * Maximum and minimum values, and their types, are each computed by a converter from three source
 * properties, and the first of those paths is shared by all four multi-bindings.
 */
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Binders.Converters;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// 刻度参数绑定类
    /// </summary>
    public static partial class ScaleParameterBinder
    {
        /// <summary>
        /// 绑定刻度参数与Widget
        /// </summary>
        /// <param name="scaleParameter">刻度参数</param>
        /// <param name="xyChartScaleInfo">XY刻度信息</param>
        /// <param name="isX">是否X轴</param>
        public static void Bind(ScaleParameter scaleParameter, XYChartScaleInfo xyChartScaleInfo, bool isX)
        {
            // Both arguments are checked before anything is assigned, so a null argument throws
            // without leaving the parameter half configured.
            if (scaleParameter == null) { throw new ArgumentNullException("scaleParameter"); }
            if (xyChartScaleInfo == null) { throw new ArgumentNullException("xyChartScaleInfo"); }

            // These three values are assigned directly rather than bound, so they are fixed when
            // Bind runs and do not follow later changes. The X axis gets Horizontal, Down (below the plot) and
            // ReverseScale false, while the Y axis gets Vertical, Left and ReverseScale true.
            scaleParameter.ScaleType = isX ? ScaleType.Horizontal : ScaleType.Vertical;
            scaleParameter.ScalePositionType = isX ? ScalePositionType.Down : ScalePositionType.Left;
            scaleParameter.ReverseScale = !isX;
            // Each binding is OneWay with the scale info as explicit Source, so values flow from
            // the chart settings into the parameter and never back. SetBinding replaces any
            // binding already on a property, so calling Bind again on the same parameter rebinds
            // it to the new source.
            scaleParameter.SetBinding(ScaleParameter.LineColorProperty, new Binding(isX ? XLineColorPath : YLineColorPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MasterScaleScoresProperty, new Binding(isX ? MasterScoresXPath : MasterScoresYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MasterScaleLengthProperty, new Binding(isX ? MasterScaleLengthXPath : MasterScaleLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.DisplaySlaveScaleProperty, new Binding(isX ? DisplaySlaveScaleXPath : DisplaySlaveScaleYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleScoresProperty, new Binding(isX ? SlaveScoresXPath : SlaveScoresYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.SlaveScaleLengthProperty, new Binding(isX ? SlaveScaleLengthXPath : SlaveScaleLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            // Mark settings cover whether labels are shown, how many integer and decimal digits
            // they use, and their font family, size and color. Every one of them picks its X or Y
            // path with the same isX test as the lines above.
            scaleParameter.SetBinding(ScaleParameter.DisplayMarkProperty, new Binding(isX ? DisplayMarkXPath2 : DisplayMarkYPath2) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MarkIntegerLengthProperty, new Binding(isX ? MarkIntegerLengthXPath : MarkIntegerLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MarkDecimalLengthProperty, new Binding(isX ? MarkDecimalLengthXPath : MarkDecimalLengthYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MarkFontFamilyProperty, new Binding(isX ? MarkFontFamilyXPath : MarkFontFamilyYPath2) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MarkFontSizeProperty, new Binding(isX ? MarkFontSizeXPath : MarkFontSizeYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.MarkFontColorProperty, new Binding(isX ? MarkFontColorXPath2 : MarkFontColorYPath2) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            // The maximum depends on three source values at once, so a MultiBinding is used. Its
            // converter receives them in the order they are added here, which means reordering
            // these lines changes what the converter sees.
            MultiBinding maxValueBinding = new MultiBinding();
            maxValueBinding.Bindings.Add(new Binding(isX ? SharedBindingXPath : SharedBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueBinding.Bindings.Add(new Binding(isX ? ExtraBindingXPath : ExtraBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueBinding.Bindings.Add(new Binding(isX ? SetBindingXPath : SetBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueBinding.Converter = new XYChartScaleToMaxValueConverter();
            scaleParameter.SetBinding(ScaleParameter.MaxValueProperty, maxValueBinding);
            // The maximum's type is built from the same shared first path as the maximum itself,
            // but its other two inputs are different paths. The result goes to
            // MaxValueTypeProperty through the type converter.
            MultiBinding maxValueTypeBinding = new MultiBinding();
            maxValueTypeBinding.Bindings.Add(new Binding(isX ? SharedBindingXPath : SharedBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueTypeBinding.Bindings.Add(new Binding(isX ? AuxBindingXPath : AuxBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueTypeBinding.Bindings.Add(new Binding(isX ? MaxValueSourceXPath : MaxValueSourceYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            maxValueTypeBinding.Converter = new XYChartScaleToMaxValueTypeConverter();
            scaleParameter.SetBinding(ScaleParameter.MaxValueTypeProperty, maxValueTypeBinding);
            // IsFloat reads a single source value and passes it through
            // DataTypeToIsFloatConverter, which turns it into the parameter's boolean float flag.
            scaleParameter.SetBinding(ScaleParameter.IsFloatProperty, new Binding(isX ? IsFloatXPath : IsFloatYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo, Converter = new DataTypeToIsFloatConverter() });
            // The minimum uses the same converter class as the maximum. It differs only in its
            // second and third input paths, so the converter's rule for reading three ordered
            // inputs holds here as well.
            MultiBinding minValueBinding = new MultiBinding();
            minValueBinding.Bindings.Add(new Binding(isX ? SharedBindingXPath : SharedBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueBinding.Bindings.Add(new Binding(isX ? TrailingBindingXPath : TrailingBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueBinding.Bindings.Add(new Binding(isX ? SecondaryBindingXPath : SecondaryBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueBinding.Converter = new XYChartScaleToMaxValueConverter();
            scaleParameter.SetBinding(ScaleParameter.MinValueProperty, minValueBinding);
            // The minimum's type mirrors the maximum's type binding, with the shared first path
            // plus two paths of its own, and the result is written to MinValueTypeProperty.
            MultiBinding minValueTypeBinding = new MultiBinding();
            minValueTypeBinding.Bindings.Add(new Binding(isX ? SharedBindingXPath : SharedBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueTypeBinding.Bindings.Add(new Binding(isX ? GroupBindingXPath : GroupBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueTypeBinding.Bindings.Add(new Binding(isX ? ItemBindingXPath : ItemBindingYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            minValueTypeBinding.Converter = new XYChartScaleToMaxValueTypeConverter();
            scaleParameter.SetBinding(ScaleParameter.MinValueTypeProperty, minValueTypeBinding);
            // Grid visibility and grid color are the last one-way bindings, and like the rest they
            // follow the axis chosen by isX.
            scaleParameter.SetBinding(ScaleParameter.ShowGridProperty, new Binding(isX ? ShowGridXPath : ShowGridYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
            scaleParameter.SetBinding(ScaleParameter.GridColorProperty, new Binding(isX ? GridColorXPath : GridColorYPath) { Mode = BindingMode.OneWay, Source = xyChartScaleInfo });
        }
    }
}
