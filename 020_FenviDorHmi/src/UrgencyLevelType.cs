namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of UrgencyLevelTypeDto; the converters map the two by member name.
    /// </summary>
    public enum UrgencyLevelType
    {
        HIGH_LEVEL,
        NORMAL_LEVEL,
        LOW_LEVEL
    }
}
