namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The XYChart shape: its look comes from the style its binder sets (BinderResources.XYChartStyleKey);
    /// a control, so that style's template shows it (Themes/Shapes.xaml).
    /// </summary>
    public class XYChart : ControlBase
    {
        public XYChart() { }
    }
}
