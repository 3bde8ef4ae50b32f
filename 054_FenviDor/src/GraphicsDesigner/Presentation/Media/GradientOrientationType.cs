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
        CenterRadiation
    }
}
