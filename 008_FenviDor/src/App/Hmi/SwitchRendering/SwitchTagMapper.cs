/*
 * Turns a tag's text model into a LanguageFontItem by packing its horizontal and vertical
 * alignment into bits of Flags and copying both margins as 16-bit values. An alignment outside the
 * handled cases throws instead of producing an item. CreateTagData returns an item without reading
 * any model.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart;
using System;
using System.Runtime.CompilerServices;


namespace App.Hmi.SwitchRendering
{
    static class SwitchTagMapper
    {
        /// <summary>
        /// Horizontal bits are 256 and 512, and vertical bits are 4096 and 8192, so the two
        /// alignments can be OR-ed into one Flags value without clashing.
        /// </summary>
        private const uint TagRightFlag = 512u;
        private const uint TagCenterFlag = 256u;
        private const uint TagBottomFlag = 8192u;
        private const uint TagMiddleFlag = 4096u;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LanguageFontItem BuildSwitchTagData(this ITagLanguageTextModel model)
        {
            LanguageFontItem tagData = new LanguageFontItem();
            // Each case only ORs bits into Flags and never clears any. With Right and Bottom, for
            // example, Flags ends up as 512 | 8192 = 8704.
            switch (model.TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                // Left is the default position, so it adds no bit.
                case TagHorizontalAlignmentType.Left:
                    break;
                case TagHorizontalAlignmentType.Right:
                    tagData.Flags |= TagRightFlag;
                    break;
                case TagHorizontalAlignmentType.Center:
                    tagData.Flags |= TagCenterFlag;
                    break;
                default:
                    // Any other enum value, such as an undefined cast integer, stops the build
                    // with the value's name in the message.
                    throw new InvalidOperationException("标签水平位置异常:" + model.TagHorizontalPosition.TagHorizontalAlignmentType.ToString());
            }
            
            // Top adds no bit, the same way Left does. Bottom sets 8192 and Center sets 4096,
            // which leaves the horizontal bits free.
            if (model.TagVerticalPosition.TagVerticalAlignmentType
                == TagVerticalAlignmentType.Top)
            {
            }
            else if (model.TagVerticalPosition.TagVerticalAlignmentType
                == TagVerticalAlignmentType.Bottom)
            {
                tagData.Flags |= TagBottomFlag;
            }
            else if (model.TagVerticalPosition.TagVerticalAlignmentType
                == TagVerticalAlignmentType.Center)
            {
                tagData.Flags |= TagMiddleFlag;
            }
            else
            {
                throw new InvalidOperationException("标签垂直位置异常:" + model.TagVerticalPosition.TagVerticalAlignmentType.ToString());
            }

            // Convert.ToUInt16 throws OverflowException when the margin is negative or above
            // 65535.
            tagData.TagHorizontalMargin = Convert.ToUInt16(model.TagHorizontalPosition.Margin);

            tagData.TagVerticalMargin = Convert.ToUInt16(model.TagVerticalPosition.Margin);

            return tagData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LanguageFontItem CreateTagData()
        {
            // Unlike BuildSwitchTagData, this builds the item from LanguageFontItem.Create and
            // takes no model.
            return LanguageFontItem.Create();
        }
    }
}
