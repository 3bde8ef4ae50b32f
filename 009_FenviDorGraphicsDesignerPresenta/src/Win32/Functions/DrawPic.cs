/*
 * Draws the image held in one DspBuf into a destination DspBuf, inside a native rectangle, through
 * FGLDrawPic. The mask argument is always IntPtr.Zero, so callers of this wrapper cannot supply a
 * mask. The native return value is not checked.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    public static class DrawPic {

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawPic(TRect rt, ref DspBuf bmp, IntPtr msk, ref DrawPrm prm, ref DspBuf dsp);

        public static void FGLDrawPic(
            TRect rt,
            DspBuf bmp,
            DrawPrm prm,
            DspBuf dsp) {

            try {
                FGLDrawPic(rt, ref bmp, IntPtr.Zero, ref prm, ref dsp);
            } catch (Exception ex) {
                // A missing FGL.dll is reported with its path under the application base
                // directory. Other exceptions are rethrown unchanged.
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }
    }
}
