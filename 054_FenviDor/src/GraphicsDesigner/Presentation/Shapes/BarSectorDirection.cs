namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of BarSectorDirectionDto; the converters map the two by member name.
    /// </summary>
    public enum BarSectorDirection
    {
        Clockwise,
        Anticlockwise,
        NpToSp,
        SpToNp
    }
}
