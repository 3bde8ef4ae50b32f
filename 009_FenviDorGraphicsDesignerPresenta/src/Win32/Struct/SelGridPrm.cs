/*
 * A flag word followed by a single TBrush, in sequential layout.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct SelGridPrm
    {
        public uint _flag;
        public TBrush _selBrh;
    }
}
