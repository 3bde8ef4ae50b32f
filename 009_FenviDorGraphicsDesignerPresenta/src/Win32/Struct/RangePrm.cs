/*
 * A flag, three TBrush values and two signed ints, _ringWidth and _ringRadius, laid out
 * sequentially in that order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct RangePrm
    {
        public uint _flag;
        public TBrush _brhs0;
        public TBrush _brhs1;
        public TBrush _brhs2;
        public int _ringWidth;
        public int _ringRadius;
    }
}
