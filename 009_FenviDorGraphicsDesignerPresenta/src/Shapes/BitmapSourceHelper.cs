using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;

using Torvoto.Presentation;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// <see cref="BitmapSource"/>的辅助扩展方法类
    /// </summary>
    internal static class BitmapSourceHelper
    {
        /// <summary>
        /// 判断指定鼠标位置的颜色是否是透明的
        /// </summary>
        public static bool IsTransparent(this BitmapSource source, double x, double y)
        {
            // The alpha byte index used below assumes a 4-byte BGRA layout. Any other format is
            // rejected instead of being misread.
            if (source.Format != System.Windows.Media.PixelFormats.Bgra32)
            {
                throw new ArgumentException("暂时只支持PixelFormats.Bgra32格式的取色。");
            }

            // Picks the single pixel containing the given position. The coordinates are rounded down to
            // whole pixel indices.
            var rect = new Int32Rect((int)Math.Floor(x), (int)Math.Floor(y), 1, 1);
            // Full-row stride in bytes, rounded up to whole bytes. For example, a width of 100 at
            // 32 bits per pixel gives (3200 + 7) / 8 = 400.
            int stride = (source.PixelWidth * source.Format.BitsPerPixel + 7) / 8;
            var pixels = new byte[4];

            source.CopyPixels(rect, pixels, stride, 0);
            // In Bgra32 the bytes are B, G, R, A, so index 3 is alpha. Any alpha below 255 counts
            // as transparent, including partly transparent pixels.
            return pixels[3] != 255;
        }
    }
}
