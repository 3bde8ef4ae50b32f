// The display buffer of the native drawing library FGL.dll: the pixels it draws into.
using System;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// A pixel buffer: its rectangle, its colour depth and the pointer to the pixels.
    /// </summary>
    public struct DspBuf
    {
        public TRect _rt;
        public int _colorBits;
        public IntPtr _buf;
    }
}
