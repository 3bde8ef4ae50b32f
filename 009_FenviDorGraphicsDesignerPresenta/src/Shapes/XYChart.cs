namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The XYChart shape: its look comes from the style its binder sets (BinderResources.XYChartStyleKey);
    /// it adds nothing to DefaultShape except a public parameterless constructor, like Locus.
    /// </summary>
    public class XYChart : DefaultShape
    {
        public XYChart() { }
    }
}
