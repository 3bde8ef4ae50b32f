namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of HistoryDataDateFormatDto; the converters map the two by member name.
    /// </summary>
    public enum HistoryDataDateFormat
    {
        Date_Month_Year,
        Month_Date_Year,
        Year_Month_Date
    }
}
