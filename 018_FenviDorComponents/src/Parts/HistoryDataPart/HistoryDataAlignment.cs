/*
 * Horizontal alignment for history data. Center is zero, so it is the default.
 */
namespace FenviDor.Components.Parts.HistoryDataPart
{
    public enum HistoryDataAlignment
    {
        Center,
        Left,
        Right
    }
}
