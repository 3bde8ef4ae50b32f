/*
 * Turns a picture item into native draw parameters. The image bytes are decoded and resized to the
 * item's rectangle times the scale factors, and a DspBuf inside a TPicPrm describes the resized
 * pixels at 32 bits. The DspBuf points straight at the bitmap's scan lines, so the bitmap data
 * must stay alive while the native pointers are used. Dispose releases it, then the base frees the
 * marshalled blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;


namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	internal class PicGraphParam : GraphParam
	{
		private bool _disposed;

		private readonly DisposableBitmapData _disposableBitmapData;

		private static readonly Int32 PicPrmSize = Marshal.SizeOf(typeof(TPicPrm));

		public PicGraphParam(PictureGraphItem item, double scaleX, double scaleY, TShadow? extendedShadow)
		{
		    // With no image data the constructor returns early, leaving GraphItm with zero
		    // pointers and no bitmap.
		    if (item.ImageData == null)
		        return;
			using (MemoryStream memoryStream = new MemoryStream(item.ImageData))
			{
				using (BitmapGenerator bitmapGenerator = new BitmapGenerator(memoryStream, item.UseAlpha, item.TransparentColor, true, false))
				{
					// A 100 × 40 rectangle at scales 1.5 and 2 yields a 150 × 80 bitmap.
					this._disposableBitmapData = bitmapGenerator.GetResizedImageData((item.Rect.Width * scaleX).SafeRoundToInt32(), (item.Rect.Height * scaleY).SafeRoundToInt32());
				}
			}
			DspBuf dspBuf = new DspBuf
			{
				_rt = new TRect(0, 0, this._disposableBitmapData.Bitmap.Width, this._disposableBitmapData.Bitmap.Height),
				_colorBits = 32,
				_buf = this._disposableBitmapData.BitmapData.Scan0
			};
			TPicPrm structure = new TPicPrm
			{
				_buf = dspBuf,
				_rt = item.Rect
			};
			// Unlike the other items, the extended shadow is applied here without checking
			// IsUseBrush.
			DrawPrm drawPrm = extendedShadow.HasValue ? GraphParam.GetExtendedShadowDrawPrm(item, extendedShadow.Value) : item.DrawPrm;
			base.GraphItm = new TGraphItm
			{
				_prm = this.GetDrawParamPtr(drawPrm),
				_gPrm = GraphParam.GetStructurePtr(structure, PicGraphParam.PicPrmSize)
			};
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (!this._disposed)
				{
					// The bitmap data is released only on explicit disposal, but the base call in
					// finally always runs.
					if (disposing && this._disposableBitmapData != null)
					{
						this._disposableBitmapData.Dispose();
					}
					this._disposed = true;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
