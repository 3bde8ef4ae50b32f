namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// Character placed between date fields.
    /// </summary>
    public enum DateSeparatorType
    {
        Slash,
        Line,
        Dot,
        // Read by 018's disk curve scale, another version's name for Line ("-"), which 045 writes in its place.
        SquigglyLine
    }
}
