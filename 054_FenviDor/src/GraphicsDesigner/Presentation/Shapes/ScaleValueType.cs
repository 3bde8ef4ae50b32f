namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of ScaleValueTypeDto; the converters map the two by member name.
    /// </summary>
    public enum ScaleValueType
    {
        Constant,
        Variables
    }
}
