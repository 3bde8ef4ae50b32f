namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The side a chart's time axis runs toward (read by the trend-chart and data-block direction converters).
    /// </summary>
    public enum ChartDirection
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
