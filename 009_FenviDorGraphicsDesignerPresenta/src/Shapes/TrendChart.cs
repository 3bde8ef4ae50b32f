namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The TrendChart shape: its look comes from the style its binder sets (BinderResources.TrendChartStyleKey);
    /// a control, so that style's template shows it (Themes/Shapes.xaml).
    /// </summary>
    public class TrendChart : ControlBase
    {
        public TrendChart() { }
    }
}
