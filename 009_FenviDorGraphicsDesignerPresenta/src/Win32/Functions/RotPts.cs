/*
 * Transforms point arrays through native FGLRotPts using the DrawPrm, which rewrites the array it
 * receives. The TPoint overload copies its input first and returns the changed copy. The Point
 * overload converts the WPF points to TPoint, calls the TPoint overload, and converts the results
 * back.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    public class RotPts {

        /// <summary>
        /// [In, Out] makes the marshaller copy the array back after the call. That is how the
        /// transformed coordinates reach managed code, since the native function returns nothing.
        /// </summary>
        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FGLRotPts([In, Out] TPoint[] pts, int nPts, ref DrawPrm prm);

        public static TPoint[] FGLRotPts(TPoint[] points, DrawPrm prm) {
            try {
                var nPts = points.Length;

                // Building a separate array and copying each _x and _y into it keeps the caller's
                // points untouched when the native call writes into retPts. Null input throws at
                // points.Length.
                var retPts = new TPoint[nPts];
                for (var i = 0; i < nPts; i++) {
                    retPts[i] = new TPoint { _x = points[i]._x, _y = points[i]._y };
                }

                FGLRotPts(retPts, nPts, ref prm);

                return retPts;
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        public static Point[] FGLRotPts(Point[] points, DrawPrm prm) {
            try {
                var nPts = points.Length;
                var tp = new TPoint[nPts];
                for (var i = 0; i < nPts; i++) {
                    // Each WPF Point goes through TPoint.ConvertFrom, and each result comes back
                    // through ConvertTo, so any rounding in those conversions applies once in each
                    // direction.
                    tp[i] = TPoint.ConvertFrom(points[i]);
                }

                // The TPoint overload has its own DLL-not-found translation, which runs before
                // this catch.
                var rotatedPts = FGLRotPts(tp, prm);
                var retP = new Point[nPts];
                for (var i = 0; i < nPts; i++) {
                    retP[i] = rotatedPts[i].ConvertTo();
                }

                return retP;
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }
    }
}
