/*
 * Connects a designer ScaleParameter graphic to the ScaleInfo that holds its settings through WPF
 * data bindings. Bind checks both arguments and then gives each target dependency property its own
 * Binding. Every Binding uses scaleInfo as its explicit Source and a property path read from this
 * class's path fields. Most bindings are OneWay, so the graphic follows the model and never writes
 * back. Calling Bind again on the same graphic replaces the earlier binding on each property,
 * because SetBinding replaces any existing binding.
 */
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
            // Both checks run before any SetBinding call, so a null argument throws and leaves
            // scaleParameter with no new bindings.
            if (scaleParameter == null) throw new System.ArgumentNullException("scaleParameter");
            if (scaleInfo == null) throw new System.ArgumentNullException("scaleInfo");

            // Setting Source explicitly means these bindings ignore scaleParameter's DataContext.
            // A OneWay binding picks up later changes only if the source objects raise
            // property-change notifications; otherwise it reads the value once.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.ScaleTypeProperty, new System.Windows.Data.Binding(ScaleTypePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.ScalePositionTypeProperty, new System.Windows.Data.Binding(ScalePositionTypePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.LineColorProperty, new System.Windows.Data.Binding(LineColorPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // The target's LineThickness takes its value from the path held in LineWidthPath. The
            // names differ, so search for both when tracing this value.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.LineThicknessProperty, new System.Windows.Data.Binding(LineWidthPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DashStyleProperty, new System.Windows.Data.Binding(DashStylePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // StartAngle and EndAngle are the only TwoWay bindings here, so dragging or editing an
            // angle on the graphic writes it back into scaleInfo. A TwoWay binding needs a
            // writable StartAngle on scaleInfo's angle object, or WPF fails when it creates the binding.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.StartAngleProperty, new System.Windows.Data.Binding(StartAnglePath) { Mode = System.Windows.Data.BindingMode.TwoWay, Source = scaleInfo });
            // EndAngle also writes back, so the start and end angles can change independently from
            // the graphic. Nothing here checks one angle against the other.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.EndAngleProperty, new System.Windows.Data.Binding(EndAnglePath) { Mode = System.Windows.Data.BindingMode.TwoWay, Source = scaleInfo });
            // If a path does not resolve on scaleInfo, WPF reports a binding error in trace output
            // instead of throwing. The target property then keeps its current or default value, so
            // a misspelled path fails silently.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MasterScaleScoresProperty, new System.Windows.Data.Binding(MasterScaleScoresPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MasterScaleLengthProperty, new System.Windows.Data.Binding(MasterScaleLengthPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DisplaySlaveScaleProperty, new System.Windows.Data.Binding(DisplaySlaveScalePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // This line uses the field named SlaveScaleScoresPath2. Swapping it for another path
            // field would change only this one target property.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.SlaveScaleScoresProperty, new System.Windows.Data.Binding(SlaveScaleScoresPath2) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.SlaveScaleLengthProperty, new System.Windows.Data.Binding(SlaveScaleLengthPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // The display flags for the axis and marks come from their own paths. Each flag can
            // therefore toggle without touching the other binding.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DisplayAxisProperty, new System.Windows.Data.Binding(DisplayAxisPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.DisplayMarkProperty, new System.Windows.Data.Binding(DisplayMarkPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // MarkIntegerLength reads MarkIntegerLengthPath2, and MarkDecimalLength on the next
            // line reads ScaleDecimalPath. Both are separate bindings with no link to each other.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkIntegerLengthProperty, new System.Windows.Data.Binding(MarkIntegerLengthPath2) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkDecimalLengthProperty, new System.Windows.Data.Binding(ScaleDecimalPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkFontFamilyProperty, new System.Windows.Data.Binding(MarkFontFamilyPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkFontSizeProperty, new System.Windows.Data.Binding(MarkFontSizePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MarkFontColorProperty, new System.Windows.Data.Binding(MarkFontColorPath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // MaxValue and MaxValueType are bound as two separate bindings. The graphic receives
            // them as independent updates and may see one change before the other.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MaxValueProperty, new System.Windows.Data.Binding(MaxConstantValuePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MaxValueTypeProperty, new System.Windows.Data.Binding(MaxValueTypePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // MinValue reads the field MinValuePath2. Its type comes from MinValueTypePath on the
            // next line, so the same independent-update pattern applies as for the maximum.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MinValueProperty, new System.Windows.Data.Binding(MinValuePath2) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.MinValueTypeProperty, new System.Windows.Data.Binding(MinValueTypePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
            // The paths (set by the static constructor from the registered names) lead through
            // scaleInfo's NormalInfo and its line style, angle and font objects.
            scaleParameter.SetBinding(Presentation.Shapes.ScaleParameter.ReverseScaleProperty, new System.Windows.Data.Binding(ReverseScalePath) { Mode = System.Windows.Data.BindingMode.OneWay, Source = scaleInfo });
        }
    }
}
