/*
 * Thin managed entry points to native bar-drawing and layout routines in FGL.dll. The two draw
 * wrappers pass the bar position array, parameter struct and display buffer by reference and do
 * not use the native return code. The two rect helpers convert a WPF Rect to TRect, call the
 * native layout function, and convert the resulting TRect back to a Rect.
 */
using System.Runtime.InteropServices;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using DetailPrm = FenviDor.GraphicsDesigner.Presentation.Win32.Struct.BarPrm;
using ScalePrm = FenviDor.GraphicsDesigner.Presentation.Win32.Struct.ScalePrm;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    internal class DrawBar
    {
        #region DllImport

        /// <summary>
        /// These private Cdecl imports share their names with the public static methods below,
        /// which differ only in taking the structs by value, so calls from other classes reach the
        /// wrappers.
        /// </summary>
        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawBar(int[] pos, ref DetailPrm prm, ref DspBuf dsp);
        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawBar4Percent(int[] pos, int percent, ref DetailPrm prm, ref DspBuf dsp);
        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern TRect FGLGetRectCmp2LabelEx(TRect rt, TArc arc, ref ScalePrm prm);
        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern TRect FGLGetRectCmp2Scale(TRect rt, ref ScalePrm prm);

        #endregion

        public static void FGLDrawBar(int[] pos, DetailPrm prm, DspBuf dsp)
        {
            FGLDrawBar(pos, ref prm, ref dsp);
        }
        public static void FGLDrawBar4Percent(int[] pos, int percent, DetailPrm prm, DspBuf dsp)
        {
            FGLDrawBar4Percent(pos, percent, ref prm, ref dsp);
        }

        public static Rect FGLGetRectCmp2LabelEx(Rect rt, TArc arc, ScalePrm prm)
        {
            return FGLGetRectCmp2LabelEx(TRect.ConvertFrom(rt), arc, ref prm).ConvertTo();
        }
        public static Rect FGLGetRectCmp2Scale(Rect rt, ScalePrm prm)
        {
            return FGLGetRectCmp2Scale(TRect.ConvertFrom(rt), ref prm).ConvertTo();
        }
    }
}
