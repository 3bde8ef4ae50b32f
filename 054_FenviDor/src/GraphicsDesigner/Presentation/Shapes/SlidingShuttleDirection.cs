namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of SlidingShuttleDirectionDto; the converters map the two by member name.
    /// </summary>
    public enum SlidingShuttleDirection
    {
        Clockwise,
        Anticlockwise
    }
}
