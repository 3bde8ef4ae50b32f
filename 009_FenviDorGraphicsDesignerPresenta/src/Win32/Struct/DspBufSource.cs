/*
 * Owns an unmanaged, zero-filled block of the given byte length and exposes it, with its rectangle
 * and colour depth, as a DspBuf for native drawing. Dispose frees the block once, after which the
 * DspBuf pointer is dead.
 */
using System;
using System.Runtime.InteropServices;
using Torvoto;
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
	public class DspBufSource : DisposableResource
	{
		private bool _disposed;

		public IntPtr Pointer
		{
			get;
			private set;
		}

		public DspBuf DspBuf
		{
			get;
			private set;
		}

		public DspBufSource(int length, TRect rect, int colorBits)
		{
			Pointer = Marshal.AllocHGlobal(length);
			Win32Methods.FillMemory(Pointer, (uint)length, 0);
			DspBuf = new DspBuf
			{
				_rt = rect,
				_colorBits = colorBits,
				_buf = Pointer
			};
		}

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}
			Marshal.FreeHGlobal(Pointer);
			_disposed = true;
			base.Dispose(disposing);
		}
	}
}
