/*
 * Turns font position data into text parameters and a numeric char font property model into a
 * build font. ToTextParameters reads alignment and margins through small getters, packs the two
 * alignments into bits of _flag and narrows the margins to unsigned shorts. ToTextFont takes the
 * numeric char font from the model and passes it, with the second argument, to
 * FontRecords.ReadonlyFontMapper. Each getter casts its object argument, so an argument of the
 * wrong type throws InvalidCastException.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Models.Font;
using System;
using System.Runtime.CompilerServices;

namespace FontPositioning
{
    internal static class FontPositionExtensions
    {
        /// <summary>
        /// NewFontPostionData 转换为 TxtPrm
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TxtPrm ToTextParameters(this object a)
        {
            TxtPrm txtPrm = new TxtPrm();

            // 设置当前位置的文本对齐方式

            switch ((GetHorizontalAlignment(a)))
            {
                case NumericCharHorizontalAlignmentType.Left:
                    txtPrm._flag |= 0;
                    break;
                case NumericCharHorizontalAlignmentType.Center:
                    txtPrm._flag |= 1 << 8;
                    break;
                case NumericCharHorizontalAlignmentType.Right:
                    txtPrm._flag |= 1 << 9;
                    break;
                default:
                    throw new InvalidOperationException("NumericCharHorizontalAlignmentType数据异常:" + GetHorizontalAlignment(a));
            }

            // Vertical alignment goes in bits 12 and 13: Top adds no bit, Center ORs in 0x1000 and
            // Bottom ORs in 0x2000. For example, Center with Bottom adds 0x2100 to _flag.
            switch ((GetVerticalAlignment(a)))
            {
                case NumericCharVerticalAlignmentType.Top:
                    txtPrm._flag |= 0;
                    break;
                case NumericCharVerticalAlignmentType.Center:
                    txtPrm._flag |= 1 << 12;
                    break;
                case NumericCharVerticalAlignmentType.Bottom:
                    txtPrm._flag |= 1 << 13;
                    break;
                default:
                    throw new InvalidOperationException("NumericCharVerticalAlignmentType数据异常:" + GetVerticalAlignment(a));
            }

            // A margin below 0 or above 65535, such as -1, makes ToUShort throw OverflowException,
            // so no TxtPrm is returned.
            txtPrm._horizMargin = ToUShort(GetHorizontalMargin(a));
            txtPrm._vertMargin = ToUShort(GetVerticalMargin(a));

            return txtPrm;
        }
        /// <summary>
        /// NumericCharFontPropertyModel 转换为 TFont
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TFont ToTextFont(this object a, object b)
        {
            // The mapper's result is cast to TFont, so a result of any other type throws here.
            return (TFont)ConvertFont(GetNumericCharFont(a), b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericCharHorizontalAlignmentType GetHorizontalAlignment(object a)
        {
            return ((NewFontPostionData)(a)).HorizontalAlignmentType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumericCharVerticalAlignmentType GetVerticalAlignment(object a)
        {
            return ((NewFontPostionData)(a)).VerticalAlignmentType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetHorizontalMargin(object a)
        {
            return ((NewFontPostionData)(a)).HorizontalMargin;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToUShort(int a)
        {
            // Convert.ToUInt16 checks the range instead of truncating the value.
            return Convert.ToUInt16(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetVerticalMargin(object a)
        {
            return ((NewFontPostionData)(a)).VerticalMargin;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericCharFont(object a)
        {
            return ((NumericCharFontPropertyModel)(a)).NumericCharFont;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertFont(object a, object b)
        {
            return FontRecords.ReadonlyFontMapper.ToBuildFont(a, b);
        }
    }
}
