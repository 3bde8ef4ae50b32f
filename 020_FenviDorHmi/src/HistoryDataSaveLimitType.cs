namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of HistoryDataSaveLimitTypeDto; the converters map the two by member name.
    /// </summary>
    public enum HistoryDataSaveLimitType
    {
        Days,
        Items,
        FreeSpace,
        All
    }
}
