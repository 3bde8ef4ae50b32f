using FenviDor.Components.Graphicses;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// 标尺参数绑定。
    /// </summary>
    public static partial class ScaleParameterBinder
    {
        /// <summary> 绑定数据。</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Bind([Torvoto.Annotations.NotNull] Presentation.Shapes.ScaleParameter scaleParameter, [Torvoto.Annotations.NotNull] ScaleInfo scaleInfo)
        {
            // Both arguments are checked before any binding is set, so a null never leaves
            // scaleParameter half bound.
            if (scaleParameter == null) throw new System.ArgumentNullException("scaleParameter");
            if (scaleInfo == null) throw new System.ArgumentNullException("scaleInfo");

            // Each binding uses scaleInfo as an explicit Source, so it resolves against that
            // object and not against the DataContext of scaleParameter. Calling Bind again
            // replaces every binding on these properties with one aimed at the new scaleInfo.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.ScaleTypeProperty, new System.Windows.Data.Binding("ScaleType") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.ScalePositionTypeProperty, new System.Windows.Data.Binding("ScalePositionType") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.LineColorProperty, new System.Windows.Data.Binding("LineColor") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.LineThicknessProperty, new System.Windows.Data.Binding("LineThickness") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DashStyleProperty, new System.Windows.Data.Binding("DashStyle") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // StartAngle and EndAngle are the only TwoWay bindings here, so dragging or editing an
            // angle on the graphic writes it back into scaleInfo. A TwoWay binding needs a
            // writable StartAngle property on scaleInfo, or WPF fails when it creates the binding.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.StartAngleProperty, new System.Windows.Data.Binding("StartAngle") { Mode = System.Windows.Data.BindingMode.TwoWay, Source = scaleInfo });
            // Same write-back rule as StartAngle. Because each angle is pushed back on its own,
            // scaleInfo can briefly hold a new EndAngle with the old StartAngle.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.EndAngleProperty, new System.Windows.Data.Binding("EndAngle") { Mode = System.Windows.Data.BindingMode.TwoWay, Source = scaleInfo });
            // From here on every binding is OneWay, so setting these properties directly on
            // scaleParameter does not reach scaleInfo. A later change in scaleInfo overwrites such
            // a local value, and a local value set in code removes the OneWay binding.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MasterScaleScoresProperty, new System.Windows.Data.Binding("MasterScaleScores") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MasterScaleLengthProperty, new System.Windows.Data.Binding("MasterScaleLength") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DisplaySlaveScaleProperty, new System.Windows.Data.Binding("DisplaySlaveScale") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.SlaveScaleScoresProperty, new System.Windows.Data.Binding("SlaveScaleScores") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.SlaveScaleLengthProperty, new System.Windows.Data.Binding("SlaveScaleLength") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DisplayAxisProperty, new System.Windows.Data.Binding("DisplayAxis") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DisplayMarkProperty, new System.Windows.Data.Binding("DisplayMark") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkIntegerLengthProperty, new System.Windows.Data.Binding("MarkIntegerLength") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkDecimalLengthProperty, new System.Windows.Data.Binding("MarkDecimalLength") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkFontFamilyProperty, new System.Windows.Data.Binding("MarkFontFamily") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkFontSizeProperty, new System.Windows.Data.Binding("MarkFontSize") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkFontColorProperty, new System.Windows.Data.Binding("MarkFontColor") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // MaxValue and MaxValueType are bound separately, and so are MinValue and
            // MinValueType, so each value and its type update independently of the other.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MaxValueProperty, new System.Windows.Data.Binding("MaxValue") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MaxValueTypeProperty, new System.Windows.Data.Binding("MaxValueType") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MinValueProperty, new System.Windows.Data.Binding("MinValue") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MinValueTypeProperty, new System.Windows.Data.Binding("MinValueType") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // Property paths are plain strings. Renaming a member on scaleInfo breaks the matching
            // binding without a compile error, and WPF only reports it in its binding trace
            // output.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.ReverseScaleProperty, new System.Windows.Data.Binding("ReverseScale") { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
        }
    }
}
