/*
 * Converts the slider switch operating mode between SliderSwitchType and SliderSwitchTypeDto in
 * both directions, with ToDto and FromDto written as mirror images so that each of the three named
 * modes survives a round trip unchanged.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     滑动开关类型到指定值的扩展
    /// </summary>
    public static class SliderSwitchTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static SliderSwitchTypeDto ToDto(this SliderSwitchType sliderSwitchType)
        {
            // Click, Auto and Slide map by name; the switch accepts no other mode.
            switch (sliderSwitchType)
            {
                case SliderSwitchType.Click:
                    return SliderSwitchTypeDto.Click;
                case SliderSwitchType.Auto:
                    return SliderSwitchTypeDto.Auto;
                case SliderSwitchType.Slide:
                    return SliderSwitchTypeDto.Slide;
                default:
                    // An unnamed value, for instance (SliderSwitchType)5, produces a message
                    // ending in ".5", because enum formatting prints the number when no member
                    // matches.
                    throw new InvalidCastException("unknown type:" + sliderSwitchType.GetType() + "." + sliderSwitchType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static SliderSwitchType FromDto(this SliderSwitchTypeDto sliderSwitchTypeDto)
        {
            // Each Dto mode returns the domain mode of the same name; adding a mode means adding a
            // case here and in ToDto.
            switch (sliderSwitchTypeDto)
            {
                case SliderSwitchTypeDto.Click:
                    return SliderSwitchType.Click;
                case SliderSwitchTypeDto.Auto:
                    return SliderSwitchType.Auto;
                case SliderSwitchTypeDto.Slide:
                    return SliderSwitchType.Slide;
                default:
                    throw new InvalidCastException("unknown type:" + sliderSwitchTypeDto.GetType() + "." +
                                                   sliderSwitchTypeDto);
            }
        }
    }
}
