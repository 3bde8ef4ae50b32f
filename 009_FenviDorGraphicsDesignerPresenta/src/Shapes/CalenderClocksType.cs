/*
 * Two choices, NumberCalender and TableClocks, numbered 0 and 1 by order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public enum CalenderClocksType
    {
        NumberCalender,
        TableClocks,
    }
}
