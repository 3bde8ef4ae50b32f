namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The TrendChart shape: its look comes from the style its binder sets (BinderResources.TrendChartStyleKey);
    /// it adds nothing to DefaultShape except a public parameterless constructor, like Locus.
    /// </summary>
    public class TrendChart : DefaultShape
    {
        public TrendChart() { }
    }
}
