/*
 * Prepares channel samples, two scale descriptors and per-channel label strings as unmanaged
 * memory for the native disc renderer in FGL.dll, and reads generated disc samples back. Every
 * allocation is recorded in an array or list declared before the inner try, so the finally can
 * release all of it even after a partial failure. Pointers handed to the native code are freed as
 * soon as it returns. A missing FGL.dll is rethrown as FsDllNotFoundException with the expected
 * path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using Torvoto.FsDataException;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Services.Fs;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    internal class DrawDisk
    {
        #region DllImport

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawDisc(TRect rt, TArc arc, int scale, ref ChartBkGrdInf bkgrd,
            ChnDspPrm[] chns, int nCh, IntPtr[] pts, int nSmp,
            IntPtr[] scl, IntPtr[] labels, ref DspBuf dsp);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLLoadDiscPts([MarshalAs(UnmanagedType.LPStr)] string type, TRect rt, TArc arc, int scale,
            int angle, int nCycle, int nSmp, [In, Out]IntPtr pts);

        #endregion

        /// <summary>
        /// Requires pts[i] to have at least nSmp ints, scl at least two entries, and labels[i] at
        /// least scl[1]._nDivs1 + 1 strings for each of the nCh channels.
        /// </summary>
        public static void FGLDrawDisc(Rect rt, TArc arc, int scale, ChartBkGrdInf bkgrd,
            ChnDspPrm[] chns, int nCh, int[][] pts, int nSmp, ScalePrm[] scl, string[][] labels, DspBuf dsp)
        {
            try
            {
                var intPtrs = new IntPtr[nCh];
                var intPtrScales = new IntPtr[2];
                var intPtrLabels = new IntPtr[nCh];
                // Collects every label string pointer separately, because intPtrLabels only holds
                // the per-channel pointer tables, and freeing a table does not free the strings it
                // points to.
                var labelStrings = new List<IntPtr>();
                try
                {
                    var nSizeOfInt = Marshal.SizeOf(typeof(int));
                    for (var i = 0; i < nCh; i++)
                    {
                        intPtrs[i] = Marshal.AllocHGlobal(nSizeOfInt * nSmp);
                        Marshal.Copy(pts[i], 0, intPtrs[i], nSmp);
                    }
                    nSizeOfInt = Marshal.SizeOf(typeof(ScalePrm));
                    intPtrScales[0] = Marshal.AllocHGlobal(nSizeOfInt);
                    Marshal.StructureToPtr(scl[0], intPtrScales[0], true);
                    intPtrScales[1] = Marshal.AllocHGlobal(nSizeOfInt);
                    Marshal.StructureToPtr(scl[1], intPtrScales[1], true);
                    // The label count per channel comes from the second scale; with _nDivs1 of 4,
                    // each channel supplies 5 strings.
                    var nLabel = (int)scl[1]._nDivs1 + 1;
                    for (var i = 0; i < nCh; i++)
                    {
                        nSizeOfInt = Marshal.SizeOf(typeof(IntPtr));
                        intPtrLabels[i] = Marshal.AllocHGlobal(nSizeOfInt * nLabel);
                        var temps = new IntPtr[nLabel];
                        for (var j = 0; j < nLabel; j++)
                        {
                            // Strings are marshalled as ANSI and added to labelStrings right away,
                            // so a later failure still frees them.
                            temps[j] = Marshal.StringToHGlobalAnsi(labels[i][j]);
                            labelStrings.Add(temps[j]);
                        }
                        // Writes the channel's string pointers into its table, which is what the
                        // native side receives as labels[i].
                        Marshal.Copy(temps, 0, intPtrLabels[i], nLabel);
                    }
                    FGLDrawDisc(TRect.ConvertFrom(rt), arc, scale, ref bkgrd, chns, nCh, intPtrs, nSmp, intPtrScales, intPtrLabels, ref dsp);
                }
                finally
                {
                    for (var i = 0; i < nCh; i++)
                    {
                        Marshal.FreeHGlobal(intPtrs[i]);
                    }
                    Marshal.FreeHGlobal(intPtrScales[0]);
                    Marshal.FreeHGlobal(intPtrScales[1]);
                    for (var i = 0; i < nCh; i++)
                    {
                        Marshal.FreeHGlobal(intPtrLabels[i]);
                    }
                    foreach (var labelString in labelStrings)
                    {
                        Marshal.FreeHGlobal(labelString);
                    }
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
        /// <summary>
        /// Unlike the wave loader, pts is not passed by ref, but the caller's inner arrays are
        /// still filled in place and each needs room for nSmp values. Channel i is generated with i
        /// * angle, giving 0, 90 and 180 for angle 90 and three channels.
        /// </summary>
        public static void FGLLoadDiscPts(string type, Rect rt, TArc arc, int scale, int angle, int nCycle, int nSmp, int[][] pts, int nCh)
        {
            try
            {
                var intPtrs = new IntPtr[nCh];
                try
                {
                    for (var i = 0; i < nCh; i++)
                    {
                        intPtrs[i] = Marshal.AllocHGlobal(4 * nSmp);
                        FGLLoadDiscPts(type, TRect.ConvertFrom(rt), arc, scale, i * angle, nCycle, nSmp, intPtrs[i]);
                        Marshal.Copy(intPtrs[i], pts[i], 0, nSmp);
                    }
                }
                finally
                {
                    for (var i = 0; i < nCh; i++)
                    {
                        Marshal.FreeHGlobal(intPtrs[i]);
                    }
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
