/*
 * Marshals multi-channel sample data into unmanaged memory for the native diagram renderer in
 * FGL.dll, and fetches generated waveform samples back from it. Both methods allocate one HGlobal
 * block per channel, call the native function, and free every block in a finally, so the native
 * side can use that memory only during the call. A missing FGL.dll surfaces as
 * FsDllNotFoundException carrying the expected path under the application base directory; all
 * other exceptions propagate unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Torvoto.FsDataException;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Services.Fs;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    public class DrawDiagram
    {
        #region DllImport

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawDiagram(TRect rt, ref ChartBkGrdInf bkgrd,
            ChnDspPrm[] chns, int nCh, IntPtr[] pts, int nSmp, 
            IntPtr[] scl, ref DspBuf dsp);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLLoadWavePts([MarshalAs(UnmanagedType.LPStr)]string type, TRect rt, int angle, int nCycle, int nSmp, 
            [In, Out]IntPtr pts, uint flag);
        #endregion

        /// <summary>
        /// Expects pts to hold at least nCh arrays of at least nSmp ints, and scl to hold at least
        /// two scale structs; each is copied into its own unmanaged block before the native call.
        /// </summary>
        public static void FGLDrawDiagram(Rect rt, ChartBkGrdInf bkgrd,
            ChnDspPrm[] chns, int nCh, int[][] pts, int nSmp, Struct.ScalePrm[] scl, DspBuf dsp)
        {
            try
            {
                var intPtrs = new IntPtr[nCh];
                var intPtrScale = new IntPtr[2];
                try
                {
                    // Each sample is a 4-byte int, so a channel with 500 samples gets a 2000-byte
                    // block.
                    var nSizeOfInt = 4;
                    for (var i = 0; i < nCh; i++)
                    {
                        intPtrs[i] = Marshal.AllocHGlobal(nSizeOfInt * nSmp);
                        Marshal.Copy(pts[i], 0, intPtrs[i], nSmp);
                    }
                    nSizeOfInt = Marshal.SizeOf(typeof(Struct.ScalePrm));
                    intPtrScale[0] = Marshal.AllocHGlobal(nSizeOfInt);
                    Marshal.StructureToPtr(scl[0], intPtrScale[0], true);
                    intPtrScale[1] = Marshal.AllocHGlobal(nSizeOfInt);
                    Marshal.StructureToPtr(scl[1], intPtrScale[1], true);
                    FGLDrawDiagram(TRect.ConvertFrom(rt), ref bkgrd, chns, nCh, intPtrs, nSmp, intPtrScale, ref dsp);
                }
                finally
                {
                    // Entries never allocated because an earlier step threw are still IntPtr.Zero,
                    // which FreeHGlobal ignores.
                    for (var i = 0; i < nCh; i++)
                    {
                        Marshal.FreeHGlobal(intPtrs[i]);
                    }
                    Marshal.FreeHGlobal(intPtrScale[0]);
                    Marshal.FreeHGlobal(intPtrScale[1]);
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
        /// Fills the caller's pts arrays, which must already exist with room for nSmp values each.
        /// Channel i is generated with a phase of i * angle, so nCh 3 and angle 120 give 0, 120 and
        /// 240.
        /// </summary>
        public static void FGLLoadWavePts(string type, Rect rt, int angle, int nCycle, int nSmp, ref int[][] pts, uint flag, int nCh)
        {
            try
            {
                var intPtrs = new IntPtr[nCh];
                try
                {
                    for (var i = 0; i < nCh; i++)
                    {
                        intPtrs[i] = Marshal.AllocHGlobal(4 * nSmp);
                        FGLLoadWavePts(type, TRect.ConvertFrom(rt), i * angle, nCycle, nSmp, intPtrs[i], flag);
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
