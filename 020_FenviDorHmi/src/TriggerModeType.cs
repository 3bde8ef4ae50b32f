namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of TriggerModeTypeDto; the converters map the two by member name.
    /// </summary>
    public enum TriggerModeType
    {
        TwoWay,
        OnToOff,
        OffToOn,
        // Read by 019's BitConditionBox: a level trigger (no auto-reset).
        Stable
    }
}
