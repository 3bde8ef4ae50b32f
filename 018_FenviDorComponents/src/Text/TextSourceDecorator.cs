/*
 * Base class for a text source that wraps another text source and passes its Text through
 * unchanged. The static registration re-raises a Text change whenever the wrapped source's Text
 * changes or the wrapped source is replaced. A derived class must set TextSource before Text is
 * read.
 */
using System;
using System.Linq.Expressions;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;

namespace FenviDor.Components.Text
{
    /// <summary>
    ///     文本源装饰器。
    /// </summary>
    public abstract class TextSourceDecorator : ReactiveObject, ITextSource
    {
        static TextSourceDecorator()
        {
            ReactiveObject.Register<TextSourceDecorator>()
                          .Call(t => t.OnPropertyChanged(() => t.Text))
                          .OnChanged(t => t.TextSource.Text);
        }

        private ITextSource _textSource;

        /// <summary>
        ///     获取或设置具体的文本源。
        /// </summary>
        [NotNull]
        public ITextSource TextSource
        {
            get
            {
                return this._textSource;
            }

            protected set
            {
                // Null is rejected with InvalidOperationException rather than
                // ArgumentNullException; assigning the current source again does nothing.
                if(value == null)
                {
                    throw new InvalidOperationException("The textSource can not be null.");
                }

                if(value == this._textSource)
                {
                    return;
                }

                this._textSource = value;
                this.OnPropertyChanged(() => this.TextSource);
            }
        }

        /// <summary>
        ///     获取文本。
        /// </summary>
        public string Text
        {
            get
            {
                return this.TextSource.Text;
            }
        }
    }
}
