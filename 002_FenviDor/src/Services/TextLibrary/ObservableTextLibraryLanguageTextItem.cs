/*
 * Observable pair of a language id and its text, read-only from outside for binding. The protected
 * setters raise PropertyChanged only when a value changes. The constructor sets the fields without
 * notifying.
 */
using Torvoto.Model;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Services.TextLibrary
{
    #region Using Directives

    #endregion

    public class ObservableTextLibraryLanguageTextItem : PropertyChangedBase, IObservableTextLibraryLanguageTextItem
    {
        #region Fields

        private int _languageId;

        private string _text;

        #endregion

        #region Properties

        public int LanguageId
        {
            get { return _languageId; }
            // Only this class or a subclass can change the id, and setting the current value is a
            // no-op.
            protected set
            {
                if (value == _languageId)
                {
                    return;
                }

                _languageId = value;
                NotifyOfPropertyChange(() => LanguageId);
            }
        }

        public string Text
        {
            get { return _text; }
            protected set
            {
                if (value == _text)
                {
                    return;
                }

                _text = value;
                NotifyOfPropertyChange(() => Text);
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Neither argument is validated, so text may be null.
        /// </summary>
        public ObservableTextLibraryLanguageTextItem(int languageId, string text)
        {
            _languageId = languageId;
            _text = text;
        }

        #endregion
    }
}
