/*
 * Wraps two native FGL.dll calls: one draws a meter range and one draws a meter, each into a
 * display buffer. Each public method passes its parameter structs to the native function by
 * reference and discards the int the native function returns. When FGL.dll cannot be loaded, the
 * DllNotFoundException becomes an FsDllNotFoundException that carries the DLL path under the
 * application base directory.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class DrawMeter
    {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawMeterRange(TRect rt, int[] pos, ref RangePrm prm, ref ScalePrm scl, ref DspBuf dsp);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawMeter(TPoint axisPt, int angle, ref MeterPrm prm, ref DspBuf dsp);

        /// <summary>
        /// Converts the WPF Rect with TRect.ConvertFrom. The pos array is handed to the native code
        /// unchanged.
        /// </summary>
        public static void FGLDrawMeterRange(Rect rt, int[] pos, RangePrm prm, ScalePrm scl, DspBuf dsp)
        {
            try
            {
                FGLDrawMeterRange(TRect.ConvertFrom(rt), pos, ref prm, ref scl, ref dsp);
            }
            catch (Exception ex)
            {
                if (ex is DllNotFoundException)
                {
                    // Only a failed load of the DLL is translated. The reported path joins
                    // AppDomain.BaseDirectory, which normally ends in a separator, with the file
                    // name.
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                // A bare throw rethrows every other exception with its original stack trace.
                throw;
            }
        }

        public static void FGLDrawMeter(TPoint axisPt, int angle, MeterPrm prm, DspBuf dsp)
        {
            try
            {
                FGLDrawMeter(axisPt, angle, ref prm, ref dsp);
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
