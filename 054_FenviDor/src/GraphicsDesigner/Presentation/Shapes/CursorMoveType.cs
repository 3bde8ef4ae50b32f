namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of CursorMoveTypeDto; the converters map the two by member name.
    /// </summary>
    public enum CursorMoveType
    {
        Flow,
        Fixed,
        // The default of 018's trend chart cursor window; another version's name with no plain pairing.
        Both
    }
}
