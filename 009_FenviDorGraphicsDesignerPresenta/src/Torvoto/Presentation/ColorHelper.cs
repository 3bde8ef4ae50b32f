using System;
using System.Windows.Media;

namespace Torvoto.Presentation
{
    /// <summary>
    /// Packs designer colours into the device's colour words: 16 bits RGB565, 24 bits 0xRRGGBB,
    /// 32 bits 0xAARRGGBB; with useBgr the red and blue channels change places.
    /// </summary>
    public static class ColorHelper
    {
        /// <summary>
        /// A colour given as text ("#FF0000", "#80FF0000", "Red"); null or empty is black.
        /// </summary>
        public static Color GetColor(this string color)
        {
            if (string.IsNullOrWhiteSpace(color))
            {
                return Colors.Black;
            }
            return (Color)ColorConverter.ConvertFromString(color.Trim());
        }

        public static uint ToColor(this string color, int colorBits, bool useBgr)
        {
            return GetColor(color).ToColor(colorBits, useBgr);
        }

        /// <summary>
        /// The colour of a solid brush; any other brush (or none) is black.
        /// </summary>
        public static uint ToColor(this Brush brush, int colorBits, bool useBgr = false)
        {
            var solid = brush as SolidColorBrush;
            return (solid != null ? solid.Color : Colors.Black).ToColor(colorBits, useBgr);
        }

        public static uint ToColor(this Color color, int colorBits, bool useBgr = false)
        {
            byte r = useBgr ? color.B : color.R;
            byte b = useBgr ? color.R : color.B;
            switch (colorBits)
            {
                case 16:
                    return (uint)(((r >> 3) << 11) | ((color.G >> 2) << 5) | (b >> 3));
                case 32:
                    return ((uint)color.A << 24) | ((uint)r << 16) | ((uint)color.G << 8) | b;
                default:
                    return ((uint)r << 16) | ((uint)color.G << 8) | b;
            }
        }
    }
}
