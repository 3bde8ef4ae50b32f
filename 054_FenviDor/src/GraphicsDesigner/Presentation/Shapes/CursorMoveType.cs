namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of CursorMoveTypeDto; the converters map the two by member name.
    /// </summary>
    public enum CursorMoveType
    {
        Flow,
        Fixed
    }
}
