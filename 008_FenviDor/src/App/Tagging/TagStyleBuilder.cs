/*
 * Builds a TagStyle from a tag text model by combining its horizontal and vertical alignment into
 * one flag field and copying the two margins into 16-bit fields. Unknown alignment values throw
 * instead of falling back to a default.
 */
using System;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace App.Tagging
{
    internal static class TagStyleBuilder
    {
        public static TagStyle BuildTagStyle(this object textModel)
        {
            // Casting to the interface throws InvalidCastException for any other object.
            var model = (ITagLanguageTextModel)textModel;
            var style = new TagStyle();

            var horizontal = (ITagHorizontalPositionModel)model.TagHorizontalPosition;
            TagHorizontalAlignmentType horizontalAlignment = horizontal.TagHorizontalAlignmentType;
            // The flags are ORed into the field, and the new style's starting value is kept, so
            // case 0 leaves it unchanged.
            switch (horizontalAlignment)
            {
                case (TagHorizontalAlignmentType)0:
                    style.q8gIgi2XCu |= 0u;
                    break;
                case (TagHorizontalAlignmentType)1:
                    style.q8gIgi2XCu |= 256u;
                    break;
                case (TagHorizontalAlignmentType)2:
                    style.q8gIgi2XCu |= 512u;
                    break;
                default:
                    throw new InvalidOperationException("标签水平位置异常:" + horizontalAlignment.ToString());
            }

            var vertical = (ITagVerticalPositionModel)model.TagVerticalPosition;
            TagVerticalAlignmentType verticalAlignment = vertical.TagVerticalAlignmentType;
            switch (verticalAlignment)
            {
                case (TagVerticalAlignmentType)0:
                    style.q8gIgi2XCu |= 0u;
                    break;
                case (TagVerticalAlignmentType)1:
                    // Horizontal and vertical use separate bits, so they combine without clashing;
                    // horizontal 1 with vertical 2 gives 256 | 8192 = 8448.
                    style.q8gIgi2XCu |= 4096u;
                    break;
                case (TagVerticalAlignmentType)2:
                    style.q8gIgi2XCu |= 8192u;
                    break;
                default:
                    throw new InvalidOperationException("标签垂直位置异常:" + verticalAlignment.ToString());
            }

            // Convert.ToUInt16 throws OverflowException for a margin outside 0 to 65535.
            style.uxSIfQNJ6a = Convert.ToUInt16(horizontal.Margin);
            style.dLmI2tYCNA = Convert.ToUInt16(vertical.Margin);
            return style;
        }

        /// <summary>
        /// Returns the factory call's result cast to TagStyle; the cast throws if that call returns
        /// any other type.
        /// </summary>
        public static TagStyle CreateTagStyle()
        {
            return (TagStyle)TagStyle.gAjIOlmISv();
        }
    }
}
