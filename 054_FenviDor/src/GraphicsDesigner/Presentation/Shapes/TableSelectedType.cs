namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of TableSelectedTypeDto; the converters map the two by member name.
    /// </summary>
    public enum TableSelectedType
    {
        SelectedRow,
        SelectedColumn,
        SelectedUnit,
        Grid,
        Tab,
        All,
        None,
        Single
    }
}
