namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The line a chart's grid is drawn with, or a polygon grid for a disk curve.
    /// </summary>
    public enum ScaleGridType
    {
        Solid,
        Dash,
        Polygon
    }
}
