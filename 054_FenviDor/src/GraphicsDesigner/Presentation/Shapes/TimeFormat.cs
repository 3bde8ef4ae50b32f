namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of TimeFormatDto; the converters map the two by member name.
    /// </summary>
    public enum TimeFormat
    {
        HHMMSS,
        HHMM,
        HHMMSSMS
    }
}
