/*
 * Translates the horizontal placement of a static text label between
 * StaticTextLabelLeftRightPosition and its Dto enum. Left, Right and Center map by name in both
 * directions, so the two methods are inverses over those three values, and any other value throws
 * InvalidCastException instead of picking a default position.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     静态文本标签左右位置到指定值的扩展
    /// </summary>
    public static class StaticTextLabelLeftRightPositionExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static StaticTextLabelLeftRightPositionDto ToDto(
            this StaticTextLabelLeftRightPosition staticTextLabelLeftRightPosition)
        {
            // Center here is the horizontal center; it maps to the Dto's Center however either
            // enum numbers its members.
            switch (staticTextLabelLeftRightPosition)
            {
                case StaticTextLabelLeftRightPosition.Left:
                    return StaticTextLabelLeftRightPositionDto.Left;
                case StaticTextLabelLeftRightPosition.Right:
                    return StaticTextLabelLeftRightPositionDto.Right;
                case StaticTextLabelLeftRightPosition.Center:
                    return StaticTextLabelLeftRightPositionDto.Center;
                default:
                    throw new InvalidCastException("unknown type:" + staticTextLabelLeftRightPosition.GetType() + "." +
                                                   staticTextLabelLeftRightPosition);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static StaticTextLabelLeftRightPosition FromDto(
            this StaticTextLabelLeftRightPositionDto staticTextLabelLeftRightPositionDto)
        {
            // Reverse lookup with the same three cases; keeping this case list in step with ToDto
            // is what makes the round trip hold.
            switch (staticTextLabelLeftRightPositionDto)
            {
                case StaticTextLabelLeftRightPositionDto.Left:
                    return StaticTextLabelLeftRightPosition.Left;
                case StaticTextLabelLeftRightPositionDto.Right:
                    return StaticTextLabelLeftRightPosition.Right;
                case StaticTextLabelLeftRightPositionDto.Center:
                    return StaticTextLabelLeftRightPosition.Center;
                default:
                    // The message names the Dto type, not the domain type, which shows which side
                    // of the conversion held the bad value.
                    throw new InvalidCastException("unknown type:" + staticTextLabelLeftRightPositionDto.GetType() +
                                                   "." + staticTextLabelLeftRightPositionDto);
            }
        }
    }
}
