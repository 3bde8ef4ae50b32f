/*
 * Translates the vertical placement of a static text label between
 * StaticTextLabelTopBottomPosition and its Dto enum. Top, Bottom and Center map by name in each
 * direction and round-trip unchanged; unmatched values throw InvalidCastException with the type
 * and value in the message.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     静态文本标签顶部底部位置到指定值的扩展
    /// </summary>
    public static class StaticTextLabelTopBottomPositionExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static StaticTextLabelTopBottomPositionDto ToDto(
            this StaticTextLabelTopBottomPosition staticTextLabelTopBottomPosition)
        {
            // Case order has no effect, since each value matches at most one case; this Center
            // belongs to the top-bottom enum and is a different type from the left-right Center.
            switch (staticTextLabelTopBottomPosition)
            {
                case StaticTextLabelTopBottomPosition.Top:
                    return StaticTextLabelTopBottomPositionDto.Top;
                case StaticTextLabelTopBottomPosition.Bottom:
                    return StaticTextLabelTopBottomPositionDto.Bottom;
                case StaticTextLabelTopBottomPosition.Center:
                    return StaticTextLabelTopBottomPositionDto.Center;
                default:
                    // With an integer such as 4 cast into the enum, the thrown message ends in
                    // ".4" because there is no member name to print.
                    throw new InvalidCastException("unknown type:" + staticTextLabelTopBottomPosition.GetType() + "." +
                                                   staticTextLabelTopBottomPosition);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static StaticTextLabelTopBottomPosition FromDto(
            this StaticTextLabelTopBottomPositionDto staticTextLabelTopBottomPositionDto)
        {
            // FromDto must list the same three members as ToDto; a member present in only one of
            // them makes the round trip throw.
            switch (staticTextLabelTopBottomPositionDto)
            {
                case StaticTextLabelTopBottomPositionDto.Top:
                    return StaticTextLabelTopBottomPosition.Top;
                case StaticTextLabelTopBottomPositionDto.Bottom:
                    return StaticTextLabelTopBottomPosition.Bottom;
                case StaticTextLabelTopBottomPositionDto.Center:
                    return StaticTextLabelTopBottomPosition.Center;
                default:
                    throw new InvalidCastException("unknown type:" + staticTextLabelTopBottomPositionDto.GetType() +
                                                   "." + staticTextLabelTopBottomPositionDto);
            }
        }
    }
}
