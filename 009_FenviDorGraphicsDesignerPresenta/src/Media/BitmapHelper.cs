/*
 * Builds and converts 32-bit pixel buffers between WPF and System.Drawing. GetBitmapSource hands a
 * locked Bgra32 back buffer to a drawing callback and returns a frozen bitmap. CombindImage works
 * in steps: it decodes each encoded picture, scales it with GetResizedImage and locks it through
 * ResizeImage. The native FGLDrawPic routine then paints each picture into one locked ARGB canvas,
 * which is saved as PNG. DisposableBitmapData ties a bitmap to its locked bits, so one using block
 * unlocks and releases both. The Dump overloads copy raw locked bytes out, and ReverseColor swaps
 * channel bytes in place.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media.Imaging;

    using Drawing2 = System.Drawing;

    using System.Windows.Media;

    using Torvoto.Annotations;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    /// <summary>
    /// 表示图片助手类。
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    public static class BitmapHelper
    {
        /// <summary>
        /// 颜色位数。
        /// </summary>
        public const int COLORBITS = 32;

        /// <summary>
        /// 水平分辨率。
        /// </summary>
        public const double DpiX = 96d;

        /// <summary>
        /// 垂直分辨率。
        /// </summary>
        public const double DpiY = 96d;

        /// <summary>
        /// 图片的像素格式。
        /// </summary>
        public static readonly System.Windows.Media.PixelFormat PixelFormat = PixelFormats.Bgra32;

        /// <summary>
        /// 绘图用的像素格式。
        /// </summary>
        public static readonly Drawing2.Imaging.PixelFormat DrawingPixelFormat = Drawing2.Imaging.PixelFormat.Format32bppArgb;

        /// <summary>
        /// 获取指定大小的图片。
        /// </summary>
        /// <param name="width">宽度。</param>
        /// <param name="height">高度。</param>
        /// <param name="draw">绘制方法。</param>
        /// <returns>指定大小的图片。</returns>
        public static BitmapSource GetBitmapSource(double width, double height, Action<IntPtr> draw)
        {
            // Sizes below one pixel, including zero and negative values, are raised to one so the
            // WriteableBitmap always gets a valid area.
            if (width < 1d)
            {
                width = 1d;
            }

            if (height < 1d)
            {
                height = 1d;
            }

            var pixelWidth = width.SafeRoundToInt32();
            var pixelHeight = height.SafeRoundToInt32();
            // Oversized requests are refused instead of allocated: a width above 3840 or a height
            // above 2160 pixels makes the method return null, so callers must handle a null
            // result.
            if(pixelWidth > 3840 || pixelHeight >2160)
            {
                return null;
            }

            var bitmap = new WriteableBitmap(
                pixelWidth,
                pixelHeight,
                DpiX,
                DpiY,
                PixelFormat,
                null);

            // The back buffer must stay locked while draw writes through the pointer. draw
            // receives the start of a pixelWidth by pixelHeight Bgra32 buffer with
            // BackBufferStride bytes per row and has to stay inside it.
            bitmap.Lock();

            // 复制数据
            draw(bitmap.BackBuffer);

            // The whole area is marked dirty so WPF takes every pixel as changed. WriteableBitmap
            // only accepts dirty rectangles while it is locked, so this must come before Unlock.
            bitmap.AddDirtyRect(new Int32Rect(0, 0, pixelWidth, pixelHeight));

            bitmap.Unlock();

            // Freezing makes the bitmap read-only and shareable across threads; after this the
            // back buffer cannot be written again.
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// 组合图片。
        /// </summary>
        /// <param name="imageDatas">图片数据。</param>
        /// <param name="stream">数据。</param>
        public static void CombindImage(
            IEnumerable<Tuple<Rect, byte[]>> imageDatas,
            Stream stream)
        {
            if (imageDatas == null)
            {
                throw new ArgumentNullException("imageDatas");
            }

            // The sequence is copied into a list because it is walked twice, once for the union
            // bound and once for drawing.
            var datas = imageDatas.ToList();

            // Starting from Rect.Empty, each union grows the bound to cover every rectangle.
            // Example: (10,20,30,30) and (50,20,10,10) give a bound of (10,20,50,30).
            var bound = Rect.Empty;
            foreach (var data in datas)
            {
                bound.Union(data.Item1);
            }

            // An empty list leaves the bound at Rect.Empty, so the method throws before any bitmap
            // is created.
            if (bound == Rect.Empty)
            {
                throw new InvalidOperationException("图片大小为0。");
            }

            // The canvas starts at 0,0 and uses only the union's width and height, so each picture
            // is drawn at its own rectangle position relative to the union's top-left corner.
            var rect = new Drawing2.Rectangle(
                0,
                0,
                bound.Width.SafeRoundToInt32(),
                bound.Height.SafeRoundToInt32());
            using (var bitmap = new Drawing2.Bitmap(rect.Width, rect.Height, Drawing2.Imaging.PixelFormat.Format32bppArgb))
            {
                BitmapData resultBitmapData = null;
                try
                {
                    // The result buffer stays locked while the native routine draws into it
                    // through Scan0; it is unlocked before saving, or in the finally block if
                    // something throws first.
                    resultBitmapData =
                        bitmap.LockBits(
                            rect,
                            ImageLockMode.WriteOnly,
                            Drawing2.Imaging.PixelFormat.Format32bppArgb);

                    // The result descriptor covers the whole canvas at 32 bits per pixel and
                    // points straight at the locked bits. Everything FGLDrawPic writes therefore
                    // lands in the bitmap that is saved later.
                    var resultDsp = new DspBuf
                                        {
                                            _rt = new TRect(0, 0, bitmap.Width, bitmap.Height),
                                            _colorBits = COLORBITS,
                                            _buf = resultBitmapData.Scan0,
                                        };

                    foreach (var data in datas)
                    {
                        // Each picture is decoded and scaled to its own rectangle size. The using
                        // block unlocks and disposes the scaled bitmap once it is drawn, before
                        // the next picture is decoded.
                        using (var disposableBitmapData = ResizeImage(data.Item2, data.Item1.Width, data.Item1.Height))
                        {
                            var dsp = new DspBuf
                                          {
                                              _rt = new TRect(
                                                  0,
                                                  0,
                                                  disposableBitmapData.Bitmap.Width, 
                                                  disposableBitmapData.Bitmap.Height),
                                              _colorBits = COLORBITS,
                                              _buf = disposableBitmapData.BitmapData.Scan0,
                                          };

                            // The destination rectangle is shifted by the bound's top-left corner.
                            // Continuing the example, the second picture, placed at (50,20), is
                            // drawn at (40,0) on the canvas. Pictures are drawn in list order.
                            Win32.Functions.DrawPic.FGLDrawPic(
                                TRect.ConvertFrom(new Rect(data.Item1.X - bound.X, data.Item1.Y - bound.Y, data.Item1.Width, data.Item1.Height)),
                                dsp,
                                new DrawPrm(),
                                resultDsp);
                        }
                    }

                    // The bits are unlocked before saving; the finally block then has nothing
                    // left to unlock.
                    bitmap.UnlockBits(resultBitmapData);
                    resultBitmapData = null;
                    // The canvas is written to the caller's stream as PNG at the stream's current
                    // position; the stream is neither rewound nor closed here.
                    bitmap.Save(stream, Drawing2.Imaging.ImageFormat.Png);
                }
                finally
                {
                    if (resultBitmapData != null)
                    {
                        bitmap.UnlockBits(resultBitmapData);
                    }
                }
            }
        }

        /// <summary>
        /// 获取缩放后的数据。
        /// </summary>
        /// <param name="imageData">图片数据。</param>
        /// <param name="width">宽度。</param>
        /// <param name="height">高度。</param>
        /// <param name="transparentColor">透明色。</param>
        /// <returns>缩放后的图片。</returns>
        public static DisposableBitmapData ResizeImage(byte[] imageData, double width, double height, Color? transparentColor = null)
        {
            // Ownership of the scaled bitmap passes to the returned DisposableBitmapData, whose
            // disposal unlocks the bits and disposes the bitmap.
            var resizedBitmap = GetResizedImage(imageData, width, height, transparentColor);

            // Requesting Format32bppArgb makes Scan0 expose four bytes per pixel whatever format
            // the scaled bitmap has, which matches the 32-bit descriptors CombindImage builds. The
            // bits stay locked until the wrapper is disposed.
            var resizedBitmapData = resizedBitmap.LockBits(
                new Drawing2.Rectangle(0, 0, resizedBitmap.Width, resizedBitmap.Height),
                ImageLockMode.ReadOnly,
                Drawing2.Imaging.PixelFormat.Format32bppArgb);

            return new DisposableBitmapData(resizedBitmap, resizedBitmapData);
        }

        /// <summary>
        /// 获取缩放后的图片。
        /// </summary>
        /// <param name="imageData">图片数据。</param>
        /// <param name="width">宽度。</param>
        /// <param name="height">高度。</param>
        /// <param name="transparentColor">透明色。</param>
        /// <returns>缩放后的图片。</returns>
        public static Drawing2.Bitmap GetResizedImage(byte[] imageData, double width, double height, Color? transparentColor = null)
        {
            if (imageData == null)
            {
                throw new ArgumentNullException("imageData");
            }

            // Target sizes under one pixel become one, so even a zero-sized rectangle yields a
            // one-pixel bitmap.
            if (width < 1d)
            {
                width = 1d;
            }

            if (height < 1d)
            {
                height = 1d;
            }

            // The decoded source and its stream are disposed on return; only resizedBitmap
            // survives, and the caller owns it.
            using (var imageStream = new MemoryStream(imageData))
            using (var imageBitmap = new Drawing2.Bitmap(imageStream))
            {
                var pixelFormat = imageBitmap.PixelFormat;
                // Indexed formats are detected by the format's name and replaced with 24-bit RGB,
                // because GDI+ cannot create a Graphics on an indexed bitmap. Every other format
                // is kept as it is.
                if (pixelFormat.ToString().Contains("Indexed"))
                {
                    pixelFormat = Drawing2.Imaging.PixelFormat.Format24bppRgb;
                }

                var resizedBitmap = new Drawing2.Bitmap(width.SafeRoundToInt32(), height.SafeRoundToInt32(), pixelFormat);
                using (var graphics = Drawing2.Graphics.FromImage(resizedBitmap))
                {
                    graphics.SmoothingMode =
                        System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.InterpolationMode =
                        System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.PixelOffsetMode =
                        System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    // Clearing first gives a defined starting colour under any transparent parts
                    // of the source.
                    graphics.Clear(Drawing2.Color.Transparent);
                    // The whole source is stretched into the whole target, so the result takes the
                    // aspect ratio of width and height, not of the source.
                    graphics.DrawImage(
                        imageBitmap, 
                        new Drawing2.Rectangle(0, 0, resizedBitmap.Width, resizedBitmap.Height), 
                        new Drawing2.Rectangle(0, 0, imageBitmap.Width, imageBitmap.Height),
                        Drawing2.GraphicsUnit.Pixel);

                    // Only the red, green and blue of transparentColor are used; its alpha is
                    // ignored, and every pixel of exactly that colour becomes transparent.
                    if (transparentColor.HasValue)
                    {
                        resizedBitmap.MakeTransparent(
                            Drawing2.Color.FromArgb(
                                transparentColor.Value.R,
                                transparentColor.Value.G,
                                transparentColor.Value.B));
                    }

                    return resizedBitmap;
                }
            }
        }

        /// <summary>
        /// 把<see cref="BitmapData"/>保存为字节数组。
        /// </summary>
        /// <param name="bitmapData">图片数据。</param>
        /// <param name="stream">流。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public static void Dump(this BitmapData bitmapData, [NotNull] Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // The byte count uses Stride, so each row's padding is written as well and no header
            // is added. Example: a 3-pixel-wide 24-bit bitmap has a stride of 12, so two rows give
            // 24 bytes.
            var byteCount = bitmapData.Stride * bitmapData.Height;
            var bytes = new byte[byteCount];
            System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, bytes, 0, byteCount);

            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 输出图片。
        /// </summary>
        /// <param name="bitmapData">图片。</param>
        /// <param name="fileName">文件名。</param>
        public static void Dump(this BitmapData bitmapData, string fileName)
        {
            // This is the same raw copy as the stream overload, written to a file that is created
            // or overwritten.
            var byteCount = bitmapData.Stride * bitmapData.Height;
            var bytes = new byte[byteCount];
            System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, bytes, 0, byteCount);

            File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// 输出图片。
        /// </summary>
        /// <param name="writeableBitmap">图片。</param>
        /// <param name="fileName">文件名。</param>
        public static void Dump(this WriteableBitmap writeableBitmap, string fileName)
        {
            // The length is BackBufferStride times PixelHeight, so row padding is included; the
            // method itself takes no lock on the bitmap.
            var byteCount = writeableBitmap.BackBufferStride * writeableBitmap.PixelHeight;
            var bytes = new byte[byteCount];
            System.Runtime.InteropServices.Marshal.Copy(writeableBitmap.BackBuffer, bytes, 0, byteCount);

            File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// 把<see cref="WriteableBitmap"/>保存为字节数组。
        /// </summary>
        /// <param name="writeableBitmap">图片数据。</param>
        /// <param name="stream">流。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static void Dump(this WriteableBitmap writeableBitmap, [NotNull] Stream stream)
        {
            // Writes the same raw back-buffer bytes as the file overload, at the stream's current
            // position.
            var byteCount = writeableBitmap.BackBufferStride * writeableBitmap.PixelHeight;
            var bytes = new byte[byteCount];
            System.Runtime.InteropServices.Marshal.Copy(writeableBitmap.BackBuffer, bytes, 0, byteCount);

            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 把32位图片的颜色顺序转换为ARGB顺序。
        /// </summary>
        /// <param name="bitmap">图片数据。</param>
        public static unsafe void ReverseColor(Drawing2.Bitmap bitmap)
        {
            // Only 32-bit ARGB, 32-bit RGB, 24-bit RGB and 16-bit 565 bitmaps are accepted; any
            // other format throws before the bits are locked.
            if (bitmap.PixelFormat != Drawing2.Imaging.PixelFormat.Format32bppArgb
                && bitmap.PixelFormat != Drawing2.Imaging.PixelFormat.Format32bppRgb
                && bitmap.PixelFormat != Drawing2.Imaging.PixelFormat.Format24bppRgb
                && bitmap.PixelFormat != Drawing2.Imaging.PixelFormat.Format16bppRgb565)
            {
                throw new NotSupportedException("Not supported PixelFormat:" + bitmap.PixelFormat.ToString());
            }

            var drawing2Rectangle = new Drawing2.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var data = bitmap.LockBits(drawing2Rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);

            var height = bitmap.Height;
            var width = bitmap.Width;
            var stride = data.Stride;
            // pixelSize is the number of bytes per pixel: 4, 3 or 2 for the accepted formats.
            var pixelSize = Drawing2.Image.GetPixelFormatSize(bitmap.PixelFormat) / 8;

            if (bitmap.PixelFormat == Drawing2.Imaging.PixelFormat.Format16bppRgb565)
            {
                var scan0 = (byte*)data.Scan0.ToPointer();
                for (var y = 0; y < height; y++)
                {
                    // Rows are addressed through stride, and rowLength ends at the last pixel, so
                    // the padding at the end of each row is never touched.
                    var rowLength = width * pixelSize;
                    for (var index = 0; index < rowLength; index += pixelSize)
                    {
                        var offset = y * stride + index;
                        // The bits of each 16-bit pixel are rearranged across its two bytes. The
                        // first byte keeps its top three bits and takes the second byte's top five
                        // bits into its low five. The second byte takes the first byte's low five
                        // bits into its top five and keeps its own low three. Example: bytes
                        // 0x1F,0x00 become 0x00,0xF8.
                        var low = scan0[offset + 1];
                        var high = scan0[offset];
                        scan0[offset] = (byte)(high & 0xE0 | ((low & 0xF8) >> 3));
                        scan0[offset + 1] = (byte)(((high & 0x1f) << 3) | (low & 0x07));
                    }
                }
            }
            else
            {
                var scan0 = (byte*)data.Scan0.ToPointer();
                for (var y = 0; y < height; y++)
                {
                    var rowLength = width * pixelSize;
                    for (var index = 0; index < rowLength; index += pixelSize)
                    {
                        var offset = y * stride + index;
                        // For 24- and 32-bit pixels the first and third bytes are swapped and any
                        // fourth byte is left alone, so B,G,R,A becomes R,G,B,A.
                        var color = scan0[offset];
                        scan0[offset] = scan0[offset + 2];
                        scan0[offset + 2] = color;
                    }
                }
            }

            // Unlocking writes the changed bytes back into the bitmap.
            bitmap.UnlockBits(data);
        }
    }

    /// <summary>
    /// 表示可释放的图片数据。
    /// </summary>
    public class DisposableBitmapData : Torvoto.DisposableResource
    {
        /// <summary>
        /// 图片。
        /// </summary>
        private readonly Drawing2.Bitmap _bitmap;

        /// <summary>
        /// 图片数据。
        /// </summary>
        private readonly Drawing2.Imaging.BitmapData _bitmapData;

        /// <summary>
        /// 是否已释放。
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// 初始化<see cref="DisposableBitmapData"/>类的新实例。
        /// </summary>
        /// <param name="bitmap">图片。</param>
        /// <param name="bitmapData">图片数据。</param>
        public DisposableBitmapData(Drawing2.Bitmap bitmap, Drawing2.Imaging.BitmapData bitmapData)
        {
            // The bitmap is required but bitmapData may be null; in that case Dispose only
            // disposes the bitmap.
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            this._bitmap = bitmap;
            this._bitmapData = bitmapData;
        }

        /// <summary>
        /// 获取图片。
        /// </summary>
        public Drawing2.Bitmap Bitmap
        {
            get
            {
                return this._bitmap;
            }
        }

        /// <summary>
        /// 获取图片数据。
        /// </summary>
        public Drawing2.Imaging.BitmapData BitmapData
        {
            get
            {
                return this._bitmapData;
            }
        }

        /// <summary>
        /// 释放关联资源。
        /// </summary>
        /// <param name="disposing">是否释放托管资源。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only once. The bits are unlocked before the bitmap is disposed, because
            // unlocking needs a live bitmap. With disposing false nothing is released, but the
            // object is still marked as disposed. base.Dispose runs on every call.
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (this.Bitmap != null)
                    {
                        if (this.BitmapData != null)
                        {
                            this.Bitmap.UnlockBits(this.BitmapData);
                        }

                        this.Bitmap.Dispose();
                    }
                }

                this._disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
