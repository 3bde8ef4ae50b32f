/*
 * Converts font layout models into the records used for rendering. One method packs horizontal and
 * vertical alignment plus margins into a TxtPrm, and the other hands the font description to
 * FontMapper to build a TFont. The two methods are independent and share no state.
 */
using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Models.Font;
using FontRecords;

namespace TextLayoutExtensions
{
    internal static class TextPartExtensions
    {
        public static TxtPrm GetTxtPrm(this NewFontPostionData model)
        {
            TxtPrm txtPrm = new TxtPrm();
            // Horizontal and vertical choices set different bits and are ORed into the same flag.
            // Left and Top add nothing, so Right with vertical Center gives 512 | 4096 = 4608. Any
            // unlisted enum value throws instead of falling back to a default.
            switch (model.HorizontalAlignmentType)
            {
                case NumericCharHorizontalAlignmentType.Center:
                    txtPrm._flag |= 256u;
                    break;
                case NumericCharHorizontalAlignmentType.Left:
                    txtPrm._flag |= 0u;
                    break;
                case NumericCharHorizontalAlignmentType.Right:
                    txtPrm._flag |= 512u;
                    break;
                default:
                    throw new InvalidOperationException("NumericCharHorizontalAlignmentType数据异常:" + model.HorizontalAlignmentType);
            }

            switch (model.VerticalAlignmentType)
            {
                case NumericCharVerticalAlignmentType.Top:
                    txtPrm._flag |= 0u;
                    break;
                case NumericCharVerticalAlignmentType.Bottom:
                    txtPrm._flag |= 8192u;
                    break;
                case NumericCharVerticalAlignmentType.Center:
                    txtPrm._flag |= 4096u;
                    break;
                default:
                    throw new InvalidOperationException("NumericCharVerticalAlignmentType数据异常:" + model.VerticalAlignmentType);
            }

            // Convert.ToUInt16 throws OverflowException for a margin below 0 or above 65535.
            txtPrm._horizMargin = Convert.ToUInt16(model.HorizontalMargin);
            txtPrm._vertMargin = Convert.ToUInt16(model.VerticalMargin);
            return txtPrm;
        }


        /// <summary>
        /// The show argument is passed unchanged to FontMapper.BuildTFont.
        /// </summary>
        public static TFont GetFont(this NumericCharFontPropertyModel model, object show)
        {
            return FontMapper.BuildTFont(model.NumericCharFont, show);
        }
    }
}
