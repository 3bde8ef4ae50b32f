namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// How a chart scale writes a date label (the scale shapes' and the date-format converter's names).
    /// </summary>
    public enum ChartDateLabelFormat
    {
        DD,
        DD_MM,
        DD_MM_YY,
        MM_DD,
        MM_DD_YY,
        YY_MM_DD,
        SeparatorType_2,
        Date,
        Time,
        DayOfWeek,
        DayOfWeekDate,
        MonthYear,
        Year,
        DateHourMinute,
        DateHourMinuteSecond,
        HourMinute,
        HourMinuteSecond
    }
}
