namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Model side of DashStyleTypeDto; the converters map the two by member name.
    /// </summary>
    public enum DashStyleType
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }
}
