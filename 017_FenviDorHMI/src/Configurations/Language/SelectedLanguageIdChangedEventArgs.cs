/*
 * Carries the newly selected language id from LanguageSelectorViewModel to
 * SelectedLanguageIdChanged handlers; the id is fixed at construction.
 */
using System;

namespace FenviDor.Hmi.Configurations.Language
{
    public class SelectedLanguageIdChangedEventArgs : EventArgs
    {
        public SelectedLanguageIdChangedEventArgs(Int32 languageId)
        {
            LanguageId = languageId;
        }

        public Int32 LanguageId { get; private set; }
    }
}
