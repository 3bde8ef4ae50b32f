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
        DownArrow,
        // The other curve markers 009's Channel and the chart builders send to the native chart (SolidRound builds as 实心醒目圆形).
        空心五边形,
        空心星形,
        空心六边形,
        实心醒目三角形,
        实心醒目圆形,
        实心醒目星形,
        实心醒目五边,
        实心时钟指针,
        实心醒目六边
    }
}
