/*
 * Draws a polygon from WPF points into a display buffer through native FGLDrawPolyg. It converts
 * the points with TPoint.ToPolyLinePoints and passes TRect.Invalid as the destination rectangle.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class DrawPolygon {

        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawPolyg(TPoint[] pts, int n, TRect dstRt, ref DrawPrm prm, ref DspBuf dsp);

        public static void FGLDrawPolygon(Point[] pts, DrawPrm prm, DspBuf dsp) {
            try {
                var nPts = pts.Length;
                // An empty array returns before any native call, so zero points draw nothing and
                // raise no failure. A null array throws NullReferenceException at pts.Length, and
                // the catch rethrows it.
                if (nPts == 0) {
                    return;
                }

                // Any native result other than 1 becomes InvalidOperationException. That exception
                // passes through the catch unchanged.
                if (FGLDrawPolyg(TPoint.ToPolyLinePoints(pts), nPts, TRect.Invalid, ref prm, ref dsp) != 1) {
                    throw new InvalidOperationException("绘制多边形失败。");
                }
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
