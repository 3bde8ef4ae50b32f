/*
 * Converts the transition effect setting between its enum and Dto forms, where FadeInAndOut is the
 * only value either method accepts.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     过渡效果类型到指定值的扩展
    /// </summary>
    public static class TransitionEffectsTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static TransitionEffectsTypeDto ToDto(this TransitionEffectsType transitionEffectsType)
        {
            // One equality test is the whole mapping; any other value, named or not, skips to the
            // throw, so a new effect added to the enum fails here until it is handled.
            if (transitionEffectsType == TransitionEffectsType.FadeInAndOut)
            {
                return TransitionEffectsTypeDto.FadeInAndOut;
            }
            throw new InvalidCastException("unknown type:" + transitionEffectsType.GetType() + "." +
                                           transitionEffectsType);
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static TransitionEffectsType FromDto(this TransitionEffectsTypeDto transitionEffectsTypeDto)
        {
            if (transitionEffectsTypeDto == TransitionEffectsTypeDto.FadeInAndOut)
            {
                return TransitionEffectsType.FadeInAndOut;
            }
            // Mirrors ToDto, so the round trip returns FadeInAndOut unchanged.
            throw new InvalidCastException("unknown type:" + transitionEffectsTypeDto.GetType() + "." +
                                           transitionEffectsTypeDto);
        }
    }
}
