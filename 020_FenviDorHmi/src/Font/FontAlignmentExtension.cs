using System;
using System.Windows;

namespace FenviDor.Hmi.Font
{
    /// <summary>
    /// Maps font alignments to and from WPF's TextAlignment; Left, Center and Right in both directions.
    /// </summary>
    public static class FontAlignmentExtension
    {
        public static TextAlignment ToTextAlignment(this FontAlignment fontAlignment)
        {
            switch (fontAlignment)
            {
                case FontAlignment.Left:
                    return TextAlignment.Left;
                case FontAlignment.Center:
                    return TextAlignment.Center;
                case FontAlignment.Right:
                    return TextAlignment.Right;
                default:
                    throw new InvalidCastException("unknown type:" + fontAlignment.GetType() + "." + fontAlignment);
            }
        }

        public static FontAlignment FromTextAlignment(this TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case TextAlignment.Left:
                    return FontAlignment.Left;
                case TextAlignment.Center:
                    return FontAlignment.Center;
                case TextAlignment.Right:
                    return FontAlignment.Right;
                default:
                    throw new InvalidCastException("unknown type:" + textAlignment.GetType() + "." + textAlignment);
            }
        }
    }
}
