/*
 * Supplies the text of one text-library entry for a given item, status and language. The
 * constructor checks its arguments, then builds a continuous query over the library items that
 * narrows to the item id, then its status texts for the status id, then their language texts, and
 * takes the first one for the language; its callback writes the result into Text.
 */
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using Torvoto;

namespace FenviDor.Components.Text
{
    public class TextLibraryTextSource : PropertyChangedBase, ITextSource
    {
        public TextLibraryTextSource(System.Guid itemId, int statusId, int languageId, [NotNull] ReadOnlyContinuousCollection<IObservableTextLibraryItem> textLibraryItems)
        {
            if (itemId.IsEmpty())
                throw new System.ArgumentException("itemId can not be empty.", "itemId");

            // Zero is accepted; only negative status ids are rejected.
            if (statusId < 0)
                throw new System.ArgumentOutOfRangeException("statusId");

            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            if (textLibraryItems == null)
                throw new System.ArgumentNullException("textLibraryItems");

            ItemId = itemId;
            StatusId = statusId;

            // Because the query is continuous, the callback runs again when matching entries
            // change; when none matches, Text becomes an empty string, not null.
            _languageItem = textLibraryItems
                            .Where(t => t.Id == itemId)
                            .SelectMany(t => t.ObservableStatusTexts)
                            .Where(t => t.StatusId == statusId)
                            .SelectMany(t => t.ObservableLanguageTexts)
                            .ContinuousFirstOrDefault(t => t.LanguageId == languageId, item => Text = item == null ? string.Empty : item.Text);
        }


        public System.Guid ItemId { get; private set; }

        public int StatusId { get; private set; }

        public string Text
        {
            get
            {
                return _text;
            }
            private set
            {
                if (value == _text)
                    return;

                _text = value;

                NotifyOfPropertyChange(() => Text);
            }
        }

        /// <summary>
        /// Holds the query built in the constructor; nothing reads it, and Text is updated only
        /// through the query's callback.
        /// </summary>
        [UsedImplicitly]
        private readonly ContinuousValue<IObservableTextLibraryLanguageTextItem> _languageItem;
        private string _text;
    }
}
