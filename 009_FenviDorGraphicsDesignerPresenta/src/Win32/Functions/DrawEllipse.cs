/*
 * Draws an ellipse into a display buffer through FGL.dll, treating any native result other than 1
 * as failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Torvoto.FsDataException;
using FenviDor.Services.Fs;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    internal class DrawEllipse
    {
        #region DllImport

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawEllipse(TRect rt, ref DrawPrm prm, ref DspBuf dsp);

        #endregion

        public static void FGLDrawEllipse(Rect rt, DrawPrm prm, DspBuf dsp)
        {
            try
            {
                // A result other than 1 raises InvalidOperationException, which the catch below
                // rethrows unchanged; only DllNotFoundException is swapped for
                // FsDllNotFoundException with the expected path.
                if (FGLDrawEllipse(TRect.ConvertFrom(rt), ref prm, ref dsp) != 1)
                {
                    throw new InvalidOperationException("绘制椭圆失败。");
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
