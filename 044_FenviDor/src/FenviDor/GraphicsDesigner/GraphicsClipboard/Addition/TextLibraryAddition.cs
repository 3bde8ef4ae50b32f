namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Torvoto.Annotations;
    using Torvoto.Collection;
    using FenviDor.Hmi.Descriptor;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.TextLibrary;

    using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
    using FenviDor.GraphicsDesign;

    [Serializable]
    public partial class TextLibraryAddition : ITextLibraryAddition
    {
        /// <summary>
        /// Snapshot of the referenced library entries, filled once in the constructor and only read
        /// afterwards.
        /// </summary>
        private readonly AdditionTextLibraryItem[] textItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextLibraryAddition"/> class. 
        /// </summary>
        public TextLibraryAddition(IEnumerable<IGraphic> srcgfxes, IHmiProject projectContext)
        {
            // The text-library descriptor provider exposes which library entries a graphic refers
            // to.
            var descriptorProvider = projectContext.Services.PropertiesDescriptorProviderFactory.TextLibraryProvider;

            // Supplies the project's current library entries to match against.
            var textLibraryService = projectContext.Services.TextLibraryService;

            try
            {
                // Collects every property value from each graphic's text-library descriptor.
                // Values that are not Guids simply never match an entry Id below.
                var textItemIds = srcgfxes.Select(descriptorProvider.GetDescriptor)
                    .SelectMany(x => x.GetProperties()).Select(x => x.GetValue()).ToArray();

                // Keeps only library entries whose Id is among those values, in library order.
                // Each entry is wrapped so the clipboard holds serializable addition items rather
                // than the library's own objects.
                this.textItems = textLibraryService.Items.Where(x => textItemIds.Contains(x.Id)).Select(x => new AdditionTextLibraryItem(x)).ToArray();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The get item.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// The <see cref="IAdditionTextLibraryItem"/>.
        /// </returns>
        public IAdditionTextLibraryItem GetItem(Guid id)
        {
            // Each call returns a new item built from the stored one, so setting Id or Name
            // through IAdditionTextLibraryItem on the result leaves the stored entry unchanged.
            var item = this.textItems.FirstOrDefault(x => x.Id == id);
            if (item != null)
                return new AdditionTextLibraryItem(item.Id, item.Name, item.StatusTexts);
            // Returns null when the id was not among the entries collected at copy time.
            return null;
        }

        /// <summary>
        /// The addition status item.
        /// </summary>
        [Serializable]
        public class AdditionTextLibraryStatusItem : ITextLibraryStatusItem
        {
            /// <summary>
            /// The _status id.
            /// </summary>
            private readonly int _statusId;

            /// <summary>
            /// The _language texts.
            /// </summary>
            private readonly IKeyBasedReadonlyCollection<int, ITextLibraryLanguageTextItem> _languageTexts;

            /// <summary>
            /// Initializes a new instance of the <see cref="AdditionTextLibraryStatusItem"/> class. 
            /// </summary>
            /// <param name="textLibraryStatusItem">
            /// The text library status item.
            /// </param>
            public AdditionTextLibraryStatusItem(ITextLibraryStatusItem textLibraryStatusItem)
            {
                _statusId = textLibraryStatusItem.StatusId;
                // Rebuilds each language text as an addition item holding only LanguageId and
                // Text, keyed by language id. IdentifierConstraint.Language.CheckIdArgument is
                // passed as the collection's key check.
                _languageTexts = new KeyBasedCollection<int, ITextLibraryLanguageTextItem>(
                    textLibraryStatusItem.LanguageTexts.Select(x => new AdditionTextLibraryLanguageTextItem(x.LanguageId, x.Text)),
                    x => x.LanguageId,
                    FenviDor.Hmi.IdentifierConstraint.Language.CheckIdArgument,
                    i =>
                        {
                            // Invariant culture keeps the message digits independent of the user's
                            // locale, e.g. language 7 gives "Can not find the text of language:7".
                            return "Can not find the text of language:" + i.ToString(CultureInfo.InvariantCulture);
                        });
            }

            /// <summary>
            /// Gets StatusId.
            /// </summary>
            public int StatusId
            {
                get
                {
                    return this._statusId;
                }
            }

            /// <summary>
            /// Gets LanguageTexts.
            /// </summary>
            public IKeyBasedReadonlyCollection<int, ITextLibraryLanguageTextItem> LanguageTexts
            {
                get
                {
                    return this._languageTexts;
                }
            }
        }

        /// <summary>
        /// The addition language text item.
        /// </summary>
        [Serializable]
        public class AdditionTextLibraryLanguageTextItem : ITextLibraryLanguageTextItem
        {
            /// <summary>
            /// The _language id.
            /// </summary>
            private readonly int _languageId;

            /// <summary>
            /// The _text.
            /// </summary>
            private readonly string _text;

            /// <summary>
            /// Initializes a new instance of the <see cref="AdditionTextLibraryLanguageTextItem"/> class. 
            /// </summary>
            /// <param name="languageId">
            /// The language id.
            /// </param>
            /// <param name="text">
            /// The text.
            /// </param>
            public AdditionTextLibraryLanguageTextItem(int languageId, string text)
            {
                this._languageId = languageId;
                this._text = text;
            }

            /// <summary>
            /// Gets LanguageId.
            /// </summary>
            public int LanguageId
            {
                get
                {
                    return this._languageId;
                }
            }

            /// <summary>
            /// Gets Text.
            /// </summary>
            public string Text
            {
                get
                {
                    return this._text;
                }
            }
        }

        /// <summary>
        /// The addition text library item.
        /// </summary>
        [Serializable]
        public partial class AdditionTextLibraryItem : IAdditionTextLibraryItem, ITextLibraryItem
        {
            /// <summary>
            /// The _status texts.
            /// </summary>
            private readonly IKeyBasedReadonlyCollection<int, ITextLibraryStatusItem> _statusTexts;

            /// <summary>
            /// A serializable copy of a library item: its id, name and status texts (each rebuilt as
            /// an addition status item).
            /// </summary>
            public AdditionTextLibraryItem([NotNull] ITextLibraryItem item)
                : this(item.Id, item.Name, item.StatusTexts.Select(x => (ITextLibraryStatusItem)new AdditionTextLibraryStatusItem(x)).ToList())
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="AdditionTextLibraryItem"/> class.
            /// </summary>
            /// <param name="id">
            /// The id.
            /// </param>
            /// <param name="name">
            /// The name.
            /// </param>
            /// <param name="statusTexts">
            /// The status texts.
            /// </param>
            /// <exception cref="ArgumentNullException">
            /// </exception>
            public AdditionTextLibraryItem(Guid id, string name, [NotNull] IEnumerable<ITextLibraryStatusItem> statusTexts)
            {
                // Rejects a null sequence before it reaches the keyed collection.
                if (statusTexts == null)
                {
                    throw new ArgumentNullException("statusTexts");
                }

                // Status texts are keyed by StatusId, and TextLibrary.CheckStatusIdArgument is
                // passed as the key check. The statusTexts sequence is not copied here, so its
                // items are the caller's.
                this._statusTexts = new KeyBasedCollection<int, ITextLibraryStatusItem>(statusTexts, x => x.StatusId, FenviDor.Hmi.IdentifierConstraint.TextLibrary.CheckStatusIdArgument, i =>
                    {
                        // Uses invariant formatting as for languages, e.g. status 3 gives "Can not
                        // find the text of status:3".
                        return "Can not find the text of status:" + i.ToString(CultureInfo.InvariantCulture);
                    });
                (this as IAdditionTextLibraryItem).Id = id;
                (this as IAdditionTextLibraryItem).Name = name;
            }

            /// <summary>
            /// Gets Id.
            /// </summary>
            public Guid Id
            {
                get
                {
                    return (this as IAdditionTextLibraryItem).Id;
                }
            }

            /// <summary>
            /// Gets Name.
            /// </summary>
            public string Name
            {
                get
                {
                    return (this as IAdditionTextLibraryItem).Name;
                }
            }

            /// <summary>
            /// Explicit implementation exposes the setters only to code holding the item as
            /// IAdditionTextLibraryItem.
            /// </summary>
            string IAdditionTextLibraryItem.Name { get; set; }

            Guid IAdditionTextLibraryItem.Id { get; set; }

            /// <summary>
            /// Gets StatusTexts.
            /// </summary>
            public IKeyBasedReadonlyCollection<int, ITextLibraryStatusItem> StatusTexts
            {
                get
                {
                    return this._statusTexts;
                }
            }
        }
    }
}
