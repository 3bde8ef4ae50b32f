namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of ValuesTypeDto; the converters map the two by member name.
    /// </summary>
    public enum ValuesType
    {
        Constant,
        Variables
    }
}
