namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// Order of date fields; None hides the date.
    /// </summary>
    public enum DateFormatType
    {
        None,
        MMDD,
        DDMM,
        DD,
        DDMMYY,
        MMDDYY,
        YYMMDD,
        YYYYMMDD
    }
}
