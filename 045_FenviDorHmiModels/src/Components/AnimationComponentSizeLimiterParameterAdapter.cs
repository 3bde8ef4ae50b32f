/*
 * Adapts a read-only graphics animation to the size-limiter parameter interface. Whether an
 * animation is used and its direction are read from the wrapped animation on every access, so
 * later changes to it show through. Truncation is reported as off in every case.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;

namespace FenviDor.Hmi.Models.Components
{
    public class AnimationComponentSizeLimiterParameterAdapter : IComponentSizeLimiterParameter
    {
        private readonly IReadonlyGraphicsAnimation _animation;

        public bool ToTruncate { get { return false; } }

        public bool UsingAnimation { get { return _animation.IsUsedAnimation; } }

        public GraphicsAnimationDirectionType AnimationDirectionType { get { return _animation.AnimationDirectionType; } }

        public AnimationComponentSizeLimiterParameterAdapter([NotNull]IReadonlyGraphicsAnimation animation)
        {
            if (animation == null)
                throw new ArgumentNullException("animation");

            _animation = animation;
        }
    }
}
