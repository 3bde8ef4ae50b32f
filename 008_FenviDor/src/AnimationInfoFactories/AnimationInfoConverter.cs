/*
 * Turns an animation setting into a compact record, or returns null when the animation is not in
 * use. The direction goes into Width as a two-bit code, and the step and speed values go into
 * Height and Depth.
 */
using System;

namespace AnimationInfoFactories
{
    internal static class AnimationInfoConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Net.Serialization.Compact.CompactRecord BuildAnimationInfo
        (
            this object a
        )
        {
            // The argument is cast directly, so an object that is not an
            // IReadonlyGraphicsAnimation throws instead of being skipped.
            var animation = (FenviDor.Hmi.Components.IReadonlyGraphicsAnimation)a;

            if (!animation.IsUsedAnimation)
            {
                return null;
            }

            var ret = new Net.Serialization.Compact.CompactRecord();

            // Codes are ORed into Width: LTR 0, RTL 1, TTD 2, DTT 3. LTR leaves Width as the new
            // record holds it.
            switch (animation.AnimationDirectionType)
            {
                case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.LTR:
                    ret.Width |= 0u;
                    break;

                case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.RTL:
                    ret.Width |= 1u;
                    break;

                case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.TTD:
                    ret.Width |= 2u;
                    break;

                case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.DTT:
                    ret.Width |= 3u;
                    break;

                default:
                    throw new System.InvalidOperationException("AnimationDirectionType类型异常:" + animation.AnimationDirectionType);
            }

            // Convert.ToUInt32 throws for negative or too-large Step or Speed values.
            ret.Height = System.Convert.ToUInt32(animation.Step);
            ret.Depth = System.Convert.ToUInt32(animation.Speed);
            return ret;
        }

    } // AnimationInfoConverter

} // AnimationInfoFactories
