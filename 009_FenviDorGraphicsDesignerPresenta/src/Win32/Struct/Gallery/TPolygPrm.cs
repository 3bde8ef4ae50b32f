/*
 * Explicit layout with a declared size of 16 bytes: TRect at offset 0, the point count at 8 and
 * the point-array address at 12.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct TPolygPrm
    {
        [FieldOffset(0)]
        public TRect _rt;

        [FieldOffset(8)]
        public int _nPts;

        [FieldOffset(12)]
        public IntPtr _pts;
    }
}
