/*
 * Loads images and reshapes their pixels for the designer. GetBitmapSource decodes the first frame
 * of a stream and scales it to the requested size. It then converts the frame to the pixel format
 * GetPixelFormat picks for the image type and, if asked, swaps the first and third byte of every
 * pixel through InverseRgb24. GetPixels and GetAlphaPixels copy tightly packed pixel bytes out of
 * a BitmapSource. Bitmap2Byte encodes a System.Drawing bitmap into a byte array.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Presentation;
    using FenviDor.Hmi.Models.Components;

    /// <summary>
    /// 图像助手类。
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// 获取源图片。
        /// </summary>
        /// <param name="bitmapStream">图片文件。</param>
        /// <param name="width">图片宽度。</param>
        /// <param name="height">图片高度。</param>
        /// <param name="imageType">图片类型。</param>
        /// <param name="useAlpha">是否启用Alpha通道。</param>
        /// <param name="transparentColor">指定透明色。</param>
        /// <param name="inverseColor">是否反转rgb颜色。</param>
        /// <returns>源图片。</returns>
        [NotNull]
        public static BitmapSource GetBitmapSource(
            [NotNull]Stream bitmapStream,
            double width,
            double height,
            ImageType imageType,
            bool useAlpha,
            System.Windows.Media.Color? transparentColor,
            bool inverseColor = false)
        {
            // 检查参数。
            if (bitmapStream == null)
            {
                throw new ArgumentNullException("bitmapStream");
            }

            // Zero is accepted; only sizes that DoubleUtil.LessThan judges negative are rejected.
            if (DoubleUtil.LessThan(width, 0d))
            {
                throw new ArgumentException("The width can not less than zero.");
            }

            if (DoubleUtil.LessThan(height, 0d))
            {
                throw new ArgumentException("The height can not less than zero.");
            }

            // RGB565 and None are refused before any decoding. Other types that GetPixelFormat
            // does not handle are refused there, after the stream has already been decoded.
            if (imageType == ImageType.RGB565 || imageType == ImageType.None)
            {
                throw new NotSupportedException("Not supported imageType:" + imageType.ToString());
            }

            // 获得BitmapDecoder对象
            var bitmapDecoder = BitmapDecoder.Create(
                bitmapStream,
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.None);
            // Only the first frame is used, so any further frames in the stream are ignored.
            if (bitmapDecoder.Frames.Count < 1)
            {
                throw new InvalidOperationException("Load image failed.");
            }

            var bitmapFrame = bitmapDecoder.Frames[0];
    
            // The scale factors map the frame's pixel size onto the requested size. Example: a 200
            // by 100 frame asked for 50 by 50 is scaled by 0.25 and 0.5.
            var transformedBitmap = new TransformedBitmap(
                bitmapFrame,
                new ScaleTransform(width / bitmapFrame.PixelWidth, height / bitmapFrame.PixelHeight));
            RenderOptions.SetBitmapScalingMode(transformedBitmap, BitmapScalingMode.HighQuality);

            // ReSharper disable once InconsistentNaming
            var pixelFormat = GetPixelFormat(imageType, useAlpha);
            BitmapSource bitmapSource = transformedBitmap;
            // A format conversion is added only when the scaled bitmap's format differs from the
            // target, so sources that already match pass through unchanged.
            if (pixelFormat != transformedBitmap.Format)
            {
                bitmapSource = new FormatConvertedBitmap(transformedBitmap, pixelFormat, null, 0.0);
            }

            if (!inverseColor)
            {
                return bitmapSource;
            }

            return InverseRgb24(bitmapSource);
        }

        private static System.Windows.Media.PixelFormat GetPixelFormat(ImageType imageType, bool useAlpha)
        {
            System.Windows.Media.PixelFormat pixelFormat;
            switch (imageType)
            {
                // RGB16 and Gif always become Rgb24 and so lose any alpha; YUV422 keeps alpha as
                // Bgra32 only when useAlpha is true.
                case ImageType.RGB16:
                case ImageType.Gif:
                    pixelFormat = PixelFormats.Rgb24;
                    break;
                case ImageType.YUV422:
                    pixelFormat = useAlpha ? PixelFormats.Bgra32 : PixelFormats.Rgb24;
                    break;
                default:
                    throw new NotSupportedException("Not supported imageType:" + imageType.ToString());
            }

            return pixelFormat;
        }

        private static BitmapSource InverseRgb24(BitmapSource source)
        {
            // Only the two formats that GetPixelFormat can produce are handled.
            if (source.Format != PixelFormats.Rgb24 && source.Format != PixelFormats.Bgra32)
            {
                throw new NotSupportedException("Not supported PixelFormat:" + source.Format.ToString());
            }

            // The stride has no row padding, so the buffer is a flat run of whole pixels and the
            // loops below can step through it without tracking rows. Example: Rgb24 at a width of
            // 5 gives 15 bytes per row.
            var stride = source.PixelWidth * ((source.Format.BitsPerPixel + 7) / 8);
            var pixels = new byte[stride * source.PixelHeight];

            source.CopyPixels(pixels, stride, 0);

            var temp = new WriteableBitmap(
                source.PixelWidth,
                source.PixelHeight,
                source.DpiX,
                source.DpiY,
                source.Format,
                null);

            if (source.Format == PixelFormats.Rgb24)
            {
                // Bytes 0 and 2 of each pixel are swapped, turning R,G,B into B,G,R; for Bgra32
                // the alpha in byte 3 is left untouched.
                for (var i = 0; i < pixels.Length; i += 3)
                {
                    var pix = pixels[i];
                    var pix2 = pixels[i + 2];
                    pixels[i] = pix2;
                    pixels[i + 2] = pix;
                }
            }
            else if (source.Format == PixelFormats.Bgra32)
            {
                for (var i = 0; i < pixels.Length; i += 4)
                {
                    var pix = pixels[i];
                    var pix2 = pixels[i + 2];
                    pixels[i] = pix2;
                    pixels[i + 2] = pix;
                }
            }

            // The swapped bytes go into a new bitmap with the source's size, DPI and format; the
            // source itself is not changed.
            temp.WritePixels(new Int32Rect(0, 0, source.PixelWidth, source.PixelHeight), pixels, stride, 0);
            return temp;
        }

        public static byte[] GetPixels(this BitmapSource source)
        {
            // Bytes per pixel is BitsPerPixel rounded up to whole bytes, for example 3 for a
            // 24-bit format, so the copy is tightly packed.
            var stride = source.PixelWidth * ((source.Format.BitsPerPixel + 7) / 8);
            var pixels = new byte[stride * source.PixelHeight];

            source.CopyPixels(pixels, stride, 0);
            return pixels;
        }

        public static byte[] GetAlphaPixels(BitmapSource source)
        {
           return OnlyAlpha(GetPixels(source));
        }

        /// <summary>
        /// 获取只有alpha通道数据
        /// </summary>
        /// <param name="data">bgra32图片数据</param>
        /// <returns>alpha通道数据。</returns>
        private static byte[] OnlyAlpha(byte[] data)
        {
            // The input is read as four bytes per pixel with alpha last, and one byte per pixel is
            // returned. Example: 8 bytes give 2 alpha bytes, taken from indices 3 and 7. Trailing
            // bytes beyond a multiple of four are dropped.
            var alphaBytes = new byte[data.Length/4];
            var length = alphaBytes.Length;
            for (var i = 0; i < length; i++)
            {
                alphaBytes[i] = data[i*4 + 3];
            }
            return alphaBytes;
        }

        private static BitmapSource InverseRgb565(BitmapSource source)
        {
            var stride = source.PixelWidth * ((source.Format.BitsPerPixel + 7) / 8);
            var pixels = new byte[stride * source.PixelHeight];

            source.CopyPixels(pixels, stride, 0);

            var temp = new WriteableBitmap(
                source.PixelWidth,
                source.PixelHeight,
                source.DpiX,
                source.DpiY,
                source.Format,
                null);

            for (var i = 0; i < pixels.Length; i += 2)
            {
                var b0 = pixels[i];
                var b1 = pixels[i + 1];

                pixels[i] = (byte)(((b1 & 0x1f) << 3) | (b0 & 0x07));         
                pixels[i + 1] = (byte)((b1 & 0xE0) | ((b0 & 0xF8) >> 3));
            }

            temp.WritePixels(new Int32Rect(0, 0, source.PixelWidth, source.PixelHeight), pixels, stride, 0);
            return temp;
        }

        /// <summary>
        /// 把<paramref name="bitmap"/>转换为格式化的字节数组, 图片的格式由<paramref name="format"/>指定。
        /// </summary>
        /// <param name="bitmap">图片。</param>
        /// <param name="format">图片格式。</param>
        /// <returns>图片的字节数组。</returns>
        public static byte[] Bitmap2Byte(Bitmap bitmap, System.Drawing.Imaging.ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                // Saving leaves the stream position at the end, so the stream is rewound before
                // the encoded bytes are read into an array of exactly the stream's length.
                bitmap.Save(stream, format);

                var result = new byte[stream.Length];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(result, 0, Convert.ToInt32(stream.Length));
                return result;
            }
        }
    }
}
