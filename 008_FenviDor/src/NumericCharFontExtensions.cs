/*
 * Maps numeric character font settings to a CharPartStyle and a font item. ToCharPartStyle packs
 * horizontal and vertical alignment into one flag word and copies both margins, rejecting
 * undefined alignment values. GetFontValue binds the model's NumericCharFont through
 * TextFontFactory with the caller's second argument.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Models.Font;
using System;
using System.Runtime.CompilerServices;

static class NumericCharFontExtensions
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static CharPartStyle ToCharPartStyle(this object a)
    {
        var data = (NewFontPostionData)a;
        var r = new CharPartStyle();
        var numericCharHorizontalAlignmentType = data.HorizontalAlignmentType;
        // Horizontal alignment uses bits 8 and 9: Left adds nothing, Center sets 256 (0x100) and
        // Right sets 512 (0x200).
        switch (numericCharHorizontalAlignmentType)
        {
            case NumericCharHorizontalAlignmentType.Left:
                r.AlignmentFlags |= 0u;
                break;
            case NumericCharHorizontalAlignmentType.Center:
                r.AlignmentFlags |= 256u;
                break;
            case NumericCharHorizontalAlignmentType.Right:
                r.AlignmentFlags |= 512u;
                break;
            default:
                throw new InvalidOperationException("NumericCharHorizontalAlignmentType数据异常:" + numericCharHorizontalAlignmentType);
        }
        var numericCharVerticalAlignmentType = data.VerticalAlignmentType;
        // Vertical alignment uses bits 12 and 13 and is ORed onto the horizontal bits. For
        // example, Center horizontal with Bottom vertical gives 256 | 8192 = 8448.
        switch (numericCharVerticalAlignmentType)
        {
            case NumericCharVerticalAlignmentType.Top:
                r.AlignmentFlags |= 0u;
                break;
            case NumericCharVerticalAlignmentType.Center:
                r.AlignmentFlags |= 4096u;
                break;
            case NumericCharVerticalAlignmentType.Bottom:
                r.AlignmentFlags |= 8192u;
                break;
            default:
                throw new InvalidOperationException("NumericCharVerticalAlignmentType数据异常:" + numericCharVerticalAlignmentType);
        }
        // Convert.ToUInt16 throws OverflowException if a margin falls outside 0 to 65535.
        r.HorizontalMargin = Convert.ToUInt16(data.HorizontalMargin);
        r.VerticalMargin = Convert.ToUInt16(data.VerticalMargin);
        return r;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FontItem GetFontValue(this object a, object b)
    {
        return (FontItem)TextFontFactory.BindValue(((NumericCharFontPropertyModel)a).NumericCharFont, b);
    }
}
