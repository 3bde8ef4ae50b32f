using System;
using System.Windows;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Font
{
    using TextAlignment = System.Windows.TextAlignment;

    /// <summary>
    /// Maps font alignments to and from WPF's TextAlignment and the stored form; Left, Center and Right in
    /// both directions.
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

        public static FontAlignmentDto ToDto(this FontAlignment fontAlignment)
        {
            switch (fontAlignment)
            {
                case FontAlignment.Left:
                    return FontAlignmentDto.Left;
                case FontAlignment.Center:
                    return FontAlignmentDto.Center;
                case FontAlignment.Right:
                    return FontAlignmentDto.Right;
                default:
                    throw new InvalidCastException("unknown type:" + fontAlignment.GetType() + "." + fontAlignment);
            }
        }

        public static FontAlignment FromDto(this FontAlignmentDto fontAlignmentDto)
        {
            switch (fontAlignmentDto)
            {
                case FontAlignmentDto.Left:
                    return FontAlignment.Left;
                case FontAlignmentDto.Center:
                    return FontAlignment.Center;
                case FontAlignmentDto.Right:
                    return FontAlignment.Right;
                default:
                    throw new InvalidCastException("unknown type:" + fontAlignmentDto.GetType() + "." + fontAlignmentDto);
            }
        }
    }
}
