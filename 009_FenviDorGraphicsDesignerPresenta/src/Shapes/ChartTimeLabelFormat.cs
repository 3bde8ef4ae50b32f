namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// How a chart scale writes a time label (the scale shapes' and the time-format converters' names).
    /// </summary>
    public enum ChartTimeLabelFormat
    {
        HH_mm,
        HH_mm_ss,
        mm_ss,
        Hour,
        Minute,
        Second,
        Absolute12,
        Absolute24,
        Minutes
    }
}
