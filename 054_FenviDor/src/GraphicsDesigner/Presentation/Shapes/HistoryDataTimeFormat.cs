namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of HistoryDataTimeFormatDto; the converters map the two by member name.
    /// </summary>
    public enum HistoryDataTimeFormat
    {
        Hour_Min_Second,
        Hour_Min,
        Hour_Min_Sec_MicSec
    }
}
