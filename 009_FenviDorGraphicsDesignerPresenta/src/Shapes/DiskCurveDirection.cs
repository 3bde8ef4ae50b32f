namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Where a disk curve starts and which way it runs (the shape's compass names and the start-position converter's).
    /// </summary>
    public enum DiskCurveDirection
    {
        North,
        East,
        South,
        West,
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }
}
