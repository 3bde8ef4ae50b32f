/*
 * Wraps the native FGL.dll arc routine: angles are rounded to 16-bit integers, the rectangle
 * becomes a TRect, and the draw and buffer parameters go by reference. The native routine writes
 * only into local copies of prm and dsp, which the caller never sees. A result other than 1
 * throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Torvoto.FsDataException;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    internal class DrawArc
	{
		[DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 FGLDrawArc(TRect rt, TArc arc, ref DrawPrm prm, ref DspBuf dsp);

		public static void FGLDrawArc(Rect rect, double startAngle, double endAngle, DrawPrm prm, DspBuf dsp)
		{
			try
			{
				TArc arc = new TArc
				{
					_ang1 = startAngle.SafeRoundToInt16(),
					_ang2 = endAngle.SafeRoundToInt16()
				};
				if (DrawArc.FGLDrawArc(TRect.ConvertFrom(rect), arc, ref prm, ref dsp) != 1)
				{
					throw new InvalidOperationException("绘制弧失败。");
				}
			}
			catch (Exception ex)
			{
				// Only a missing library is translated. The bare rethrow keeps every other
				// exception, including the failure thrown above, with its stack.
				if (ex is DllNotFoundException)
				{
					throw new FsDllNotFoundException
					{
						DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll"
					};
				}
				throw;
			}
		}
	}
}
