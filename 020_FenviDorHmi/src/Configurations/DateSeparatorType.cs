namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// Character placed between date fields.
    /// </summary>
    public enum DateSeparatorType
    {
        Slash,
        Line,
        Dot
    }
}
