/*
 * Explicit layout with a declared size of 12 bytes, TRect at offset 0 and TArc at offset 8. The
 * offsets decide placement, not the source order.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit, Size = 12)]
    public struct TArcPrm
    {
        [FieldOffset(0)]
        public TRect _rt;

        [FieldOffset(8)]
        public TArc _arc;
    }
}
