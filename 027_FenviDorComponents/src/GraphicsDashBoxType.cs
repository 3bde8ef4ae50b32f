/*
 * Declares an enumeration with two members, Line and Border, valued 0 and 1.
 */
namespace FenviDor.Components
{
    public enum GraphicsDashBoxType
    {
        Line,
        Border
    }
}
