/*
 * Wraps a single TRect in default sequential layout, so it marshals as that rectangle alone.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    public struct TRectPrm
    {
        public TRect _rt;
    }
}
