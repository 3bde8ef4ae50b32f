using System;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// Memory helpers for the unmanaged pixel buffers the native drawing library draws into.
    /// </summary>
    public static class Win32Methods
    {
        /// <summary>
        /// Sets <paramref name="length"/> bytes from <paramref name="destination"/> on to <paramref name="fill"/>.
        /// </summary>
        public static unsafe void FillMemory(IntPtr destination, uint length, byte fill)
        {
            var p = (byte*)destination;
            for (uint i = 0; i < length; i++)
            {
                p[i] = fill;
            }
        }
    }
}
