/*
 * Thin wrappers over two native FGL.dll calls that draw a scroll bar and a scroll button into a
 * display buffer from their own parameter structs. Neither wrapper checks the int the native call
 * returns. The only error translated is a failed DLL load, reported as FsDllNotFoundException with
 * the DLL path under the application base directory. Other exceptions are rethrown as they are.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    using System;
    using System.Runtime.InteropServices;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class DrawScrollBar
    {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawScrollBar(ref ScrollBarPrm prm, ref DspBuf dsp);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawScrollButton(ref ScrollButtonPrm prm, ref DspBuf dsp);

        public static void FGLDrawScrollBar(ScrollBarPrm prm, DspBuf dsp)
        {
            try
            {
                FGLDrawScrollBar(ref prm, ref dsp);
            }
            catch (Exception ex)
            {
                if (ex is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        /// <summary>
        /// Follows the same pattern as FGLDrawScrollBar but takes the button's own parameter
        /// struct.
        /// </summary>
        public static void FGLDrawScrollButton(ScrollButtonPrm prm, DspBuf dsp)
        {
            try
            {
                FGLDrawScrollButton(ref prm, ref dsp);
            }
            catch (Exception ex)
            {
                if (ex is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        #endregion Functions
    }
}
