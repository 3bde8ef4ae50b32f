namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Model side of GradientOrientationTypeDto; the converters map the two by member name.
    /// </summary>
    public enum GradientOrientationType
    {
        Horizontal,
        Vertical,
        DiagonalUp,
        DiagonalDown,
        CornerRadiation,
        CenterRadiation,
        // The orientations the designer's shapes pack into the runtime brush (MediaHelper).
        None,
        Scross,
        Forward,
        Backward,
        // The pie chart background page's concentric-circle modes (outer and inner circle; no pairing above).
        OuterCircle,
        InnerCircle
    }
}
