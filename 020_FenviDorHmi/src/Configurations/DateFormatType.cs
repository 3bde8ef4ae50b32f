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
        YYYYMMDD,
        // Read by 045's DiskCurveScaleModel (the date-label layout of a version-2 file).
        HhYyyyMm,
        // Read by 008's TrendChartHelper (the live time label's four-digit-year orders).
        MMDDYYYY,
        DDMMYYYY,
        // Read by 018's disk curve scale (its live and new-version date formats), another version's names: where 045 writes
        // YYYYMMDD (Short) and HhYyyyMm (Normal); the disk curve build lays out all three as YYYYMMDD.
        Short,
        Normal
    }
}
