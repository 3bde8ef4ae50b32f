/*
 * Draws a polyline of WPF points into a display buffer via FGL.dll, raising
 * InvalidOperationException when the native call does not return 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Torvoto.FsDataException;
using FenviDor.Services.Fs;
using Point = System.Windows.Point;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    internal class DrawLine
    {
        #region DllImport

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawLine(TPoint[] pts, int n, TRect dstRt, ref DrawPrm prm, ref DspBuf dsp);

        #endregion

        public static void FGLDrawLine(Point[] pts, DrawPrm prm, DspBuf dsp)
        {
            try
            {
                // A null pts throws NullReferenceException here, which the catch rethrows
                // unchanged.
                var nPoints = pts.Length;

                // TPoint.ToPolyLinePoints converts the points for the native call, and
                // TRect.Invalid is passed as dstRt.
                if (FGLDrawLine(TPoint.ToPolyLinePoints(pts), nPoints, TRect.Invalid, ref prm, ref dsp) != 1)
                {
                    throw new InvalidOperationException("绘制折线失败。");
                }
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }
                throw;
            }
        }
    }
}
