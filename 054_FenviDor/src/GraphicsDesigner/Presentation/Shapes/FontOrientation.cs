namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of FontOrientationDto; the converters map the two by member name.
    /// </summary>
    public enum FontOrientation
    {
        LeftToRight,
        TopToBottom
    }
}
