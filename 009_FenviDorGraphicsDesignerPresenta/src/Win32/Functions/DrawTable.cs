/*
 * Draws a table into a display buffer through native FGLDrawTable, passing the selected-grid
 * parameters and the table parameters by reference. The native return value is not checked.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    using System;
    using System.Runtime.InteropServices;

    using Torvoto.FsDataException;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    internal class DrawTable
    {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FGLDrawTable(
            int[] pos,
            ref SelGridPrm selPrm,
            ref TabPrm prm,
            ref DspBuf dsp);

        public static void FGLDrawTable(
            SelGridPrm selGridPrm,
            TabPrm prm,
            DspBuf dsp)
        {
            try
            {
                // A new two-element int array, both values zero, is passed as pos on every call.
                // Nothing the native code writes into it is read back.
                FGLDrawTable(new int[2], ref selGridPrm, ref prm, ref dsp);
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
