// Stand-in for wyDay.Controls' AutomaticUpdater and AutomaticUpdaterBackend. The real backend drives the vendor's
// wyUpdate program and its update server; this stand-in reads an update description on this machine instead: the
// file that the program's "UpdateDescription" setting names (relative to the program's folder), its first line the
// newest version, the lines after it that version's changes. A check finds an update when that version is newer than
// the running program's; a missing or unreadable description fails the check. Nothing is downloaded or installed: an
// install reports its download step and then fails, as there is no package to fetch.
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Controls;

namespace wyDay.Controls
{
    public enum UpdateType
    {
        Automatic,
        CheckAndDownload,
        OnlyCheck,
        DoNothing
    }

    public enum UpdateStepOn
    {
        Nothing,
        Checking,
        UpdateAvailable,
        DownloadingUpdate,
        UpdateDownloaded,
        ExtractingUpdate,
        UpdateReadyToInstall
    }

    public class FailArgs : EventArgs
    {
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class SuccessArgs : EventArgs
    {
        public string Version { get; set; }
    }

    public class BeforeArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void FailHandler(object sender, FailArgs e);
    public delegate void SuccessHandler(object sender, SuccessArgs e);
    public delegate void BeforeHandler(object sender, BeforeArgs e);
    public delegate void UpdateProgressChanged(object sender, int progress);

    /// <summary>The menu texts and messages of the updater.</summary>
    public class Translation
    {
        public string CheckForUpdatesMenu { get; set; }
        public string DownloadUpdateMenu { get; set; }
        public string InstallUpdateMenu { get; set; }
        public string CancelUpdatingMenu { get; set; }
        public string CancelCheckingMenu { get; set; }
        public string HideMenu { get; set; }
        public string ViewChangesMenu { get; set; }
        public string PrematureExitTitle { get; set; }
        public string PrematureExitMessage { get; set; }
        public string StopChecking { get; set; }
        public string StopDownloading { get; set; }
        public string StopExtracting { get; set; }
        public string TryAgainLater { get; set; }
        public string TryAgainNow { get; set; }
        public string ViewError { get; set; }
        public string CloseButton { get; set; }
        public string ErrorTitle { get; set; }
        public string UpdateNowButton { get; set; }
        public string ChangesInVersion { get; set; }
        public string FailedToCheck { get; set; }
        public string FailedToDownload { get; set; }
        public string FailedToExtract { get; set; }
        public string Checking { get; set; }
        public string Downloading { get; set; }
        public string Extracting { get; set; }
        public string UpdateAvailable { get; set; }
        public string InstallOnNextStart { get; set; }
        public string AlreadyUpToDate { get; set; }
        public string SuccessfullyUpdated { get; set; }
        public string UpdateFailed { get; set; }
    }

    /// <summary>The updater's state and steps, without a window.</summary>
    public class AutomaticUpdaterBackend
    {
        public string GUID { get; set; }
        public UpdateType UpdateType { get; set; }
        public string wyUpdateLocation { get; set; }
        public string wyUpdateCommandline { get; set; }
        public string Arguments { get; set; }
        public UpdateStepOn UpdateStepOn { get; private set; }
        public bool ClosingForInstall { get; private set; }
        public string Version { get; private set; }
        public string Changes { get; private set; }

        public event EventHandler UpdateAvailable;
        public event FailHandler CheckingFailed;
        public event EventHandler ReadyToBeInstalled;
        public event EventHandler CloseAppNow;
        public event BeforeHandler BeforeDownloading;
        public event BeforeHandler BeforeExtracting;
        public event UpdateProgressChanged ProgressChanged;
        public event FailHandler DownloadingFailed;
        public event FailHandler ExtractingFailed;
        public event FailHandler UpdateFailed;
        public event SuccessHandler UpToDate;

        public void Initialize()
        {
            if (string.IsNullOrEmpty(GUID))
            {
                throw new InvalidOperationException("GUID must be set before Initialize.");
            }
            UpdateStepOn = UpdateStepOn.Nothing;
        }

        public void AppLoaded()
        {
        }

        /// <summary>Checks the update description: UpdateAvailable (with Version and Changes), UpToDate or CheckingFailed.</summary>
        public bool ForceCheckForUpdate(bool recheck)
        {
            if (UpdateStepOn != UpdateStepOn.Nothing && !recheck)
            {
                return false;
            }
            UpdateStepOn = UpdateStepOn.Checking;
            var setting = ConfigurationManager.AppSettings["UpdateDescription"];
            var file = string.IsNullOrEmpty(setting) ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, setting);
            string[] lines = null;
            System.Version newest = null;
            if (file == null || !File.Exists(file) || (lines = File.ReadAllLines(file)).Length == 0 || !System.Version.TryParse(lines[0].Trim(), out newest))
            {
                UpdateStepOn = UpdateStepOn.Nothing;
                CheckingFailed?.Invoke(this, new FailArgs
                {
                    ErrorTitle = "Checking failed",
                    ErrorMessage = file == null ? "No update description is set (UpdateDescription)." : "The update description can't be read: " + file
                });
                return true;
            }
            var running = Assembly.GetEntryAssembly()?.GetName().Version ?? new System.Version(0, 0);
            if (newest <= running)
            {
                UpdateStepOn = UpdateStepOn.Nothing;
                UpToDate?.Invoke(this, new SuccessArgs { Version = running.ToString() });
                return true;
            }
            Version = lines[0].Trim();
            Changes = string.Join(Environment.NewLine, lines, 1, lines.Length - 1).Trim();
            UpdateStepOn = UpdateStepOn.UpdateAvailable;
            UpdateAvailable?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Starts the download of an available update, which finds no package here and fails.</summary>
        public bool InstallNow()
        {
            if (UpdateStepOn != UpdateStepOn.UpdateAvailable)
            {
                return false;
            }
            var before = new BeforeArgs();
            BeforeDownloading?.Invoke(this, before);
            if (before.Cancel)
            {
                return false;
            }
            UpdateStepOn = UpdateStepOn.DownloadingUpdate;
            ProgressChanged?.Invoke(this, 0);
            UpdateStepOn = UpdateStepOn.Nothing;
            DownloadingFailed?.Invoke(this, new FailArgs
            {
                ErrorTitle = "Downloading failed",
                ErrorMessage = "No update package of version " + Version + " can be fetched: there is no update server on this machine."
            });
            return true;
        }

        public bool Cancel()
        {
            UpdateStepOn = UpdateStepOn.Nothing;
            return true;
        }
    }

    /// <summary>The updater control of the main window; it holds the menu item that starts checks and the texts.</summary>
    public class AutomaticUpdater : Control
    {
        public AutomaticUpdater()
        {
            Translation = new Translation();
        }

        public Translation Translation { get; set; }

        public MenuItem MenuItem { get; set; }

        public bool ClosingForInstall { get; private set; }
    }
}
