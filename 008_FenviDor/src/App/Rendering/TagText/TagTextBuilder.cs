/*
 * Converts a tag's alignment and margins into text drawing parameters. One horizontal and one
 * vertical alignment flag are ORed into the flag field of a new TxtPrm, and the two margins are
 * then copied as 16-bit values. CreateDefaultTxtPrm returns the library default when there is no
 * tag model.
 */
using System;

using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace App.Rendering.TagText
{
    /// <summary>
    /// 包含了标签集合标签位置参数类型，水平垂直位置模型共用的扩展方法
    /// </summary>
    internal static class TagTextBuilder
    {
        /// <summary>
        /// The argument must implement ITagLanguageTextModel, or the cast throws.
        /// </summary>
        public static TxtPrm BuildTextParams(this object tagLangModel)
        {
            var model = (ITagLanguageTextModel)tagLangModel;
            var txtPrm = new TxtPrm();
            switch (model.TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                case TagHorizontalAlignmentType.Left:
                    txtPrm._flag |= (uint)TxtDrawFlag.TXDF_HLEFT;
                    break;
                case TagHorizontalAlignmentType.Center:
                    txtPrm._flag |= (uint)TxtDrawFlag.TXDF_HCENTER;
                    break;
                case TagHorizontalAlignmentType.Right:
                    txtPrm._flag |= (uint)TxtDrawFlag.TXDF_HRIGHT;
                    break;
                default:
                    // An unknown alignment throws before any parameters are returned, so a caller
                    // never receives a partly built TxtPrm.
                    throw new InvalidOperationException("标签水平位置异常:" + model.TagHorizontalPosition.TagHorizontalAlignmentType);
            }

            // The vertical flag is ORed into the same field, so the result holds exactly one
            // horizontal and one vertical bit.
            switch (model.TagVerticalPosition.TagVerticalAlignmentType)
            {
                case TagVerticalAlignmentType.Bottom:
                    txtPrm._flag |= (uint)TxtDrawFlag.TXDF_VBOTTM;
                    break;
                case TagVerticalAlignmentType.Center:
                    txtPrm._flag |= (uint)TxtDrawFlag.TXDF_VCENTER;
                    break;
                case TagVerticalAlignmentType.Top:
                    txtPrm._flag |= (uint)TxtDrawFlag.TXDF_VTOP;
                    break;
                default:
                    throw new InvalidOperationException("标签垂直位置异常:" + model.TagVerticalPosition.TagVerticalAlignmentType);
            }

            // Convert.ToUInt16 throws OverflowException for a negative margin or one above 65535
            // instead of wrapping; a margin of 5 becomes 5.
            txtPrm._horizMargin = Convert.ToUInt16(model.TagHorizontalPosition.Margin);

            txtPrm._vertMargin = Convert.ToUInt16(model.TagVerticalPosition.Margin);

            return txtPrm;
        }

        public static TxtPrm CreateDefaultTxtPrm()
        {
            // This does not read any tag model, so the alignment and margins are whatever
            // TxtPrm.Default sets.
            return TxtPrm.Default();
        }
    }
}
