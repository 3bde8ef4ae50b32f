// Stand-in for wyDay.Controls' AutomaticUpdater and AutomaticUpdaterBackend. The real backend drives the vendor's
// wyUpdate program and its update server; this plain stand-in has no update source: a check reports CheckingFailed
// (naming the wyUpdate program it would have used), and nothing is ever downloaded or installed.
using System;
using System.IO;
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

        /// <summary>Starts a check; with no update source here it ends in CheckingFailed.</summary>
        public bool ForceCheckForUpdate(bool recheck)
        {
            if (UpdateStepOn != UpdateStepOn.Nothing && !recheck)
            {
                return false;
            }
            UpdateStepOn = UpdateStepOn.Checking;
            var reason = wyUpdateLocation != null && File.Exists(wyUpdateLocation)
                ? "Updates are not checked in this build (the stand-in does not run " + wyUpdateLocation + ")."
                : "The updater program was not found: " + wyUpdateLocation;
            UpdateStepOn = UpdateStepOn.Nothing;
            CheckingFailed?.Invoke(this, new FailArgs { ErrorTitle = "Checking failed", ErrorMessage = reason });
            return true;
        }

        public bool InstallNow()
        {
            return false;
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
