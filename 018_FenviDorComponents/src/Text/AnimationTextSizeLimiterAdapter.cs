/*
 * Adapts an IGraphicsAnimation to ITextSizeLimiterParameter, exposing whether the animation is
 * used and its direction as properties of its own. The static registration watches the wrapped
 * animation and raises PropertyChanged for UsingAnimation and AnimationDirectionType when those
 * values change. Truncation is always off unless a subclass overrides it.
 */
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using System;
using System.ComponentModel;
using System.Linq.Expressions;


namespace FenviDor.Components.Text
{
    public class AnimationTextSizeLimiterAdapter : ReactiveObject, ITextSizeLimiterParameter, INotifyPropertyChanged
    {
        private IGraphicsAnimation _animation;

        /// <summary>
        /// Virtual so that subclasses can turn truncation on; this adapter always answers false.
        /// </summary>
        public virtual bool ToTruncate { get { return false; } }
        public bool UsingAnimation { get { return Animation.IsUsedAnimation; } }
        public GraphicsAnimationDirectionType AnimationDirectionType { get { return Animation.AnimationDirectionType; } }

        public IGraphicsAnimation Animation
        {
            get { return _animation; }
            private set
            {
                if (value == _animation) return;
                _animation = value;
                OnPropertyChanged(() => Animation);
            }
        }

        static AnimationTextSizeLimiterAdapter()
        {
            var define = Register<AnimationTextSizeLimiterAdapter>();
            // Applies to every instance: when Animation.IsUsedAnimation changes, listeners of this
            // adapter see UsingAnimation change. The line after does the same for the direction.
            define.Call(t => t.OnPropertyChanged("UsingAnimation")).OnChanged(t => t.Animation.IsUsedAnimation);
            define.Call(t => t.OnPropertyChanged("AnimationDirectionType")).OnChanged(t => t.Animation.AnimationDirectionType);
        }

        public AnimationTextSizeLimiterAdapter([NotNull]IGraphicsAnimation animation)
        {
            if (animation == null) { throw new ArgumentNullException("animation"); }

            // Assigned through the property so its change notification points the reactive
            // watchers at this animation.
            Animation = animation;
        }
    }
}
