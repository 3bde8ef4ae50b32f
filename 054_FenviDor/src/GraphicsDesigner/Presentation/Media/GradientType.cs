namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Model side of GradientTypeDto; the converters map the two by member name.
    /// </summary>
    public enum GradientType
    {
        BackgroundToForeground,
        ForegroundToBackground,
        BackgroundEnds,
        ForegroundEnds,
        CornerTopLeft,
        CornerTopRight,
        CornerBottomRight,
        CornerBottomLeft,
        // The gradient styles the designer's shapes pack into the runtime brush (MediaHelper).
        AxialGradient,
        LinearGradient,
        OctagonGradient,
        RadialGradient,
        LongDiamondGradient,
        FlexDiamondGradient,
        DiamondGradient,
        AxialDiamondGradient,
        JinHouYuan,
        // The pie chart's default gradient (no pairing among the members above).
        AllGradual,
        // The gradient a shape with no fill reports (018's NotUsedFill).
        Solid,
        // A new pipeline's default gradient (018's PipelineNormalInfo); no pairing among the members above.
        SharpFourRoundCorners
    }
}
