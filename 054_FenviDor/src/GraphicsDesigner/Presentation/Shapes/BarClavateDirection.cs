namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of BarClavateDirectionDto; the converters map the two by member name.
    /// </summary>
    public enum BarClavateDirection
    {
        Up,
        Down,
        Left,
        Right,
        SlantingUpRight,
        SlantingUpLeft,
        SlantingDownRight,
        SlantingDownLeft
    }
}
