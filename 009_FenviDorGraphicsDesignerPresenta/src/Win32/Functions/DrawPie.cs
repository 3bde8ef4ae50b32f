/*
 * Draws sectors and sector rings through the single native FGLDrawPie call. The two methods differ
 * only in the scale argument: the sector passes 0 and the ring passes the caller's value. Both
 * round their double angles into a 16-bit TArc, convert the destination Rect with
 * TRect.ConvertFrom, and treat any native result other than 1 as failure.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class DrawPie
    {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawPie(TRect rt, TArc arc, int scale, ref DrawPrm prm, ref DspBuf dsp);

        public static void FGLDrawSectorRing(
            Rect dstRt,
            double startAngle,
            double endAngle,
            int scale,
            DrawPrm prm,
            DspBuf dsp)
        {
            try
            {
                // TArc holds 16-bit angles, so each double angle is reduced by SafeRoundToInt16
                // before the call. Fractional angles do not reach the native code.
                var arc = new TArc
                {
                    _ang1 = startAngle.SafeRoundToInt16(),
                    _ang2 = endAngle.SafeRoundToInt16()
                };

                // The native code reports success with 1. The InvalidOperationException thrown
                // here goes through the catch below, and because it is not a DllNotFoundException
                // it is rethrown unchanged.
                if (FGLDrawPie(TRect.ConvertFrom(dstRt), arc, scale, ref prm, ref dsp) != 1)
                {
                    throw new InvalidOperationException("绘制扇环失败。");
                }
            }
            catch (Exception ex)
            {
                // Only a failed DLL load is translated into FsDllNotFoundException, carrying the
                // expected DLL path.
                if (ex is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        public static void FGLDrawSector(
            Rect dstRt,
            double startAngle,
            double endAngle,DrawPrm prm,DspBuf dsp)
        {
            try
            {
                var arc = new TArc
                {
                    _ang1 = startAngle.SafeRoundToInt16(),
                    _ang2 = endAngle.SafeRoundToInt16()
                };

                // Scale 0 is the only difference from FGLDrawSectorRing. The same native function
                // then draws a plain sector.
                if (FGLDrawPie(TRect.ConvertFrom(dstRt), arc, 0, ref prm, ref dsp) != 1)
                {
                    throw new InvalidOperationException("绘制扇形失败。");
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
