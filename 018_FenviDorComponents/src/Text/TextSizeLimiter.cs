/*
 * Keeps the minimum and maximum size of an editable graphics position in step with the largest
 * width and height among a set of effective texts. RefreshSource builds two continuously updated
 * maxima over the text collection, and their callbacks feed RefreshWidth and RefreshHeight. The
 * static registration reapplies both sizes when a truncation or animation setting or an extra size
 * changes, and rebuilds the maxima when the text collection itself is replaced. Each size is the
 * text maximum plus the extra size, loosened when text is truncated or animated along that axis.
 * Dispose only stops further updates.
 */
using System;
using System.Linq.Expressions;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;

namespace FenviDor.Components.Text
{
    public class TextSizeLimiter : ReactiveObject, IDisposable
    {
        static TextSizeLimiter()
        {
            var registration = ReactiveObject.Register<TextSizeLimiter>();

            // The first call lists every setting that RefreshWidth and RefreshHeight read besides
            // the maxima, so any edit reapplies both axes from the current maxima.
            registration.Call(t => t.OnParameterChanged())
                        .OnChanged(t => t.Parameter.ToTruncate)
                        .OnChanged(t => t.Parameter.AnimationDirectionType)
                        .OnChanged(t => t.Parameter.UsingAnimation)
                        .OnChanged(t => t.ExtraSizeContainer.ExtraWidth)
                        .OnChanged(t => t.ExtraSizeContainer.ExtraHeight);

            registration.Call(t => t.OnEffectiveTextsChanged())
                        .OnChanged(t => t.EffectiveTextsContainer.EffectiveTexts);
        }

        private readonly IEditableGraphicsPosition _position;
        /// <summary>
        /// When false, the maximum width and height stay at double.MaxValue, so only the minimum
        /// follows the text.
        /// </summary>
        private readonly bool _limitMax;

        /// <summary>
        /// True only while the constructor runs; every callback returns early while it is set, and
        /// the constructor applies the sizes itself through InitTextSizeRange.
        /// </summary>
        private readonly bool _initing;

        /// <summary>
        /// Set by Dispose; the callbacks check it and stop touching the position, while the
        /// registrations and maxima themselves stay in place.
        /// </summary>
        private bool _disposed;

        /// <summary>
        ///     绘图显示宽度。
        /// </summary>
        [UsedImplicitly]
        private ContinuousValue<double> _maxTextWidth;

        /// <summary>
        ///     绘图显示高度。
        /// </summary>
        [UsedImplicitly]
        private ContinuousValue<double> _maxTextHeight;

        private IExtraSizeContainer _extraSizeContainer;

        private ITextSizeLimiterParameter _parameter;

        private IEffectiveTextsContainer _effectiveTextsContainer;
        
        [NotNull]
        public IExtraSizeContainer ExtraSizeContainer
        {
            get
            {
                return this._extraSizeContainer;
            }
            private set
            {
                if(value == this._extraSizeContainer)
                {
                    return;
                }

                this._extraSizeContainer = value;
                this.OnPropertyChanged(() => this.ExtraSizeContainer);
            }
        }

        public ITextSizeLimiterParameter Parameter
        {
            get
            {
                return this._parameter;
            }
            private set
            {
                if(value == this._parameter)
                {
                    return;
                }

                this._parameter = value;
                this.OnPropertyChanged(() => this.Parameter);
            }
        }

        [NotNull]
        public IEffectiveTextsContainer EffectiveTextsContainer
        {
            get
            {
                return this._effectiveTextsContainer;
            }
            private set
            {
                if(value == this._effectiveTextsContainer)
                {
                    return;
                }

                this._effectiveTextsContainer = value;
                this.OnPropertyChanged(() => this.EffectiveTextsContainer);
            }
        }

        public TextSizeLimiter([NotNull] IEffectiveTextsContainer texts,
                               [NotNull] IEditableGraphicsPosition position,
                               [NotNull] ITextSizeLimiterParameter parameter,
                               [NotNull] IExtraSizeContainer extraSizeContainer,
                               bool limitMax = true)
        {
            if(texts == null)
            {
                throw new ArgumentNullException("texts");
            }
            if(position == null)
            {
                throw new ArgumentNullException("position");
            }
            if(parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if(extraSizeContainer == null)
            {
                throw new ArgumentNullException("extraSizeContainer");
            }

            this._initing = true;

            this._position = position;
            this._limitMax = limitMax;

            this.Parameter = parameter;
            this.ExtraSizeContainer = extraSizeContainer;
            this.EffectiveTextsContainer = texts;

            this.InitTextSizeRange();

            this._initing = false;
        }

        private void OnMaxTextWidthChanged(double newWidth)
        {
            if(this._initing || this._disposed)
            {
                return;
            }

            this.RefreshWidth(newWidth);
        }

        private void OnMaxTextHeightChanged(double newHeight)
        {
            if(this._initing || this._disposed)
            {
                return;
            }

            this.RefreshHeight(newHeight);
        }

        private void OnParameterChanged()
        {
            if(this._initing || this._disposed)
            {
                return;
            }

            // Reads CurrentValue of the existing maxima rather than rebuilding them, since only
            // the parameters changed.
            this.RefreshWidth(this._maxTextWidth.CurrentValue);
            this.RefreshHeight(this._maxTextHeight.CurrentValue);
        }

        private void OnEffectiveTextsChanged()
        {
            if(this._initing || this._disposed)
            {
                return;
            }

            this.RefreshSource();
        }

        private void InitTextSizeRange()
        {
            // RefreshSource must run first, because both maxima fields are unset until it creates
            // them.
            this.RefreshSource();

            this.RefreshWidth(this._maxTextWidth.CurrentValue);
            this.RefreshHeight(this._maxTextHeight.CurrentValue);
        }

        private void RefreshSource()
        {
            // Each call replaces both maxima with new ones over the current EffectiveTexts
            // collection; their callbacks receive the changed maximum and pass it to RefreshWidth
            // or RefreshHeight.
            this._maxTextWidth = this.EffectiveTextsContainer.EffectiveTexts.ContinuousMax(t => t.WidthWithPosition, this.OnMaxTextWidthChanged);
            this._maxTextHeight = this.EffectiveTextsContainer.EffectiveTexts.ContinuousMax(t => t.HeightWithPosition, this.OnMaxTextHeightChanged);
        }

        private void RefreshWidth(double newWidth)
        {
            var usingHorizontalAnimation = this.UsingHorizontalAnimation();
            // Example with widest text 80 and ExtraWidth 10: with no horizontal animation and no
            // truncation MinWidth is 90, so the area is never narrower than the widest text; with
            // truncation or a horizontal animation MinWidth drops to 11.
            this._position.MinWidth = !usingHorizontalAnimation && !this.Parameter.ToTruncate ? newWidth + this.ExtraSizeContainer.ExtraWidth : 1 + this.ExtraSizeContainer.ExtraWidth;
            // Continuing the example, MaxWidth is 90 when limitMax is set and there is no
            // horizontal animation, which pins the width to exactly 90 when truncation is also
            // off; a horizontal animation or limitMax false lifts the cap to double.MaxValue.
            // Truncation alone does not lift the cap.
            this._position.MaxWidth = this._limitMax && !usingHorizontalAnimation ? newWidth + this.ExtraSizeContainer.ExtraWidth : double.MaxValue;
        }

        private void RefreshHeight(double newHeight)
        {
            var usingVerticalAnimation = this.UsingVerticalAnimation();
            // Same rules as RefreshWidth, applied to height with ExtraHeight and the vertical
            // animation directions.
            this._position.MinHeight = !usingVerticalAnimation && !this.Parameter.ToTruncate ? newHeight + this.ExtraSizeContainer.ExtraHeight : 1 + this.ExtraSizeContainer.ExtraHeight;
            this._position.MaxHeight = this._limitMax && !usingVerticalAnimation ? newHeight + this.ExtraSizeContainer.ExtraHeight : double.MaxValue;
        }

        private bool UsingHorizontalAnimation()
        {
            // Only the two horizontal directions count here; a vertical animation leaves the width
            // rules as if no animation were used.
            return this.Parameter.UsingAnimation && (this.Parameter.AnimationDirectionType == GraphicsAnimationDirectionType.RightToLeft ||
                                                     this.Parameter.AnimationDirectionType == GraphicsAnimationDirectionType.LeftToRight);
        }

        private bool UsingVerticalAnimation()
        {
            return this.Parameter.UsingAnimation && (this.Parameter.AnimationDirectionType == GraphicsAnimationDirectionType.TopToBottom ||
                                                     this.Parameter.AnimationDirectionType == GraphicsAnimationDirectionType.BottomToTop);
        }

        public void Dispose()
        {
            this._disposed = true;
        }
    }
}
