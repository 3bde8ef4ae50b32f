using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace Torvoto.Box.Client.Desktop.Update
{
    /// <summary>
    /// 自动更新：通过程序目录下的 wyUpdate.exe 检查和安装更新。
    /// An update that wyUpdate has downloaded is marked by the file "update.pending" in the local folder: the
    /// app then starts wyUpdate to install it and closes.
    /// </summary>
    public class AutoUpdateService
    {
        private readonly Application application;
        private readonly string updater = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wyUpdate.exe");
        private readonly string pendingMarker = Path.Combine(PathManager.AppLocalBaseDir, "update.pending");

        public AutoUpdateService(Application application)
        {
            this.application = application;
            if (File.Exists(updater) && File.Exists(pendingMarker))
            {
                File.Delete(pendingMarker);
                Process.Start(updater, "/skipinfo");
                ClosingForInstall = true;
                application.Shutdown();
            }
        }

        public bool ClosingForInstall { get; }

        /// <summary>Lets wyUpdate check for an update in the background; it downloads one and sets the marker.</summary>
        public void CheckForUpdate()
        {
            if (!File.Exists(updater))
            {
                Trace.TraceInformation("No updater beside the application.");
                return;
            }
            try
            {
                Process.Start(new ProcessStartInfo(updater, "/quickcheck /justcheck /noerr") { UseShellExecute = false, CreateNoWindow = true });
            }
            catch (Exception ex)
            {
                Trace.TraceError($"{nameof(CheckForUpdate)}: {ex}");
            }
        }
    }
}
