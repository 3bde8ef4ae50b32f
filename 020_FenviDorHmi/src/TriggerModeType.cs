namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of TriggerModeTypeDto; the converters map the two by member name.
    /// </summary>
    public enum TriggerModeType
    {
        TwoWay,
        OnToOff,
        OffToOn
    }
}
