/*
 * Gets from FGL.dll the transform matrix that relates a source rectangle to a destination
 * rectangle under the given DrawPrm. The native TMatrix is converted to a WPF Matrix with
 * ReConvert. The single-rectangle overload fills in a fixed destination and delegates to the
 * two-rectangle overload.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    public class FGLMatrix {

        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern TMatrix FGLGetMatrix(TRect srcRt, TRect dstRt, ref DrawPrm prm);

        public static Matrix FGLGetMatrix(TRect srcRt, TRect dstRt, DrawPrm prm) {
            try {
                var retMatrix = FGLGetMatrix(srcRt, dstRt, ref prm);

                return retMatrix.ReConvert();
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        public static Matrix FGLGetMatrix(TRect srcRt, DrawPrm prm) {
            try {
                // The fixed destination has corners (0,0) and (-1,-1), so right and bottom come
                // before left and top. The native function decides how this rectangle is
                // interpreted. The inner overload already applies its own DLL-not-found
                // translation.
                return FGLGetMatrix(srcRt, new TRect { _x1 = 0, _y1 = 0, _x2 = -1, _y2 = -1 }, prm);
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        #endregion Functions
    }
}
