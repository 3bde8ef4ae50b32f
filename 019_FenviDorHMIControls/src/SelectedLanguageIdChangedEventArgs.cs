using System;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Raised by LanguageComboBox when its selected language id changes: the id before and after.
    /// </summary>
    public class SelectedLanguageIdChangedEventArgs : EventArgs
    {
        public SelectedLanguageIdChangedEventArgs(Int32 oldValue, Int32 newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Int32 OldValue { get; private set; }

        public Int32 NewValue { get; private set; }
    }
}
