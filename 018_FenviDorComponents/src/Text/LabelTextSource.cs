/*
 * Supplies a label's text for one language, picked reactively from a live collection of text
 * items. The constructor builds a continuous first-or-default query on the language id and stores
 * it in Content; the static registration then copies the chosen item's text into Text whenever it
 * changes.
 */
using System;
using Torvoto.Annotations;
using ContinuousLinq;
using ContinuousLinq.Aggregates;
using ContinuousLinq.Reactive;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Components.Text
{
    public class LabelTextSource : ReactiveObject, ITextSource
    {
        /// <summary>
        /// Checks items and the language id first, so the query is only built from valid input.
        /// </summary>
        public LabelTextSource(int languageId, [NotNull] ReadOnlyContinuousCollection<ITextModelItem> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            // The query stays live, so adding, removing or editing items later can change which
            // item is current without rebuilding it.
            Content = items.ContinuousFirstOrDefault(t => t.LanguageId == languageId);
        }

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

                OnPropertyChanged(() => Text);
            }
        }

        [NotNull]
        public ContinuousValue<ITextModelItem> Content
        {
            get
            {
                return _content;
            }
            private set
            {
                if (value == _content)
                    return;

                _content = value;

                OnPropertyChanged(() => Content);
            }
        }

        /// <summary>
        /// Watches the path Content.CurrentValue.Text, so OnLabelContentChanged runs when either
        /// the selected item or its text changes.
        /// </summary>
        static LabelTextSource()
        {
            Register<LabelTextSource>()
                .Call(t => t.OnLabelContentChanged()).OnChanged(t => t.Content.CurrentValue.Text);
        }

        /// <summary>
        /// With no item for the language, Text becomes an empty string instead of null.
        /// </summary>
        private void OnLabelContentChanged()
        {
            Text = Content.CurrentValue == null ? string.Empty : Content.CurrentValue.Text;
        }

        private string _text;
        private ContinuousValue<ITextModelItem> _content;
    }
}
