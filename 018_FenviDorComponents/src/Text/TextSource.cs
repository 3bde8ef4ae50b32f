/*
 * Produces the text of a text model in one language by delegating to a provider chosen from the
 * model's using type: a tag-label source, a text-library source, or none. Text mirrors the
 * provider's Text, or is empty when there is no provider. The static registration rebuilds the
 * provider when the using type changes or, in library mode, when the library id or library status
 * id changes, and copies the text whenever the Source.Text path changes. The language and the
 * library item collection are fixed at construction.
 */
namespace FenviDor.Components.Text
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    using ContinuousLinq;
    using ContinuousLinq.Reactive;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Hmi.TextLibrary;
using Torvoto;

    /// <summary>
    ///     文本源。
    /// </summary>
    public class TextSource : ReactiveObject, ITextSource
    {
        static TextSource()
        {
            var registration = ReactiveObject.Register<TextSource>();

            registration.Call(t => t.OnTextChanged())
                        .OnChanged(t => t.Source.Text);

            registration.Call(t => t.OnUseTypeChanged())
                        .OnChanged(t => t.TextModel.UsingType);

            registration.Call(t => t.OnTextTextLibraryIdsChanged())
                        .OnChanged(t => t.TextModel.TextLibraryId)
                        .OnChanged(t => t.TextModel.TextLibraryStatusId);
        }

        /// <summary>
        /// Passed to every provider created here; it cannot change after construction.
        /// </summary>
        private readonly int _languageId;

        /// <summary>
        /// Handed to each TextLibraryTextSource created; this class does not read the items itself.
        /// </summary>
        private readonly ReadOnlyContinuousCollection<IObservableTextLibraryItem> _textLibraryItems;

        /// <summary>
        /// True only inside the constructor; the three callbacks return early while it is set, and
        /// the constructor builds the provider and the text itself, in order.
        /// </summary>
        private readonly bool _initing;

        private string _text;

        private ITextSource _source;
        
        private ITextModel _textModel;

        /// <summary>
        ///     获取文本。
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            private set
            {
                if(value == this._text)
                {
                    return;
                }

                this._text = value;
                this.OnPropertyChanged(() => this.Text);
            }
        }

        /// <summary>
        ///     获取文本源。
        /// </summary>
        [CanBeNull]
        public ITextSource Source
        {
            get
            {
                return this._source;
            }
            private set
            {
                if(value == this._source)
                {
                    return;
                }

                this._source = value;
                this.OnPropertyChanged(() => this.Source);
            }
        }

        /// <summary>
        ///     获取文本模型。
        /// </summary>
        [NotNull]
        public ITextModel TextModel
        {
            get
            {
                return this._textModel;
            }
            private set
            {
                if(value == this._textModel)
                {
                    return;
                }

                this._textModel = value;
                this.OnPropertyChanged(() => this.TextModel);
            }
        }

        public TextSource(int languageId, [NotNull] ITextModel textModel, [NotNull] ReadOnlyContinuousCollection<IObservableTextLibraryItem> textLibraryItems)
        {
            if(textModel == null)
            {
                throw new ArgumentNullException("textModel");
            }
            if(textLibraryItems == null)
            {
                throw new ArgumentNullException("textLibraryItems");
            }

            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            this._initing = true;

            this._languageId = languageId;
            this._textLibraryItems = textLibraryItems;

            this.TextModel = textModel;

            // Provider first, then text: RefreshText reads Source, so reversing these would leave
            // Text empty after construction.
            this.RefreshTextProvider();
            this.RefreshText();

            this._initing = false;
        }

        /// <summary>
        /// String-table and None modes get no provider here, so their Text is empty. A library
        /// reference with an empty id or a negative status id also gets no provider.
        /// </summary>
        private void RefreshTextProvider()
        {
            switch(this.TextModel.UsingType)
            {
                case TextUsingType.Tag:
                    this.Source = new LabelTextSource(this._languageId, this.TextModel.Items);

                    break;
                case TextUsingType.TextLib:
                    // Example: a non-empty library id with status id -1 gives no provider and an
                    // empty Text, while the same id with status 0 gets a library provider.
                    if(this.TextModel.TextLibraryId.IsEmpty() || this.TextModel.TextLibraryStatusId < 0)
                    {
                        this.Source = null;
                    }
                    else
                    {
                        this.Source = new TextLibraryTextSource(this.TextModel.TextLibraryId, this.TextModel.TextLibraryStatusId, this._languageId, this._textLibraryItems);
                    }

                    break;
                case TextUsingType.StringTable:
                    this.Source = null;

                    break;
                case TextUsingType.None:
                    this.Source = null;

                    break;
                default:
                    // Any using type outside the four handled cases throws, whether met in the
                    // constructor or on a later change.
                    throw new InvalidEnumArgumentException("TextModel.UsingType", (int)this.TextModel.UsingType, typeof(TextUsingType));
            }
        }

        private void RefreshText()
        {
            // A missing provider maps to an empty string, never to null; Text raises a change only
            // when the resulting string differs.
            this.Text = this.Source != null ? this.Source.Text : string.Empty;
        }

        private void OnTextChanged()
        {
            if(this._initing)
            {
                return;
            }

            this.RefreshText();
        }

        private void OnUseTypeChanged()
        {
            if(this._initing)
            {
                return;
            }

            // RefreshTextProvider does not set Text; replacing Source notifies the first step of
            // the registered Source.Text path, which reaches OnTextChanged and then RefreshText.
            this.RefreshTextProvider();
        }

        private void OnTextTextLibraryIdsChanged()
        {
            if(this._initing)
            {
                return;
            }

            // Library id changes are ignored outside library mode, since only that mode uses them;
            // a later switch to library mode reads the current ids.
            if(this.TextModel.UsingType == TextUsingType.TextLib)
            {
                this.RefreshTextProvider();
            }
        }
    }
}
