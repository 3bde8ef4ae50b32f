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
        ContinueNext
    }
}
