/*
 * Pair of raw native pointers; the struct neither allocates nor frees the memory they refer to.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    using System;

    public struct TGraphItm
    {
        public IntPtr _prm;

        public IntPtr _gPrm;
    }
}
