namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of BarTypeDto; the converters map the two by member name.
    /// </summary>
    public enum BarType
    {
        Standard,
        Declinational,
        Rect,
        Sector
    }
}
