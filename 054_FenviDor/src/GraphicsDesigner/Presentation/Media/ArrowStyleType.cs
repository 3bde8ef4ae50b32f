namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Model side of ArrowStyleTypeDto; the converters map the two by member name.
    /// </summary>
    public enum ArrowStyleType
    {
        CommonLeft,
        CommonRight,
        CommonBoth,
        SolidLeft,
        SolidRight,
        SolidBoth
    }
}
