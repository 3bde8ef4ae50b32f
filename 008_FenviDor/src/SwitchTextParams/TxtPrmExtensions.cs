/*
 * Builds a TxtPrm for a switch's language-text tag by OR-ing horizontal and vertical alignment
 * bits into its flag field and copying both margins. A second helper returns TxtPrm's own default.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using System;

namespace SwitchTextParams
{
    internal static class TxtPrmExtensions
    {
        public static TxtPrm BuildTagTextParams(this object model)
        {
            // The cast throws InvalidCastException for any object that is not a
            // SwitchChangeLanguageTextModel.
            var _model = (SwitchChangeLanguageTextModel)model;

            var textPrm = new TxtPrm();

            switch (_model.TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                case TagHorizontalAlignmentType.Left:
                    // Left and Top add no bits, so a flag with neither alignment bit set in an
                    // axis means left or top.
                    textPrm._flag |= 0u;
                    break;
                case TagHorizontalAlignmentType.Right:
                    textPrm._flag |= 512u;
                    break;
                case TagHorizontalAlignmentType.Center:
                    textPrm._flag |= 256u;
                    break;
                default:
                    // An enum value outside the three cases throws rather than silently falling
                    // back to left alignment.
                    throw new InvalidOperationException("标签水平对齐异常:" + _model.TagHorizontalPosition.TagHorizontalAlignmentType);
            }

            // Vertical flags use separate bits from horizontal ones, so both OR into one field.
            // For example, Right with Center gives 512 | 4096 = 4608.
            switch (_model.TagVerticalPosition.TagVerticalAlignmentType)
            {
                case TagVerticalAlignmentType.Top:
                    textPrm._flag |= 0u;
                    break;
                case TagVerticalAlignmentType.Bottom:
                    textPrm._flag |= 8192u;
                    break;
                case TagVerticalAlignmentType.Center:
                    textPrm._flag |= 4096u;
                    break;
                default:
                    throw new InvalidOperationException("标签垂直对齐异常:" + _model.TagVerticalPosition.TagVerticalAlignmentType);
            }

            // Convert.ToUInt16 throws OverflowException when a margin is negative or above 65535.
            textPrm._horizMargin = Convert.ToUInt16(_model.TagHorizontalPosition.Margin);

            textPrm._vertMargin = Convert.ToUInt16(_model.TagVerticalPosition.Margin);

            return textPrm;
        }

        public static TxtPrm CreateDefaultTxtPrm()
        {
            return TxtPrm.Default();
        }
    }
}
