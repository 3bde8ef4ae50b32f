/*
 * Sort direction for history rows; Ascending is value 0, the default.
 */
namespace FenviDor.Hmi.Components.Parts.HistoryDataPart {
    public enum HistoryDataSortOrder {
        Ascending,
        Descending
    }
}
