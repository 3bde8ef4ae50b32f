using System.Collections.Generic;

namespace FenviDor.UI
{
    /// <summary>
    /// The settings of a dialog's window by the dialog's key, as handed to the window manager;
    /// null where none are kept.
    /// </summary>
    public interface IViewSettingsProvider
    {
        IDictionary<string, object> GetWindowSettings(string key);
    }
}
