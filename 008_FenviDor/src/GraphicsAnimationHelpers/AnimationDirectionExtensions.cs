/*
 * Packs a graphic's scroll animation settings into a ScrollInf value. When animation is off it
 * returns a default ScrollInf. Otherwise it writes the direction code into _flag and copies Step
 * and Speed as unsigned 32-bit integers. The object argument is cast to IReadonlyGraphicsAnimation
 * at each access, so any other type throws InvalidCastException.
 */
namespace GraphicsAnimationHelpers
{
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components;
    using System;
    using System.Runtime.CompilerServices;

    internal static class AnimationDirectionExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ScrollInf GetScrollInfo( this object a )
        {
            ScrollInf data = default(ScrollInf);

            if (!((IReadonlyGraphicsAnimation)a).IsUsedAnimation)
            {
                // 如果不启用滚动，那么动画后面的参数都是无效的，也不需要考虑动画进度direction 
                return data;
            }

            data = new ScrollInf();

            switch(((IReadonlyGraphicsAnimation)a).AnimationDirectionType)
            {
                // Direction codes 0 to 3 (as AnimationInfoConverter writes them) are ORed into a flag that starts at zero, so LeftToRight leaves
                // it at 0.
                case GraphicsAnimationDirectionType.LeftToRight:
                    data._flag |= 0u;
                    break;
                case GraphicsAnimationDirectionType.RightToLeft:
                    data._flag |= 1u;
                    break;
                case GraphicsAnimationDirectionType.TopToBottom:
                    data._flag |= 2u;
                    break;
                case GraphicsAnimationDirectionType.BottomToTop:
                    data._flag |= 3u;
                    break;
                default:
                    // An unknown direction throws rather than leaving _flag at 0, which would be
                    // read the same as LeftToRight.
                    throw new InvalidOperationException("AnimationDirectionType类型异常:" + ((IReadonlyGraphicsAnimation)a).AnimationDirectionType.ToString());
            }

            // Convert.ToUInt32 throws OverflowException for a negative Step or Speed, or one above
            // uint.MaxValue, so such values fail here instead of wrapping.
            data._step = Convert.ToUInt32(((IReadonlyGraphicsAnimation)a).Step);
            data._speed = Convert.ToUInt32(((IReadonlyGraphicsAnimation)a).Speed);
            return data;
        }
    }
}
