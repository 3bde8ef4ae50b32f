/*
 * A flag and a TRect in sequential layout, shaped exactly like ScrollButtonPrm.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct ScrollBarPrm
    {
        public uint _flag;
        public TRect _rt;
    }
}
