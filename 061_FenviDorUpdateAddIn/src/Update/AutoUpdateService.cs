/*
 * Wraps an AutomaticUpdaterBackend set to UpdateType.OnlyCheck and turns its events into dialogs.
 * The constructor configures and starts the backend and subscribes every handler; CheckForUpdate
 * and ForceCheckForUpdate start checks. When an update is offered, an information window lets the
 * user install now or skip that version; a skipped version is stored in a file in the config
 * directory and compared on later offers. Downloading and extracting show a progress window whose
 * view model lives in a field until a failure or readiness to install closes it. Handlers post
 * their UI work through the message loop rather than touching windows directly.
 */
#region

using System;
using System.IO;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Options;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Workbench;

using wyDay.Controls;
using FileName = ICSharpCode.Core.FileName;

#endregion

namespace FenviDor.Update.AddIn.Update
{
    internal class AutoUpdateService : IAutoUpdateService
    {
        #region Fields

        /// <summary>
        /// Dependencies passed to the constructor; each is checked for null there.
        /// </summary>
        private readonly IProductInformation _productInformation;

        private readonly IStringParser _stringParser;

        private readonly IMessageService _messageService;

        private readonly IMessageLoop _messageLoop;

        private readonly IWindowManager _windowManager;

        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Progress window view model, created in AuBackendBeforeDownloading and set back to null
        /// when a failure or readiness to install closes the window; ForceCheckForUpdate focuses it
        /// instead of starting a check while it is set.
        /// </summary>
        private UpdateProgressViewModel _updateProgressViewModel;

        /// <summary>
        /// Set once the information window has been shown and cleared when it is deactivated, so
        /// repeated UpdateAvailable events do not open a second window.
        /// </summary>
        private bool _alreadyProcessed;

        /// <summary>
        /// The open update-information view model, or null; while it is set ForceCheckForUpdate
        /// only focuses its view.
        /// </summary>
        private UpdateInformationViewModel _updateInformationViewModel;

        #endregion

        #region Public Properties

        /// <summary>
        /// Exposed so CheckForUpdateCommand can attach its own UpToDate and CheckingFailed handlers
        /// to the same backend.
        /// </summary>
        public AutomaticUpdaterBackend AuBackend { get; private set; }

        /// <summary>
        /// Read from the backend once in the constructor, after AppLoaded has run.
        /// </summary>
        public bool ClosingForInstall { get; private set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Throws ArgumentNullException for any null dependency; cultureOptions is checked but not
        /// kept.
        /// </summary>
        public AutoUpdateService([NotNull] IProductInformation productInformation, [NotNull] IStringParser stringParser,
                                 [NotNull] IMessageService messageService, [NotNull] IMessageLoop messageLoop,
                                 [NotNull] IWindowManager windowManager, [NotNull] ILoggingService loggingService,
                                 [NotNull] ICultureOptions cultureOptions)
        {
            if (productInformation == null)
            {
                throw new ArgumentNullException("productInformation");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }
            if (messageLoop == null)
            {
                throw new ArgumentNullException("messageLoop");
            }
            if (windowManager == null)
            {
                throw new ArgumentNullException("windowManager");
            }
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }
            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }
            _productInformation = productInformation;
            _stringParser = stringParser;
            _messageService = messageService;
            _messageLoop = messageLoop;
            _windowManager = windowManager;
            _loggingService = loggingService;
            // The GUID is built as "<ProductName>-<CompanyName>", e.g. product "P" and company "C"
            // give "P-C".
            AuBackend = new AutomaticUpdaterBackend
                {
                    GUID = productInformation.ProductName + "-" + productInformation.CompanyName,
                    UpdateType = UpdateType.OnlyCheck
                };
            var rootDirectory = PathManager.ApplicationRootDirectory;
            // The updater executable is taken from a fixed path under the application root, and
            // -basedir passes that root in quotes, e.g. C:\App gives -basedir="C:\App".
            AuBackend.wyUpdateLocation = PathManager.ApplicationRootDirectory
                                                    .CombineFile(
                                                        @"Addins\FenviDor\Update\wyUpdate.exe");
            AuBackend.wyUpdateCommandline = "-basedir=\"{0}\"".FormatWith(rootDirectory);
            // The current process's arguments are re-quoted by GetArguments, logged and handed to
            // the backend.
            string arguments = GetArguments();
            _loggingService.Info("Update arguments:" + arguments);
            AuBackend.Arguments = arguments;
            AuBackend.Initialize();
            AuBackend.AppLoaded();

            ClosingForInstall = AuBackend.ClosingForInstall;
            // Handlers are attached only after Initialize and AppLoaded, so events raised inside
            // those calls reach none of the handlers below.
            AuBackend.UpdateAvailable += AuBackendUpdateAvailable;
            AuBackend.CheckingFailed += AuBackendCheckingFailed;
            AuBackend.ReadyToBeInstalled += AuBackendReadyToBeInstalled;
            AuBackend.CloseAppNow += AuBackendCloseAppNow;
            AuBackend.BeforeDownloading += AuBackendBeforeDownloading;
            AuBackend.BeforeExtracting += AuBackendBeforeExtracting;
            AuBackend.ProgressChanged += AuBackendProgressChanged;
            AuBackend.DownloadingFailed += AuBackendDownloadingFailed;
            AuBackend.ExtractingFailed += AuBackendExtractingFailed;
            AuBackend.UpdateFailed += AuBackendUpdateFailed;
            // An update the backend reports as already downloaded at start-up is cancelled rather
            // than installed.
            if (AuBackend.UpdateStepOn == UpdateStepOn.UpdateDownloaded)
            {
                AuBackend.Cancel();
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Results arrive later through the handlers attached in the constructor, not through this
        /// call.
        /// </summary>
        public void CheckForUpdate()
        {
            _loggingService.Info("Start check for update.");
            AuBackend.ForceCheckForUpdate(true);
        }

        /// <summary>
        /// For user-requested checks: an open information window is focused and nothing else
        /// happens; an open progress window is focused; only when neither is open is the stored
        /// skipped version deleted and a check started, so a version skipped earlier is offered
        /// again.
        /// </summary>
        public void ForceCheckForUpdate()
        {
            if (_updateInformationViewModel != null)
            {
                var view = _updateInformationViewModel.GetView() as FrameworkElement;
                if (view != null)
                {
                    view.Focus();
                }
                return;
            }
            if (_updateProgressViewModel != null)
            {
                var view = _updateProgressViewModel.GetView() as FrameworkElement;
                if (view != null)
                {
                    view.Focus();
                }
            }
            else
            {
                DeleteSkipVersion();
                CheckForUpdate();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Like the other handlers here, posts its UI work to the message loop and does not wait
        /// for it.
        /// </summary>
        private void AuBackendUpdateFailed(object sender, FailArgs e)
        {
            _messageLoop.InvokeAsync(
                () => { _messageService.ShowError(_stringParser.Format("${res:Update_UpdateFailed}", e.ErrorMessage)); })
                        .FireAndForget();
        }

        private void AuBackendExtractingFailed(object sender, FailArgs e)
        {
            _messageLoop.InvokeAsync(
                () =>
                    {
                        // Closes and forgets the progress window first, so a later
                        // ForceCheckForUpdate starts a new check instead of focusing a closed
                        // window.
                        if (_updateProgressViewModel != null)
                        {
                            _updateProgressViewModel.TryClose();
                            _updateProgressViewModel = null;
                        }
                        // An error containing "Patch failed to apply to this file" is replaced by
                        // a localized file-error text; any other error text is shown as given.
                        if (e.ErrorMessage.Contains("Patch failed to apply to this file"))
                        {
                            _messageService.ShowError(_stringParser.Format("${res:Update_ExtractingFailed}",
                                                                           "${res:Update_Extracting_Failed_FileError}"));
                        }
                        else
                        {
                            _messageService.ShowError(_stringParser.Format("${res:Update_ExtractingFailed}", e.ErrorMessage));
                        }
                    }).FireAndForget();
        }

        private void AuBackendBeforeExtracting(object sender, BeforeArgs e)
        {
            _messageLoop.InvokeAsync(
                () =>
                    {
                        if (_updateProgressViewModel != null)
                        {
                            _updateProgressViewModel.TaskName = _stringParser.Parse("${res:Update_ExtractingTaskName}");
                        }
                    }).FireAndForget();
        }

        private void AuBackendDownloadingFailed(object sender, FailArgs e)
        {
            _messageLoop.InvokeAsync(
                () =>
                    {
                        if (_updateProgressViewModel != null)
                        {
                            _updateProgressViewModel.TryClose();
                            _updateProgressViewModel = null;
                        }
                        // Verification failures and unrecognized errors show the backend's own
                        // message; an "Error downloading" message is replaced by a package-error
                        // text built from the version strings stored when the update was offered.
                        if (e.ErrorMessage.Contains("Verification failed"))
                        {
                            _messageService.ShowError(_stringParser.Format("${res:Update_DownloadingFailed}", e.ErrorMessage));
                        }
                        else if (e.ErrorMessage.Contains("Error downloading"))
                        {
                            // current and newVer are still empty strings unless
                            // AuBackendUpdateAvailableCore has run.
                            string packageError = _stringParser.Format("${res:Update_Downliading_Failed_PackageError}", current,
                                                                       newVer);
                            _messageService.ShowError(_stringParser.Format("${res:Update_DownloadingFailed}", packageError));
                        }
                        else
                        {
                            _messageService.ShowError(_stringParser.Format("${res:Update_DownloadingFailed}", e.ErrorMessage));
                        }
                    }).FireAndForget();
        }

        private void AuBackendBeforeDownloading(object sender, BeforeArgs e)
        {
            _messageLoop.InvokeAsync(
                () =>
                    {
                        // The progress window is opened before the download starts, as a 300 by 90
                        // dialog from GetNoResizeDialogSettings.
                        _updateProgressViewModel = new UpdateProgressViewModel
                            {
                                DisplayName = _stringParser.Parse("${res:Update_UpdateProgressViewTitle}"),
                                TaskName = _stringParser.Parse("${res:Update_DownloadingTaskName}")
                            };
                        _windowManager.ShowWindow(_updateProgressViewModel, null,
                                                  WindowManagerSettings.GetNoResizeDialogSettings(300, 90, false, true));
                    })
                        .FireAndForget();
        }

        private void AuBackendProgressChanged(object sender, int progress)
        {
            // Progress from any step other than downloading or extracting is dropped before
            // anything is posted to the UI thread.
            if (AuBackend.UpdateStepOn != UpdateStepOn.DownloadingUpdate && AuBackend.UpdateStepOn != UpdateStepOn.ExtractingUpdate)
            {
                return;
            }
            _messageLoop.InvokeAsync(
                () =>
                    {
                        if (_updateProgressViewModel != null)
                        {
                            _updateProgressViewModel.Progress = progress;
                        }
                    })
                        .FireAndForget();
        }

        private void AuBackendCloseAppNow(object sender, EventArgs e)
        {
            _messageLoop.InvokeAsync(AuBackendCloseAppNowCore)
                        .FireAndForget();
        }

        /// <summary>
        /// If CanCloseCurrentProject returns false, a localized message is shown and the
        /// application stays open.
        /// </summary>
        private void AuBackendCloseAppNowCore()
        {
            if (!FsProjectService.CanCloseCurrentProject())
            {
                _messageService.ShowMessage(_stringParser.Parse("${res:HasUnSavedDataWhenCloseApplication}"),
                                            _stringParser.Parse("${res:CloseApplicationCaption}"));
                return;
            }

            // Clearing this flag makes StoreLayoutHandler.IsStore report false during the shutdown
            // that follows.
            StoreLayoutHandler.IsStoreInternal = false;
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Only the closing of the progress window is posted to the UI thread; InstallNow is called
        /// directly here, and only when the backend reports UpdateReadyToInstall.
        /// </summary>
        private void AuBackendReadyToBeInstalled(object sender, EventArgs e)
        {
            if (_updateProgressViewModel != null)
            {
                _messageLoop.InvokeAsync(() =>
                    {
                        _updateProgressViewModel.TryClose();
                        _updateProgressViewModel = null;
                    });
            }

            if (AuBackend.UpdateStepOn == UpdateStepOn.UpdateReadyToInstall)
            {
                this.AuBackend.InstallNow();
            }
        }

        /// <summary>
        /// A failed check is only logged here; CheckForUpdateCommand adds a user message for checks
        /// it starts.
        /// </summary>
        private void AuBackendCheckingFailed(object sender, FailArgs e)
        {
            _loggingService.Info("自动更新检测失败，失败原因：" + e.ErrorMessage);
        }

        private void AuBackendUpdateAvailable(object sender, EventArgs e)
        {
            _messageLoop.InvokeAsync(AuBackendUpdateAvailableCore)
                        .FireAndForget();
        }

        /// <summary>
        /// Runs on the UI thread, posted by AuBackendUpdateAvailable.
        /// </summary>
        private void AuBackendUpdateAvailableCore()
        {
            _loggingService.Info("Update available.");
            // A window from an earlier UpdateAvailable is still open, so this offer is ignored.
            if (_alreadyProcessed)
            {
                return;
            }
            // The skipped version is compared as an exact string: a stored "2.1.0" skips an
            // offered "2.1.0" but not "2.1.1"; a missing or blank file skips nothing.
            string skipVersion = GetSkipVersion();
            if (!string.IsNullOrWhiteSpace(skipVersion))
            {
                if (skipVersion == AuBackend.Version)
                {
                    this._loggingService.Info("Skip update.");
                    return;
                }
            }
            // The window gets the running version, the offered version and the backend's change
            // text; its version strings are kept in current and newVer for the download error
            // message.
            this._updateInformationViewModel = new UpdateInformationViewModel(this._productInformation.Version.ToString(),
                                                                              AuBackend.Version, AuBackend.Changes)
                {
                    DisplayName = _stringParser.Parse("${res:Update_InformationView_Title}")
                };
            this.current = this._updateInformationViewModel.CurrentVersion;
            this.newVer = this._updateInformationViewModel.NewVersion;
            // The Deactivated handler reads the user's choice and clears the window state.
            this._updateInformationViewModel.Deactivated += this.UpdateInformationViewModelDeactivated;
            this._windowManager.ShowWindow(this._updateInformationViewModel, null,
                                           ViewSettingsProvider.GetWindowSettings("UpdateInformationView"));
            this._alreadyProcessed = true;
        }
        #region Fields

        /// <summary>
        /// Version strings of the last offered update, read by AuBackendDownloadingFailed; empty
        /// until an update has been offered.
        /// </summary>
        private string current = string.Empty;
        private string newVer = string.Empty;

        #endregion
        /// <summary>
        /// Unsubscribes itself, then acts on the choice: UpdateImmediately installs now and Skip
        /// stores the offered version; any other result only clears the window field and
        /// _alreadyProcessed, so the next UpdateAvailable shows the window again.
        /// </summary>
        private void UpdateInformationViewModelDeactivated(object sender, DeactivationEventArgs e)
        {
            var viewModel = (UpdateInformationViewModel) sender;
            viewModel.Deactivated -= UpdateInformationViewModelDeactivated;
            switch (viewModel.UpdateResult)
            {
                case UpdateResult.UpdateImmediately:
                    AuBackend.InstallNow();
                    break;
                case UpdateResult.Skip:
                    MarkSkipVersion(AuBackend.Version);
                    break;
            }
            _updateInformationViewModel = null;
            _alreadyProcessed = false;
        }

        /// <summary>
        /// Overwrites the skip file, so only the most recently skipped version is kept.
        /// </summary>
        private static void MarkSkipVersion(string version)
        {
            File.WriteAllText(GetSkipVersionFilePath(), version);
        }

        /// <summary>
        /// Returns null when no skip file exists, otherwise its whole text.
        /// </summary>
        private string GetSkipVersion()
        {
            FileName path = GetSkipVersionFilePath();
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllText(path);
        }

        private static FileName GetSkipVersionFilePath()
        {
            return PathManager.ConfigDirectory.CombineFile("UpdateSkipVersion");
        }

        /// <summary>
        /// Removes the skip file if present; called before each user-requested check.
        /// </summary>
        private static void DeleteSkipVersion()
        {
            FileName path = GetSkipVersionFilePath();
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Rebuilds the process's arguments without the executable path at index 0, each wrapped in
        /// double quotes and separated by single spaces, e.g. { app.exe, a, b c } gives "a" "b c";
        /// with no arguments it returns an empty string.
        /// </summary>
        private static string GetArguments()
        {
            string[] args = Environment.GetCommandLineArgs();
            int length = args.Length;
            if (length == 1)
            {
                return string.Empty;
            }
            // A single argument is quoted directly, e.g. file.txt becomes "file.txt".
            if (length == 2)
            {
                return "\"" + args[1] + "\"";
            }
            var builder = new StringBuilder();
            for (int i = 1; i < length; i++)
            {
                builder.Append("\"");
                builder.Append(args[i]);
                builder.Append("\"");
                builder.Append(" ");
            }
            // Drops the space left after the last argument.
            builder.Remove(builder.Length - 1, 1);
            return builder.ToString();
        }
        #endregion
    }
}
