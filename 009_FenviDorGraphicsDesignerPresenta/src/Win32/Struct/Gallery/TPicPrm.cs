/*
 * Explicit 40-byte layout with TRect at 0, the _buf DspBuf at 8 and the _msk DspBuf at 24, leaving
 * 16 bytes between the two buffers.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit, Size = 40)]
    public struct TPicPrm
    {
        [FieldOffset(0)]
        public TRect _rt;

        [FieldOffset(8)]
        public DspBuf _buf;

        [FieldOffset(24)]
        public DspBuf _msk;
    }
}
