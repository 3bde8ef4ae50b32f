/*
 * Wraps three native scale functions. One measures the rectangle that a labelled scale needs. One
 * draws a scale from an array of double limits. One draws a scale whose ticks carry text labels.
 * Both drawing wrappers pass the same dsp variable as the display buffer and as the mask buffer.
 * The label wrapper manages unmanaged memory for its strings around the native call.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class DrawScale {

        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern TRect FGLGetRectScale2LabelEx(TRect rt, TArc arc, ref ScalePrm prm);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawScaleEx(
            TRect rt,
            TArc arc,
            double[] lmt,
            ref ScalePrm prm,
            ref DspBuf dsp,
            ref DspBuf msk);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawLabelScale(
            TRect rt,
            TArc arc,
            IntPtr[] labels,
            ref ScalePrm prm,
            ref DspBuf dsp,
            ref DspBuf msk);

        /// <summary>
        /// The native function returns a TRect by value, and ConvertTo turns it back into a WPF
        /// Rect for the caller.
        /// </summary>
        public static Rect FGLGetRectScale2LabelEx(Rect rt, TArc arc, ScalePrm prm) {
            try {
                var rect = FGLGetRectScale2LabelEx(TRect.ConvertFrom(rt), arc, ref prm);
                return rect.ConvertTo();
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        public static void FGLDrawScaleEx(Rect rt, TArc arc, double[] lmt, ScalePrm prm, DspBuf dsp) {
            try {
                // dsp is passed for both the dsp and msk parameters, so the native code receives
                // the display buffer again where it expects a mask.
                FGLDrawScaleEx(TRect.ConvertFrom(rt), arc, lmt, ref prm, ref dsp, ref dsp);
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        public static void FGLDrawLabelScale(Rect rt, TArc arc, string[] labels, ScalePrm prm, DspBuf dsp) {

            // The pointer array is created before the try so that finally can walk it. Unfilled
            // entries stay IntPtr.Zero, and Marshal.FreeHGlobal does nothing for zero, so a
            // failure partway through the loop frees only the strings already allocated. A null
            // labels array throws here, before any allocation.
            var labelPtrs = new IntPtr[labels.Length];

            try {

                // memory
                for (var i = 0; i < labelPtrs.Length; i++) {
                    // Each label becomes a null-terminated ANSI copy in unmanaged memory.
                    // Characters outside the system ANSI code page do not survive the conversion.
                    labelPtrs[i] = Marshal.StringToHGlobalAnsi(labels[i]);
                }

                FGLDrawLabelScale(TRect.ConvertFrom(rt), arc, labelPtrs, ref prm, ref dsp, ref dsp);

            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            } finally {
                // Runs after both a normal return and a rethrow, so every unmanaged label string
                // is released once the call ends.
                for (var i = 0; i < labelPtrs.Length; i++) {
                    Marshal.FreeHGlobal(labelPtrs[i]);
                }
            }
        }

        #endregion Functions
    }
}
