namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of ScaleTypeDto; the converters map the two by member name.
    /// </summary>
    public enum ScaleType
    {
        Horizontal,
        Vertical,
        Arc,
        Circle,
        LeftUp,
        RightDown,
        Semicircle,
        FastenDownRight,
        Time,
        Logarithmic,
        Linear,
        Free,
        // 044's Scale selection handler reads it (such a scale is selected by a click, as a panel).
        WithinPolygon
    }
}
