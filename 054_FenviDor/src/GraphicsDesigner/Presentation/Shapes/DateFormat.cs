namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of DateFormatDto; the converters map the two by member name.
    /// </summary>
    public enum DateFormat
    {
        DDMMYY,
        MMDDYY,
        YYMMDD
    }
}
