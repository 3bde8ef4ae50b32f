namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Model side of RotatePositionTypeDto; the converters map the two by member name.
    /// </summary>
    public enum RotatePositionType
    {
        Center,
        CenterTop,
        CenterBottom,
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom,
        None
    }
}
