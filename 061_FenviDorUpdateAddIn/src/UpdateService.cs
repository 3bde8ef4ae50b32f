/*
 * Holds one static AutomaticUpdater shared by the add-in and keeps its user-visible texts
 * localized. The static constructor fills the Translation strings from resource keys and fills
 * them again whenever the host language changes. The updater is reached through the
 * AutomaticUpdater property, where CheckForUpdateMenuItem registers itself as its menu item and
 * WyUpdateService reads ClosingForInstall. The class also holds a close-now handler and an
 * argument builder matching those in AutoUpdateService.
 */
#region

using System;
using System.Text;
using ICSharpCode.Core;
using Torvoto.Annotations;
using FenviDor.Project;
using FenviDor.Update.AddIn.Update;

using wyDay.Controls;

#endregion

namespace FenviDor.Update.AddIn
{
    public static class UpdateService
    {
        #region Constants and Fields

        /// <summary>
        /// Static field initializers run before the static constructor body, so the updater exists
        /// when Translate first fills its texts.
        /// </summary>
        private static readonly AutomaticUpdater _automaticUpdater = new AutomaticUpdater();

        #endregion

        /// <summary>
        /// Runs once, before UpdateService is first used; from then on the LanguageChanged handler
        /// keeps the texts in step with the selected language.
        /// </summary>
        static UpdateService()
        {
            Translate();
            ResourceService.LanguageChanged += ResourceService_LanguageChanged;
        }

        #region Properties

        /// <summary>
        /// Never null: the field is readonly and assigned once during type initialization.
        /// </summary>
        [NotNull]
        public static AutomaticUpdater AutomaticUpdater
        {
            get
            {
                return _automaticUpdater;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Re-reads every text, so updater menus and dialogs follow a language change without a
        /// restart.
        /// </summary>
        private static void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            Translate();
        }

        /// <summary>
        /// Refuses to close while CanCloseCurrentProject returns false and shows a localized
        /// message; otherwise clears the layout-store flag so StoreLayoutHandler.IsStore reports
        /// false, then shuts the WPF application down.
        /// </summary>
        private static void AutomaticUpdaterCloseAppNow(object sender, EventArgs e)
        {
            if (!FsProjectService.CanCloseCurrentProject())
            {
                MessageService.ShowMessage(StringParser.Parse("${res:HasUnSavedDataWhenCloseApplication}"),
                                           StringParser.Parse("${res:CloseApplicationCaption}"));
                return;
            }

            StoreLayoutHandler.IsStoreInternal = false;
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Same quoting as AutoUpdateService.GetArguments: every argument after the executable
        /// path, each in double quotes and joined by single spaces, e.g. { app.exe, a, b } gives
        /// "a" "b"; an empty string when there are none.
        /// </summary>
        private static String GetArguments()
        {
            string[] args = Environment.GetCommandLineArgs();
            int length = args.Length;
            if (length == 1)
            {
                return String.Empty;
            }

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

            // Removes the space left after the last argument.
            builder.Remove(builder.Length - 1, 1);
            return builder.ToString();
        }

        /// <summary>
        /// Each Translation property is filled from the ${res:...} key of the same name, covering
        /// menu captions, buttons, titles and status texts.
        /// </summary>
        private static void Translate()
        {
            _automaticUpdater.Translation.CheckForUpdatesMenu = StringParser.Parse("${res:CheckForUpdatesMenu}");
            _automaticUpdater.Translation.DownloadUpdateMenu = StringParser.Parse("${res:DownloadUpdateMenu}");
            _automaticUpdater.Translation.InstallUpdateMenu = StringParser.Parse("${res:InstallUpdateMenu}");
            _automaticUpdater.Translation.CancelUpdatingMenu = StringParser.Parse("${res:CancelUpdatingMenu}");
            _automaticUpdater.Translation.CancelCheckingMenu = StringParser.Parse("${res:CancelCheckingMenu}");
            _automaticUpdater.Translation.HideMenu = StringParser.Parse("${res:HideMenu}");
            _automaticUpdater.Translation.ViewChangesMenu = StringParser.Parse("${res:ViewChangesMenu}");
            _automaticUpdater.Translation.PrematureExitTitle = StringParser.Parse("${res:PrematureExitTitle}");
            _automaticUpdater.Translation.PrematureExitMessage = StringParser.Parse("${res:PrematureExitMessage}");
            _automaticUpdater.Translation.StopChecking = StringParser.Parse("${res:StopChecking}");
            _automaticUpdater.Translation.StopDownloading = StringParser.Parse("${res:StopDownloading}");
            _automaticUpdater.Translation.StopExtracting = StringParser.Parse("${res:StopExtracting}");
            _automaticUpdater.Translation.TryAgainLater = StringParser.Parse("${res:TryAgainLater}");
            _automaticUpdater.Translation.TryAgainNow = StringParser.Parse("${res:TryAgainNow}");
            _automaticUpdater.Translation.ViewError = StringParser.Parse("${res:ViewError}");
            _automaticUpdater.Translation.CloseButton = StringParser.Parse("${res:CloseButton}");
            _automaticUpdater.Translation.ErrorTitle = StringParser.Parse("${res:ErrorTitle}");
            _automaticUpdater.Translation.UpdateNowButton = StringParser.Parse("${res:UpdateNowButton}");
            _automaticUpdater.Translation.ChangesInVersion = StringParser.Parse("${res:ChangesInVersion}");
            _automaticUpdater.Translation.FailedToCheck = StringParser.Parse("${res:FailedToCheck}");
            _automaticUpdater.Translation.FailedToDownload = StringParser.Parse("${res:FailedToDownload}");
            _automaticUpdater.Translation.FailedToExtract = StringParser.Parse("${res:FailedToExtract}");
            _automaticUpdater.Translation.Checking = StringParser.Parse("${res:Checking}");
            _automaticUpdater.Translation.Downloading = StringParser.Parse("${res:Downloading}");
            _automaticUpdater.Translation.Extracting = StringParser.Parse("${res:Extracting}");
            _automaticUpdater.Translation.UpdateAvailable = StringParser.Parse("${res:UpdateAvailable}");
            _automaticUpdater.Translation.InstallOnNextStart = StringParser.Parse("${res:InstallOnNextStart}");
            _automaticUpdater.Translation.AlreadyUpToDate = StringParser.Parse("${res:AlreadyUpToDate}");
            _automaticUpdater.Translation.SuccessfullyUpdated = StringParser.Parse("${res:SuccessfullyUpdated}");
            _automaticUpdater.Translation.UpdateFailed = StringParser.Parse("${res:UpdateFailed}");
        }

        #endregion
    }
}
