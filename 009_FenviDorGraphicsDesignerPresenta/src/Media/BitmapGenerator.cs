namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Drawing2 = System.Drawing;

    /// <summary>
    /// 图片生成器: decodes an image once and gives it resized to the size a shape or a device picture needs,
    /// as 32-bit ARGB pixels. Without alpha every pixel is made opaque; the transparent colour (its RGB, exact)
    /// then becomes fully transparent. Smooth scaling is for the designer's view; without it the pixels are
    /// taken nearest-neighbour, so the colours of a device picture stay those of the source. Reversed colour
    /// swaps red and blue for panels that read the other byte order.
    /// </summary>
    public class BitmapGenerator : Torvoto.DisposableResource
    {
        private readonly Drawing2.Bitmap _source;
        private readonly bool _useAlpha;
        private readonly Drawing2.Color? _transparentColor;
        private readonly bool _smooth;
        private readonly bool _reverseColor;
        private bool _disposed;

        public BitmapGenerator(Stream stream, bool useAlpha, Drawing2.Color? transparentColor = null, bool smooth = true, bool reverseColor = false)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            _source = new Drawing2.Bitmap(stream);
            _useAlpha = useAlpha;
            _transparentColor = transparentColor;
            _smooth = smooth;
            _reverseColor = reverseColor;
        }

        /// <summary>The bits a pixel of the resized data takes.</summary>
        public int GetColorBits()
        {
            return BitmapHelper.COLORBITS;
        }

        /// <summary>The image at the given size (at least one pixel each way); the caller disposes it.</summary>
        public Drawing2.Image GetResizedImage(int width, int height)
        {
            var result = new Drawing2.Bitmap(Math.Max(1, width), Math.Max(1, height), Drawing2.Imaging.PixelFormat.Format32bppArgb);
            using (var graphics = Drawing2.Graphics.FromImage(result))
            {
                graphics.InterpolationMode = _smooth
                    ? Drawing2.Drawing2D.InterpolationMode.HighQualityBicubic
                    : Drawing2.Drawing2D.InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = _smooth
                    ? Drawing2.Drawing2D.PixelOffsetMode.HighQuality
                    : Drawing2.Drawing2D.PixelOffsetMode.Half;
                graphics.Clear(Drawing2.Color.Transparent);
                graphics.DrawImage(
                    _source,
                    new Drawing2.Rectangle(0, 0, result.Width, result.Height),
                    0, 0, _source.Width, _source.Height,
                    Drawing2.GraphicsUnit.Pixel);
            }

            if (!_useAlpha)
            {
                MakeOpaque(result);
            }

            if (_transparentColor.HasValue)
            {
                var key = _transparentColor.Value;
                result.MakeTransparent(Drawing2.Color.FromArgb(key.R, key.G, key.B));
            }

            if (_reverseColor)
            {
                BitmapHelper.ReverseColor(result);
            }

            return result;
        }

        /// <summary>The resized image with its pixels locked for reading; disposing it unlocks and frees them.</summary>
        public DisposableBitmapData GetResizedImageData(int width, int height)
        {
            var bitmap = (Drawing2.Bitmap)GetResizedImage(width, height);
            var data = bitmap.LockBits(
                new Drawing2.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                Drawing2.Imaging.ImageLockMode.ReadOnly,
                Drawing2.Imaging.PixelFormat.Format32bppArgb);
            return new DisposableBitmapData(bitmap, data);
        }

        private static void MakeOpaque(Drawing2.Bitmap bitmap)
        {
            var rect = new Drawing2.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var data = bitmap.LockBits(rect, Drawing2.Imaging.ImageLockMode.ReadWrite, Drawing2.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                var bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                for (var y = 0; y < data.Height; y++)
                {
                    for (var x = 0; x < data.Width; x++)
                    {
                        bytes[y * data.Stride + x * 4 + 3] = 0xFF;
                    }
                }
                Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _source.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
