/*
 * Wraps two native entry points. FGLDrawRect draws a rectangle under a full DrawPrm. FGLDrawFrame
 * draws a frame from a width and a packed uint color. The frame call has two public overloads: one
 * takes the native int width and uint color directly, and the other converts a double width and a
 * WPF Color first. Every wrapper converts the Rect with the TRect constructor and treats a native
 * result other than 1 as failure.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media;

    using Torvoto.FsDataException;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class DrawRect
    {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawRect(TRect rt, ref DrawPrm prm, ref DspBuf dsp);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawFrame(TRect rt, int frmWd, uint color, ref DspBuf dsp);

        public static void FGLDrawRect(Rect rt, DrawPrm prm, DspBuf dsp)
        {
            try
            {
                // The TRect(Rect) constructor is used here instead of TRect.ConvertFrom, so a
                // change to either conversion affects these wrappers differently.
                if (FGLDrawRect(new TRect(rt), ref prm, ref dsp) != 1)
                {
                    throw new InvalidOperationException("绘制矩形失败。");
                }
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

        public static void FGLDrawFrame(Rect rt, int borderWidth, uint borderColor, DspBuf dsp)
        {
            try
            {
                if (FGLDrawFrame(new TRect(rt), borderWidth, borderColor, ref dsp) != 1)
                {
                    // All three wrappers throw the same rectangle-failure message. The exception
                    // text therefore does not tell a frame failure apart from a rectangle failure.
                    throw new InvalidOperationException("绘制矩形失败。");
                }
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
        /// This overload adapts WPF values for the native frame call. The rounded width and the
        /// color packed by ToColor(colorBits, false) become the int and uint arguments.
        /// </summary>
        public static void FGLDrawFrame(Rect rt, double borderWidth, Color borderColor, int colorBits, DspBuf dsp)
        {
            try
            {
                // colorBits is passed only to ToColor. It decides how the WPF color is packed into
                // the uint that the native call receives.
                if (FGLDrawFrame(new TRect(rt), borderWidth.RoundToInt32(), borderColor.ToColor(colorBits, false), ref dsp) != 1)
                {
                    throw new InvalidOperationException("绘制矩形失败。");
                }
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
