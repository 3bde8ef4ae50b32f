/*
 * Finds leftover auto-recover data and walks the user through recovering or discarding each
 * project, then opens one recovered project. CheckForRecovery must run first: it builds one
 * AutoRecoverManager per subdirectory of the auto-recover directory and keeps them in a
 * dictionary. Recover then prompts for every manager that needs recovery. Each answer leads either
 * to backing up the original and restoring it, or to exporting the recover data aside. The recover
 * directory is cleaned on every path.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.Project;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using FenviDor.View;
using ProjectPaths;
using ProjectRecovery;
using RecoveryInfo;

namespace ProjectAutoRecovery
{
    internal class ProjectRecoveryService
    {
        private readonly IDependencyResolver _resolver;
        private readonly IHmiProjectService _projectService;
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IWindowManager _windowManager;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Set only when CheckForRecovery finds the auto-recover directory, so Recover throws if
        /// that directory was missing.
        /// </summary>
        private bool _checkedForRecovery;
        /// <summary>
        /// Keyed by subdirectory name and null until CheckForRecovery runs; a second call replaces
        /// it with a fresh dictionary.
        /// </summary>
        private Dictionary<string, AutoRecoverManager> _recoverManagers;

        public ProjectRecoveryService([NotNull] IDependencyResolver resolver, [NotNull] IHmiProjectService projectService, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser, [NotNull] IWindowManager windowManager, [NotNull] ILoggingService loggingService)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");
            if (projectService == null)
                throw new ArgumentNullException("projectService");
            if (messageService == null)
                throw new ArgumentNullException("messageService");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (windowManager == null)
                throw new ArgumentNullException("windowManager");
            if (loggingService == null)
                throw new ArgumentNullException("loggingService");

            // After the checks above, every injected field is non-null for the life of the
            // service.
            _resolver = resolver;
            _projectService = projectService;
            _messageService = messageService;
            _stringParser = stringParser;
            _windowManager = windowManager;
            _loggingService = loggingService;
        }

        public bool CheckForRecovery()
        {
            if (!Directory.Exists((string)RecoveryPaths.AutoRecoverDirectory))
                return false;

            List<string> list = Enumerable.ToList(Directory.EnumerateDirectories((string)RecoveryPaths.AutoRecoverDirectory));

            // Entries whose config fails to load are never added, so Count is only an upper bound.
            _recoverManagers = new Dictionary<string, AutoRecoverManager>(list.Count);

            bool needRecover = false;
            // Every directory is loaded even after one reports a need, so the dictionary is
            // complete before Recover filters it.
            foreach (string item in Enumerable.Select(list, path => new DirectoryInfo(path).Name))
            {
                if (!this.LoadRecoverManager(item))
                    continue;
                needRecover = true;
            }

            this._checkedForRecovery = true;
            return needRecover;
        }

        private bool LoadRecoverManager(string directoryName)
        {
            // A new manager is resolved per directory and bound to it by Initialize.
            AutoRecoverManager projectRecover = this._resolver.Resolve<AutoRecoverManager>();
            try
            {
                projectRecover.Initialize(directoryName);
            }
            catch (LoadAutoRecoverConfigException ex)
            {
                // An unreadable config is discarded together with its directory and logged, and
                // the loop continues with the next directory.
                projectRecover.CleanRecoverDirectory();
                this._loggingService.Error("Load auto recover config faild.", ex);
                return false;
            }
            // Directory names within one parent are unique, so Add does not meet a duplicate key
            // here.
            this._recoverManagers.Add(directoryName, projectRecover);
            return projectRecover.GetNeedRecover();
        }

        public void Recover()
        {
            if (!this._checkedForRecovery)
                throw new InvalidOperationException("You must check for recovering first.");
            // GetNeedRecover is read once, before any prompt, so cleaning during the prompts does
            // not change which managers are in the list.
            List<AutoRecoverManager> list = Enumerable.ToList(Enumerable.Where(this._recoverManagers.Values, projectRecover => projectRecover.GetNeedRecover()));
            // PromptRecover is evaluated for every entry, so each project is prompted once in
            // list order, and index is the position of the last true result. No true results
            // give -1, and nothing is loaded.
            int index = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (this.PromptRecover(list[i]))
                    index = i;
            }
            if (index < 0)
            {
                return;
            }
            // Example: A restored, B declined, C's restore failing gives index 0, so A is opened.
            this.LoadRecoveredProject(list[index]);
        }

        private bool PromptRecover(AutoRecoverManager projectRecover)
        {
            RecoverInformation information = projectRecover.Config;
            // The dialog shows the saved project's name, location and save time from the manager's
            // config.
            RecoveringInformationViewModel recoverViewModel = new RecoveringInformationViewModel(information.ProjectName, information.ProjectLocation, information.SavedTime);
            recoverViewModel.DisplayName = this._stringParser.Parse("${res:AutoRecover_RecoverViewTitle}");
            _windowManager.ShowDialog(recoverViewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(400.0));
            bool? doRecover = recoverViewModel.DoRecover;
            // Only an explicit false declines; true and null (no choice recorded) both go on to
            // RecoverProject.
            if (doRecover == false)
                return this.DoNotRecover(projectRecover);
            return this.RecoverProject(projectRecover);
        }

        private bool RecoverProject(AutoRecoverManager projectRecover)
        {
            string backupPath;
            // No restore is tried without a backup of the current project; the backup path cleans
            // the directory itself on failure.
            if (!this.BackupOriginalProject(projectRecover, out backupPath))
                return false;
            try
            {
                projectRecover.Recover();
                this._messageService.ShowMessage(this._stringParser.Parse("${res:AutoRecover_RecoverSuccessful}"), this._stringParser.Parse("${res:AutoRecover_CommonCaption}"));
                return true;
            }
            catch (ProjectRecoverException ex)
            {
                // The message is formatted with the backup path so the user knows where the
                // original project was kept.
                this._messageService.ShowHandledException(ex, this._stringParser.Format("${res:AutoRecover_RecoverFailedMessage}", new object[1]
                {
                    backupPath
                }));
                // Process.Start is handed the backup location, so the user sees the preserved
                // original after a failed restore.
                Process.Start(backupPath);
                return false;
            }
            finally
            {
                // Reached only after a successful backup, so together with BackupOriginalProject's
                // catch the directory is cleaned once on each path.
                projectRecover.CleanRecoverDirectory();
            }
        }

        private bool BackupOriginalProject(AutoRecoverManager projectRecover, out string backupPath)
        {
            RecoverInformation information = projectRecover.Config;
            // backupPath is assigned before the try, so the out value is set even when the backup
            // fails.
            backupPath = Path.Combine((string)RecoveryPaths.BackupDirectory, RecoveryPaths.CreateOriginalBackupName(information.ProjectName));
            try
            {
                projectRecover.BackupProject(backupPath);
                return true;
            }
            catch (ProjectRecoverException ex)
            {
                projectRecover.CleanRecoverDirectory();
                this._messageService.ShowHandledException(ex, this._stringParser.Parse("${res:AutoRecover_BackupProjectFailed}"));
                return false;
            }
        }

        private bool DoNotRecover(AutoRecoverManager projectRecover)
        {
            try
            {
                RecoverInformation information = projectRecover.Config;
                // The unrecovered data is exported beside the original backups under a separate
                // "recovered" backup name.
                string newProjectRecordFileName = Path.Combine((string)RecoveryPaths.BackupDirectory, RecoveryPaths.CreateRecoveredBackupName(information.ProjectName));
                projectRecover.ExportRecoverData(newProjectRecordFileName);
                // A declined project always yields false, so Recover never opens it.
                return false;
            }
            catch (ProjectRecoverException ex)
            {
                this._loggingService.Error("Backup recovered project faile.", ex);
                // A failed export is only logged, and like any declined project it is not loaded
                // by Recover.
                return false;
            }
            finally
            {
                projectRecover.CleanRecoverDirectory();
            }
        }

        private void LoadRecoveredProject(AutoRecoverManager projectRecover)
        {
            RecoverInformation information = projectRecover.Config;
            try
            {
                // The project is opened from the location and name stored in its recover config.
                this._projectService.LoadProject(information.ProjectLocation, information.ProjectName);
            }
            catch (ProjectLoadException ex)
            {
                // A load failure is shown to the user and not rethrown, so Recover returns
                // normally either way.
                this._messageService.ShowHandledException(ex, this._stringParser.Parse("${res:OpenProjectFailedCaption}"));
            }
        }
    }
}
