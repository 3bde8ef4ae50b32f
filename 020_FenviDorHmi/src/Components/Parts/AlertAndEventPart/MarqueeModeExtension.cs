/*
 * Converts the scrolling direction of a marquee between MarqueeMode and MarqueeModeDto in both
 * directions. LeftToRight, RightToLeft, Downward and Upward each map to the same-named member, so
 * a round trip keeps the direction; any other value throws InvalidCastException.
 */
using System;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     跑马方式到指定值的扩展
    /// </summary>
    public static class MarqueeModeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static MarqueeModeDto ToDto(this MarqueeMode marqueeMode)
        {
            switch (marqueeMode)
            {
                case MarqueeMode.LeftToRight:
                    return MarqueeModeDto.LeftToRight;
                // Opposite directions stay separate cases and are never swapped: RightToLeft
                // remains RightToLeft on the Dto side.
                case MarqueeMode.RightToLeft:
                    return MarqueeModeDto.RightToLeft;
                case MarqueeMode.Downward:
                    return MarqueeModeDto.Downward;
                case MarqueeMode.Upward:
                    return MarqueeModeDto.Upward;
                default:
                    throw new InvalidCastException("unknown type:" + marqueeMode.GetType() + "." + marqueeMode);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static MarqueeMode FromDto(this MarqueeModeDto marqueeModeDto)
        {
            switch (marqueeModeDto)
            {
                case MarqueeModeDto.LeftToRight:
                    return MarqueeMode.LeftToRight;
                case MarqueeModeDto.RightToLeft:
                    return MarqueeMode.RightToLeft;
                case MarqueeModeDto.Downward:
                    return MarqueeMode.Downward;
                case MarqueeModeDto.Upward:
                    return MarqueeMode.Upward;
                default:
                    // For an unnamed value such as (MarqueeModeDto)8, the message reads "unknown
                    // type:" plus the Dto type name and ".8".
                    throw new InvalidCastException("unknown type:" + marqueeModeDto.GetType() + "." + marqueeModeDto);
            }
        }
    }
}
