/*
 * A flag plus a TRect; same layout as ScrollBarPrm but a separate type.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    public struct ScrollButtonPrm
    {
        public uint _flag;
        public TRect _rt;
    }
}
