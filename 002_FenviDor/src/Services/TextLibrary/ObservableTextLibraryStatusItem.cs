/*
 * Observable status entry of a text library, holding the texts for one StatusId in each language.
 * The language texts are kept both as the given continuous collection, for binding, and as a
 * KeyBasedShadowCollection over it keyed by LanguageId. Setters are protected and notify only on a
 * real change.
 */
using Torvoto.Collection;
using Torvoto.Model;
using FenviDor.Hmi;
using FenviDor.Hmi.TextLibrary;
using ContinuousLinq;
using System;
using System.Globalization;

namespace FenviDor.Services.TextLibrary
{
    #region Using Directives

    #endregion

    public class ObservableTextLibraryStatusItem : PropertyChangedBase, IObservableTextLibraryStatusItem
    {
        #region Fields

        private int _statusId;

        private ReadOnlyContinuousCollection<IObservableTextLibraryLanguageTextItem> _observableLanguageTexts;

        #endregion

        #region Properties

        public int StatusId
        {
            get { return _statusId; }
            // Equal values return early, so a no-op assignment raises no PropertyChanged.
            protected set
            {
                if (value == _statusId)
                {
                    return;
                }

                _statusId = value;
                NotifyOfPropertyChange(() => StatusId);
            }
        }

        /// <summary>
        /// Looks up a text by its language id. This view is built once in the constructor and is
        /// not replaced afterwards.
        /// </summary>
        public IKeyBasedReadonlyCollection<int, ITextLibraryLanguageTextItem> LanguageTexts { get; private set; }

        public ReadOnlyContinuousCollection<IObservableTextLibraryLanguageTextItem> ObservableLanguageTexts
        {
            get { return _observableLanguageTexts; }
            // Setting a new collection does not rebuild LanguageTexts, which still wraps the
            // constructor's collection.
            protected set
            {
                if (value == _observableLanguageTexts)
                {
                    return;
                }

                _observableLanguageTexts = value;
                NotifyOfPropertyChange(() => ObservableLanguageTexts);
            }
        }

        #endregion

        #region Constructors and Destructors

        public ObservableTextLibraryStatusItem(int statusId, ReadOnlyContinuousCollection<IObservableTextLibraryLanguageTextItem> languageTexts)
        {
            #region Arguments Check

            // A null collection is rejected, but statusId is not range-checked here.
            if (languageTexts == null)
            {
                throw new ArgumentNullException(nameof(languageTexts));
            }

            #endregion

            _statusId = statusId;
            _observableLanguageTexts = languageTexts;
            // Each item's LanguageId is its key, validated by
            // IdentifierConstraint.Language.CheckIdArgument. The message for a missing language 2
            // reads "Can not find the text of language:2", formatted with the invariant culture.
            LanguageTexts =
                new KeyBasedShadowCollection<int, ITextLibraryLanguageTextItem>(languageTexts,
                                                                                item => item.LanguageId,
                                                                                IdentifierConstraint.Language
                                                                                                    .CheckIdArgument,
                                                                                i =>
                                                                                "Can not find the text of language:" +
                                                                                i.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
