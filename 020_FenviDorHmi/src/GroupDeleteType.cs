namespace FenviDor.Hmi
{
    /// <summary>
    /// Model side of GroupDeleteTypeDto; the converters map the two by member name.
    /// </summary>
    public enum GroupDeleteType
    {
        AllDelete,
        GroupDelete,
        SingleDelete,
        ContinueNext,
        // Read by 058's alarm-and-event page (the saved-history limit it re-checks).
        ByPercentage
    }
}
