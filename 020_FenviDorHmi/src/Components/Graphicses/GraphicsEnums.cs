/*
 * Small enums for graphic settings; each starts at zero and its later members count up by one.
 */
namespace FenviDor.Hmi.Components.Graphicses
{
    public enum LineType
    {
        Any=0,
        Horizontal,
        Vertical
    }
    /// <summary>
    /// Arrow is the only style, at zero.
    /// </summary>
    public enum PipeFlowArrowStyleType
    {
        Arrow=0
    }

    public enum PipeFlowDirectionType
    {
        TopLeftToLowerRight=0,
        LowerRightToTopLeft
    }

    public enum PipeFlowSpeedType
    {
        Slow=0,
        Fast
    }

    public enum PipeStyleType
    {
        TwoDimension=0,
        ThreeDimension,
    }

    public enum EllipseType
    {
        Ellipse=0,
        Circle,
    }

    /// <summary>
    /// DashLine sits beside the shape kinds, at value two.
    /// </summary>
    public enum RectangleType
    {
        Rectangle=0,
        Square,
        DashLine
    }

    /// <summary>
    /// Click is zero, so a default SliderSwitchType is Click.
    /// </summary>
    public enum SliderSwitchType
    {
        Click=0,
        Auto,
        // Written by 018's SliderNormalInfo (a new slider's default).
        Slide
    }

    /// <summary>
    /// Center is two here and in the top-bottom enum, after the two edges.
    /// </summary>
    public enum StaticTextLabelLeftRightPosition
    {
        Left=0,
        Right,
        Center
    }

    public enum StaticTextLabelTopBottomPosition
    {
        Top=0,
        Bottom,
        Center
    }

    /// <summary>
    /// Storage targets run from HMI at zero to USB2 at three.
    /// </summary>
    public enum StorageType
    {
        HMI=0,
        SD,
        USB1,
        USB2
    }

    public enum TransitionEffectsType
    {
        FadeInAndOut=0
    }

    /// <summary>
    /// Always is zero, so a default VisibilityType means always visible.
    /// </summary>
    public enum VisibilityType
    {
        Always=0,
        Condition
    }
}
