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
        // "~", read by 018's disk curve scale: another version's name with no plain pairing.
        SquigglyLine
    }
}
