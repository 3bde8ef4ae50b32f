namespace Torvoto.Controls
{
    /// <summary>
    /// The gradients that <see cref="GradientControl"/> shows and the fill and background views offer.
    /// </summary>
    public enum GradientType
    {
        CenterRadius,
        HorizontalCenter,
        HorizontalSimple,
        LeftBottomCornerRadius,
        LeftTopCornerRadius,
        LeftTopToRightBottomCenter,
        LeftTopToRightBottomSimple,
        RightBottomCornerRadius,
        RightTopCornerRadius,
        RightTopToLeftBottomCenter,
        RightTopToLeftBottomSimple,
        VerticalCenter,
        VerticalSimple,
        Horizontal,
        HorizontalMirror,
        HorizontalUnite,
        HorizontalTransferred,
        Vertical,
        VerticalMirror,
        VerticalUnite,
        VerticalTransferred,
        LeftTotRightBotom,
        LeftTotRightBotomMirror,
        RightTotLeftBotom,
        RightTotLeftBotomMirror,
        DiagonalUnite,
        DiagonalArc,
        CrossUnite,
        Cross45Unite,
        CrossArc,
        ConcerCircleIn,
        ConcerCircleOut,
        ConcerRetangleIn,
        ConcerRetangleOut,
        RoundCornerAcross,
        RoundCornerUp,
        RoundInside,
        RoundOutside,
        Free
    }
}
