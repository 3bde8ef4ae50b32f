/*
 * Gets bounding rectangles for sectors and sector rings from native FGLGetPieRect. Both methods
 * round the angles into a 16-bit TArc and convert the rectangle to and from TRect. They differ
 * only in the scale argument: 0 for a sector and the caller's sacle for a ring, matching the scale
 * the DrawPie wrappers pass when drawing the same shapes. No native result code is checked,
 * because the call returns the rectangle itself.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class GetPieRect {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern TRect FGLGetPieRect(TRect rt, TArc arc, int scale, ref DrawPrm prm);

        public static Rect FGLGetSectorRect(Rect rt, double startAngle, double endAngle, DrawPrm prm) {
            try {
                var nativeRect = TRect.ConvertFrom(rt);
                var arc = new TArc { _ang1 = startAngle.SafeRoundToInt16(), _ang2 = endAngle.SafeRoundToInt16() };

                // Scale 0 makes this the sector's rectangle. Drawing with DrawPie.FGLDrawSector
                // uses the same 0, so the measured and drawn shapes line up.
                var retRt = FGLGetPieRect(nativeRect, arc, 0, ref prm);

                return retRt.ConvertTo();
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        public static Rect FGLGetSectorRingRect(Rect rt, double startAngle, double endAngle, int sacle, DrawPrm prm) {
            try {
                var nativeRect = TRect.ConvertFrom(rt);
                var arc = new TArc { _ang1 = startAngle.SafeRoundToInt16(), _ang2 = endAngle.SafeRoundToInt16() };

                // sacle is passed through unchanged. It should equal the scale later given to
                // DrawPie.FGLDrawSectorRing, or the measured rectangle will describe a different
                // ring.
                var retRt = FGLGetPieRect(nativeRect, arc, sacle, ref prm);

                return retRt.ConvertTo();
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
