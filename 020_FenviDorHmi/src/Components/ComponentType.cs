/*
 * Numbers the kinds of HMI component, counting up from Line at zero.
 */
namespace FenviDor.Hmi.Components
{
    /// <summary>
    /// Values are implicit and in order, so PDF is 24; inserting or moving a member shifts every
    /// later value.
    /// </summary>
    public enum ComponentType
    {
        Line=0,
        PolyLine,
        Rectangle,
        Polygon,
        Ellipse,
        Arc,
        Sector,
        SectorRing,
        StaticPicture,
        Slider,
        StaticText,
        Switch,
        NumericChar,
        SwitchChange,
        Bar,
        Meter,
        PieChart,
        Sliding,
        TouchSource,
        Canvas,
        CalendarAndTime,
        QRCode,
        Pipeline,
        Elbow,
        PDF
    }
}
