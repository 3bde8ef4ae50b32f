using System.Diagnostics;
using Caliburn.Micro;
using FenviDor.Services;

#pragma warning disable 618

namespace FenviDor.GraphicsDesigner.Settings.Grid {
    public class GridSettingsService {
        [DebuggerStepThrough]
        public static void ShowGridSetting() {
            // Opens modally with a fresh view model over the saved grid settings (the ones the
            // designer's grid reads); the window settings are looked up under the "GridSettingView" key.
            IoC.Get<IWindowManager>().ShowDialog(new GridSettingViewModel { Model = GridSettingInfo.Instance }, null, Fs.ViewSettingsProvider.GetWindowSettings("GridSettingView"));
        }
    }
}
