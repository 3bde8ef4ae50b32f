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
        SolidBoth,
        // Closed or open arrow heads at the first, last or both ends, as the shapes pack them (MediaHelper).
        FirstArrow,
        LastArrow,
        BothArrow,
        FirstOpenArrow,
        LastOpenArrow,
        BothOpenArrow,
        North,
        South,
        East,
        West,
        NorthWest,
        SouthWest
    }
}
