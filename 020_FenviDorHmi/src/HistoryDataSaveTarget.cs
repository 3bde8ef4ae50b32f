namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of HistoryDataSaveTargetDto; the converters map the two by member name.
    /// </summary>
    public enum HistoryDataSaveTarget
    {
        UnSave,
        HMI,
        SD,
        USB1,
        USB2,
        USB3
    }
}
