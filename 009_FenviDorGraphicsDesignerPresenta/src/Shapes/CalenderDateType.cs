/*
 * Three date-order choices, YYMMDD, MMDDYY and DDMMYY, valued 0 to 2 by order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum CalenderDateType
    {
        YYMMDD,
        MMDDYY,
        DDMMYY,
    }
}
