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
        Fan
    }
}
