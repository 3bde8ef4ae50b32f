namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of PointTypeDto; the converters map the two by member name.
    /// </summary>
    public enum PointType
    {
        SolidRound,
        SolidRectangle,
        SolidTriangle,
        Round,
        Rectangle,
        Triangle,
        CrossLine,
        OneHorizontal,
        TwoHorizontal,
        ThreeHorizontal,
        OneVertical,
        UpArrow,
        DownArrow
    }
}
