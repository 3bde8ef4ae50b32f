namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of HistoryDataDateTimeSplitDto; the converters map the two by member name.
    /// </summary>
    public enum HistoryDataDateTimeSplit
    {
        Slash,
        Line,
        Dot
    }
}
