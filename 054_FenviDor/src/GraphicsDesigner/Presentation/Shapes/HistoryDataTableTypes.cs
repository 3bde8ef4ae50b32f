namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of HistoryDataTableTypesDto; the converters map the two by member name.
    /// </summary>
    public enum HistoryDataTableTypes
    {
        Series,
        Date,
        Time,
        Channel,
        RowNo
    }
}
