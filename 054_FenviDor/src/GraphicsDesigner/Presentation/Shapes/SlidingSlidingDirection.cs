namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of SlidingSlidingDirectionDto; the converters map the two by member name.
    /// </summary>
    public enum SlidingSlidingDirection
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
