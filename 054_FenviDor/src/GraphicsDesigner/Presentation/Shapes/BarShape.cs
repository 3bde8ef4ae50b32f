namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of BarShapeDto; the converters map the two by member name.
    /// </summary>
    public enum BarShape
    {
        Clavate,
        Sector,
        Uniform,
        OrientationDependent,
        Fan,
        // 044's BarTool (a horizontal bar reverses its scale) and Bar selection handler read it.
        Horizontal
    }
}
