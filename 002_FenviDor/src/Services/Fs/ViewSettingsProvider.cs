using System.Collections.Generic;
using Torvoto.Infrastructure;
using FenviDor.UI;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the window settings (size, position, ...) of the program's dialogs.
    /// </summary>
    public static class ViewSettingsProvider
    {
        public static IDictionary<string, object> GetWindowSettings(string key)
        {
            return IoC.Resolve<IViewSettingsProvider>().GetWindowSettings(key);
        }
    }
}
