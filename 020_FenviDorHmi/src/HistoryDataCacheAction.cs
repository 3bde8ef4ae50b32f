namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of HistoryDataCacheActionDto; the converters map the two by member name.
    /// </summary>
    public enum HistoryDataCacheAction
    {
        DeleteOldRecord,
        Discard
    }
}
