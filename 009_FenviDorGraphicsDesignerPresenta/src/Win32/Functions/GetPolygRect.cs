/*
 * Gets the bounding rectangle of a polygon from native FGLGetPolygRect, passing converted points,
 * their count and TRect.Invalid as the destination. A second entry point measures the same points
 * with the rotation field reset, and it delegates to the first.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class GetPolygRect {

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern TRect FGLGetPolygRect(TPoint[] pts, int n, TRect dstRt, ref DrawPrm prm);

        public static Rect FGLGetPolygRect(Point[] pts, DrawPrm prm) {
            try {
                var nPts = pts.Length;
                // Unlike DrawPolygon.FGLDrawPolygon, an empty array is not returned early here.
                // Zero points reach the native call with n = 0, and a null array throws at
                // pts.Length.
                var retRt = FGLGetPolygRect(TPoint.ToPolyLinePoints(pts), nPts, TRect.Invalid, ref prm);

                return retRt.ConvertTo();
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        public static Rect FGLGetSrcPolygRect(Point[] pts, DrawPrm prm) {
            try {
                // Setting _rot to default(TRotate) before delegating is the only difference from
                // FGLGetPolygRect.
                prm._rot = default(TRotate);
                return FGLGetPolygRect(pts, prm);
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }
    }
}
