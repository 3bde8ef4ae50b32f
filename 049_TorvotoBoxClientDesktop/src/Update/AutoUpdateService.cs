using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using wyDay.Controls;

namespace Torvoto.Box.Client.Desktop.Update
{
    /// <summary>
    /// 自动更新：wyUpdate 的后台（程序目录下的 wyUpdate.exe）。An update that the backend has downloaded is installed
    /// when it is ready (the backend then asks the app to close), and a start that the backend runs to install ends at once.
    /// </summary>
    public class AutoUpdateService
    {
        private readonly Application application;

        public AutoUpdateService(Application application)
        {
            this.application = application;
            AuBackend = new AutomaticUpdaterBackend
            {
                GUID = Configurations.ProductName,
                UpdateType = UpdateType.Automatic,
                wyUpdateLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wyUpdate.exe"),
            };
            AuBackend.Initialize();
            AuBackend.AppLoaded();
            ClosingForInstall = AuBackend.ClosingForInstall;
            if (ClosingForInstall)
            {
                application.Shutdown();
                return;
            }
            AuBackend.CheckingFailed += (sender, e) => Trace.TraceInformation("Update check failed: " + e.ErrorMessage);
            AuBackend.UpdateFailed += (sender, e) => Trace.TraceError("Update failed: " + e.ErrorMessage);
            AuBackend.ReadyToBeInstalled += (sender, e) => AuBackend.InstallNow();
            AuBackend.CloseAppNow += (sender, e) => application.Dispatcher.BeginInvoke(new Action(application.Shutdown));
        }

        public AutomaticUpdaterBackend AuBackend { get; }

        public bool ClosingForInstall { get; }

        /// <summary>Lets the backend check in the background; with UpdateType.Automatic it downloads and installs what it finds.</summary>
        public void CheckForUpdate()
        {
            AuBackend.ForceCheckForUpdate(true);
        }
    }
}
