/*
 * Packs a tag's text placement into a TxtPrm. Horizontal and vertical alignment each come from
 * their own position object on the tag text model and are ORed into _flag as separate bit groups.
 * Each position's margin is then converted to an unsigned 16-bit value. CreateDefaultTagText
 * returns TxtPrm.Default() as a separate starting point and is not used by BuildTagText.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace TagTexts
{
    static class TagTextBuilder
    {

        /// <summary>
        /// The model must implement ITagLanguageTextModel, and its position objects the matching
        /// position model interfaces, or the casts throw.
        /// </summary>
        public static TxtPrm BuildTagText(this Object model)
        {
            TxtPrm textParameter = new TxtPrm();
            TagHorizontalAlignmentType horizontalAlignment = GetTagHorizontalAlignment(GetTagHorizontalPosition(model));
            // Left adds nothing, Center sets 0x100 (256) and Right 0x200 (512); an unknown value
            // throws, rereading the alignment to build the message.
            switch (horizontalAlignment)
            {
                case TagHorizontalAlignmentType.Left:
                    textParameter._flag |= 0u;
                    break;
                case TagHorizontalAlignmentType.Center:
                    textParameter._flag |= 256u;
                    break;
                case TagHorizontalAlignmentType.Right:
                    textParameter._flag |= 512u;
                    break;
                default:
                    throw new InvalidOperationException((string)ConcatText("标签水平位置异常:", GetTagHorizontalAlignment(GetTagHorizontalPosition(model)).ToString()));
            }

            TagVerticalAlignmentType verticalAlignment = GetTagVerticalAlignment(GetTagVerticalPosition(model));
            // Vertical uses a higher bit group: Top adds nothing, Center sets 0x1000 (4096) and
            // Bottom 0x2000 (8192). For example, Center horizontally with Bottom vertically gives
            // 0x100 | 0x2000 = 8448.
            switch (verticalAlignment)
            {
                case TagVerticalAlignmentType.Top:
                    textParameter._flag |= 0u;
                    break;
                case TagVerticalAlignmentType.Center:
                    textParameter._flag |= 4096u;
                    break;
                case TagVerticalAlignmentType.Bottom:
                    textParameter._flag |= 8192u;
                    break;
                default:
                    throw new InvalidOperationException((string)ConcatText("标签垂直位置异常:", GetTagVerticalAlignment(GetTagVerticalPosition(model)).ToString()));
            }

            // Margins round to the nearest whole number with halves going to even (2.5 becomes 2,
            // 3.5 becomes 4), and values below 0 or above 65535 throw OverflowException.
            textParameter._horizMargin = ToUShort(GetHorizontalMargin(GetTagHorizontalPosition(model)));
            textParameter._vertMargin = ToUShort(GetVerticalMargin(GetTagVerticalPosition(model)));
            return textParameter;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public static TxtPrm CreateDefaultTagText() => ( TxtPrm )GetDefaultTagText();

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetTagHorizontalPosition( Object a ) => ( (ITagLanguageTextModel)a ).TagHorizontalPosition;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static TagHorizontalAlignmentType GetTagHorizontalAlignment( Object a ) => ( (ITagHorizontalPositionModel)a ).TagHorizontalAlignmentType;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object ConcatText( Object a, Object b ) => (string)a + (string)b;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetTagVerticalPosition( Object a ) => ( (ITagLanguageTextModel)a ).TagVerticalPosition;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static TagVerticalAlignmentType GetTagVerticalAlignment( Object a ) => ( (ITagVerticalPositionModel)a ).TagVerticalAlignmentType;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Double GetHorizontalMargin( Object a ) => ( (ITagHorizontalPositionModel)a ).Margin;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static UInt16 ToUShort( Double a ) => System.Convert.ToUInt16( a );

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Double GetVerticalMargin( Object a ) => ( (ITagVerticalPositionModel)a ).Margin;

        [MethodImpl( MethodImplOptions.NoInlining )]
        internal static Object GetDefaultTagText() => TxtPrm.Default();
    }
}
