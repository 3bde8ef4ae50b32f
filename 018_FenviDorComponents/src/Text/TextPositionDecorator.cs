/*
 * Abstract base that forwards horizontal alignment, vertical alignment and margin to a wrapped
 * text position, so subclasses can extend positioning without keeping a copy of those values. Only
 * subclasses can assign the inner position through TextPosition, and the forwarding properties
 * dereference it, so it has to be set before they are used. The static registration re-raises each
 * property's change event on the decorator when the same property on the inner position changes.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;
using ContinuousLinq;
using ContinuousLinq.Reactive;

namespace FenviDor.Components.Text
{
    public abstract class TextPositionDecorator : ReactiveObject, ITextPosition
    {
        [NotNull]
        public ITextPosition TextPosition
        {
            get
            {
                return _textPosition;
            }
            // Null is refused so the forwarding properties always have a target once one is
            // assigned; assigning the same instance again raises no change event.
            protected set
            {
                if (value == null)
                    throw new InvalidOperationException("The textPosition can not be null.");

                if (value == _textPosition)
                    return;

                _textPosition = value;

                OnPropertyChanged(() => TextPosition);
            }
        }

        static TextPositionDecorator()
        {
            // One pair per forwarded property; a property added to the region below also needs a
            // pair here, or changes made on the inner position will not be announced by the
            // decorator.
            Register<TextPositionDecorator>()
                .Call(t => t.OnPropertyChanged(() => t.HorizontalAlignment)).OnChanged(t => t.TextPosition.HorizontalAlignment)
                .Call(t => t.OnPropertyChanged(() => t.VerticalAlignment)).OnChanged(t => t.TextPosition.VerticalAlignment)
                .Call(t => t.OnPropertyChanged(() => t.Margin)).OnChanged(t => t.TextPosition.Margin);
        }

        protected TextPositionDecorator()
        {
        }

        #region Implementation of IWritableTextPosition
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return TextPosition.HorizontalAlignment;
            }
            set
            {
                TextPosition.HorizontalAlignment = value;
            }
        }


        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return TextPosition.VerticalAlignment;
            }
            set
            {
                TextPosition.VerticalAlignment = value;
            }
        }


        /// <summary>
        /// Thickness is a struct, so the getter returns the inner position's value as a copy;
        /// changing that copy does not affect the inner position until it is assigned back through
        /// this setter.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return TextPosition.Margin;
            }
            set
            {
                TextPosition.Margin = value;
            }
        }
        #endregion

        private ITextPosition _textPosition;
    }
}
