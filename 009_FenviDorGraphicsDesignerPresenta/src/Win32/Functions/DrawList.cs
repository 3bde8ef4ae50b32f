/*
 * Flattens jagged managed tables of strings, brushes or picture buffers into unmanaged per-row
 * blocks and passes them to the native list renderers in FGL.dll. Each public method allocates one
 * IntPtr per row, has a helper fill those rows, calls the native function, and frees every row in
 * a finally, so the blocks exist only for the duration of the call. The helpers share one pattern:
 * they marshal each cell through a single scratch struct buffer into a managed byte array at its
 * column offset, then copy the finished row into its own HGlobal block.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Torvoto.FsDataException;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Services.Fs;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    internal class DrawList
    {
        #region DllImport

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawList(IntPtr[] strs, int nRow, int nCol, TBrush[] brhs, ref ListPrm prm, ref DspBuf dsp);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawListEx(IntPtr[] strs, int nRow, int nCol, IntPtr[] brhs, ref ListPrm prm, ref DspBuf dsp);

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawList4Pic(IntPtr[] itms, int nRow, int nCol, ref ListPrm prm, ref DspBuf dsp);
        #endregion

        /// <summary>
        /// items is indexed by row, then column, and each DspBufSource contributes its DspBuf.
        /// rowCount must be at least items.Length, since the helper writes one row pointer per
        /// items row into an array of rowCount slots.
        /// </summary>
        public static void FGLDrawList4Pic(DspBufSource[][] items, int rowCount, int columnCount, ListPrm prm, DspBuf dsp)
        {
            var intPtrs = new IntPtr[rowCount];//m行
            try
            {
                SetItems(items, columnCount, intPtrs);
                FGLDrawList4Pic(intPtrs, rowCount, columnCount, ref prm, ref dsp);
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }
                throw;
            }
            finally
            {
                FreeIntPtrArray(intPtrs);
            }
        }
        /// <summary>
        /// Cell text goes through per-row blocks, while the single brhs array is passed to the
        /// native call as it is and marshalled by the runtime.
        /// </summary>
        public static void FGLDrawList(TLangStr[][] strs, int nRow, int nCol, TBrush[] brhs, ListPrm prm, DspBuf dsp)
        {
            var intPtrs = new IntPtr[nRow];//m行
            try
            {
                GetStrings(strs, nCol, intPtrs);
                // nRow and nCol tell the native side how many row pointers to read and how many
                // cells each row holds, so they must match the blocks built above.
                FGLDrawList(intPtrs, nRow, nCol, brhs, ref prm, ref dsp);
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }
                throw;
            }
            finally
            {
                FreeIntPtrArray(intPtrs);
            }
        }

        /// <summary>
        /// Works like FGLDrawList, but the brushes are per cell and are flattened into per-row
        /// blocks with the same layout as the strings.
        /// </summary>
        public static void FGLDrawListEx(TLangStr[][] strs, int nRow, int nCol, TBrush[][] brhs, ListPrm prm, DspBuf dsp)
        {
            var intPtrs = new IntPtr[nRow];//m行
            var brushPtrs = new IntPtr[nRow];//m行
            try
            {
                GetStrings(strs, nCol, intPtrs);
                GetBrushes(brhs, nCol, brushPtrs);
                FGLDrawListEx(intPtrs, nRow, nCol, brushPtrs, ref prm, ref dsp);
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }
                throw;
            }
            finally
            {
                FreeIntPtrArray(intPtrs);
                FreeIntPtrArray(brushPtrs);
            }
        }

        /// <summary>
        /// For row i, the block holds nCol DspBuf structs end to end; with nCol 3, cell j starts at
        /// byte j * size. A row with fewer than nCol cells leaves the remaining bytes zero, because
        /// they come from the freshly created byte array.
        /// </summary>
        private static void SetItems(DspBufSource[][] brhs, int nCol, IntPtr[] items)
        {
            var intPtrBrh = IntPtr.Zero;
            try
            {
                var nSizeOfBrh = Marshal.SizeOf(typeof(DspBuf));
                // One struct-sized scratch block is reused for every cell: StructureToPtr writes
                // the cell there, and its bytes are copied out before the next cell overwrites
                // them.
                intPtrBrh = Marshal.AllocHGlobal(nSizeOfBrh);
                for (var i = 0; i < brhs.Length; i++)
                {
                    items[i] = Marshal.AllocHGlobal(nSizeOfBrh * nCol);
                    var temps = new byte[nSizeOfBrh * nCol];
                    for (var j = 0; j < brhs[i].Length; j++)
                    {
                        Marshal.StructureToPtr(brhs[i][j].DspBuf, intPtrBrh, true);
                        Marshal.Copy(intPtrBrh, temps, nSizeOfBrh * j, nSizeOfBrh);
                    }
                    Marshal.Copy(temps, 0, items[i], temps.Length);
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
            finally
            {
                // The scratch block is freed whether or not marshalling succeeded; row blocks
                // already created are left for the caller's finally to free.
                Marshal.FreeHGlobal(intPtrBrh);
            }
        }
        /// <summary>
        /// Uses the same row layout as SetItems, with TLangStr cells. Rows beyond strs.Length are
        /// left as IntPtr.Zero in strings.
        /// </summary>
        private static void GetStrings(TLangStr[][] strs, int nCol, IntPtr[] strings)
        {
            var intPtrStr = IntPtr.Zero;
            try
            {
                var nSizeOfStr = Marshal.SizeOf(typeof(TLangStr));
                intPtrStr = Marshal.AllocHGlobal(nSizeOfStr);
                for (var i = 0; i < strs.Length; i++)
                {
                    strings[i] = Marshal.AllocHGlobal(nSizeOfStr * nCol);
                    var temps = new byte[nSizeOfStr * nCol];
                    for (var j = 0; j < strs[i].Length; j++)
                    {
                        Marshal.StructureToPtr(strs[i][j], intPtrStr, true);
                        Marshal.Copy(intPtrStr, temps, nSizeOfStr * j, nSizeOfStr);
                    }
                    Marshal.Copy(temps, 0, strings[i], temps.Length);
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
            finally
            {
                Marshal.FreeHGlobal(intPtrStr);
            }
        }

        /// <summary>
        /// Uses the same row layout as SetItems, with TBrush cells, giving FGLDrawListEx one
        /// pointer per row of brushes.
        /// </summary>
        private static void GetBrushes(TBrush[][] brhs, int nCol, IntPtr[] brushes)
        {
            var intPtrBrh = IntPtr.Zero;
            try
            {
                var nSizeOfBrh = Marshal.SizeOf(typeof(TBrush));
                intPtrBrh = Marshal.AllocHGlobal(nSizeOfBrh);
                for (var i = 0; i < brhs.Length; i++)
                {
                    brushes[i] = Marshal.AllocHGlobal(nSizeOfBrh * nCol);
                    var temps = new byte[nSizeOfBrh * nCol];
                    for (var j = 0; j < brhs[i].Length; j++)
                    {
                        Marshal.StructureToPtr(brhs[i][j], intPtrBrh, true);
                        Marshal.Copy(intPtrBrh, temps, nSizeOfBrh * j, nSizeOfBrh);
                    }
                    Marshal.Copy(temps, 0, brushes[i], temps.Length);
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
            finally
            {
                Marshal.FreeHGlobal(intPtrBrh);
            }
        }

        /// <summary>
        /// Frees every slot, including any still IntPtr.Zero because a helper never reached them;
        /// FreeHGlobal ignores those.
        /// </summary>
        private static void FreeIntPtrArray(IntPtr[] intPtrs)
        {
            for (var i = 0; i < intPtrs.Length; i++)
            {
                Marshal.FreeHGlobal(intPtrs[i]);
            }
        }
    }
}
