using System.Diagnostics;
using Caliburn.Micro;
using FenviDor.Services;

#pragma warning disable 618

namespace FenviDor.GraphicsDesigner.Settings.Grid {
    public class GridSettingsService {
        [DebuggerStepThrough]
        public static void ShowGridSetting() {
            // Opens modally with a fresh view model, so nothing carries over from a previous
            // opening; the window settings are looked up under the "GridSettingView" key.
            IoC.Get<IWindowManager>().ShowDialog(new GridSettingViewModel(), null, Fs.ViewSettingsProvider.GetWindowSettings("GridSettingView"));
        }
    }
}
