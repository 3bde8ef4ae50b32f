/*
 * Asks FGL.dll for the destination rectangle that matches a source rectangle under the given
 * DrawPrm. The WPF Rect goes in through the TRect constructor, and the native result comes back
 * through ConvertTo. A failed DLL load becomes FsDllNotFoundException with the DLL path, and other
 * exceptions are rethrown unchanged.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class GetDstRect
    {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern TRect FGLGetDstRect(TRect srcRt, ref DrawPrm prm);

        public static Rect FGLGetDstRect(Rect srcRt, DrawPrm prm)
        {
            try
            {
                var dstRt = FGLGetDstRect(new TRect(srcRt), ref prm);

                return dstRt.ConvertTo();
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
