namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of DataModeDto; the converters map the two by member name.
    /// </summary>
    public enum DataMode
    {
        Cycle,
        Trigger
    }
}
