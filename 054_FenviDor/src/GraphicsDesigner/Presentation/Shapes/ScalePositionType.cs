namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of ScalePositionTypeDto; the converters map the two by member name.
    /// </summary>
    public enum ScalePositionType
    {
        Up,
        Down,
        Left,
        Right,
        Inside,
        Outside,
        Center,
        InwardInside,
        OutsideIn,
        InwardOutside,
        OutsideOut,
        InAndOut,
        OuterCircle,
        ThreeDimension,
        BottomLeft,
        BottomRight,
        TopRight,
        TopLeft,
        All
    }
}
