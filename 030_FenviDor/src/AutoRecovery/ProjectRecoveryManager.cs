/*
 * Scans the auto-recover folder for per-project recovery data and, when asked, walks the user
 * through each recoverable project. TryLoadProjects must run first, because it fills the
 * dictionary and sets the checked flag, and Recover throws without it. For each recoverable entry,
 * Recover shows a modal dialog. Accepting backs the project up to a zip and then restores it,
 * while declining only makes a quick backup. Each entry handled in Recover is disposed by the path
 * it takes, and the last one restored successfully is reopened through the project service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.Project;
using FenviDor.View;

namespace AutoRecovery
{
    internal class ProjectRecoveryManager
    {
        private readonly IDependencyResolver _resolver;
        private readonly IHmiProjectService _projectService;
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IWindowManager _windowManager;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Set only when TryLoadProjects finds the auto-recover folder. A missing folder leaves it
        /// false, so a later Recover throws.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// Keyed by the bare directory name, not the full path. Holds every entry whose config
        /// loaded, recoverable or not; entries whose config fails to load are disposed and left
        /// out.
        /// </summary>
        private Dictionary<string, ProjectRecover> _recoverDict;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProjectRecoveryManager([NotNull] IDependencyResolver resolver,
            [NotNull] IHmiProjectService projectService,
            [NotNull] IMessageService messageService,
            [NotNull] IStringParser stringParser,
            [NotNull] IWindowManager windowManager,
            [NotNull] ILoggingService loggingService)
        {
            // Each dependency is rejected at construction instead of failing later, midway through
            // the recovery flow.
            if (resolver == null) throw new ArgumentNullException("resolver");
            if (projectService == null) throw new ArgumentNullException("projectService");
            if (messageService == null) throw new ArgumentNullException("messageService");
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            if (windowManager == null) throw new ArgumentNullException("windowManager");
            if (loggingService == null) throw new ArgumentNullException("loggingService");
            _resolver = resolver;
            _projectService = projectService;
            _messageService = messageService;
            _stringParser = stringParser;
            _windowManager = windowManager;
            _loggingService = loggingService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryLoadProjects()
        {
            // With no folder there is nothing to scan, and this return leaves the checked flag
            // unset.
            if (!Directory.Exists(RecoveryPaths.AutoRecoverPath))
            {
                return false;
            }
            var projectDirs = Directory.EnumerateDirectories(RecoveryPaths.AutoRecoverPath).ToList();
            // A new dictionary is built on each call, sized to the number of subfolders found.
            _recoverDict = new Dictionary<string, ProjectRecover>(projectDirs.Count);
            var hasRecoverProject = false;
            // Only the last path segment of each subfolder is passed on, and it serves both as the
            // LoadConfig argument and as the dictionary key.
            foreach (var projectDir in projectDirs.Select(d => new DirectoryInfo(d).Name))
            {
                // A folder whose config fails to load has already been logged and disposed, and it
                // does not count toward the result.
                if (!CheckProjectDir(projectDir))
                {
                    continue;
                }
                // The result becomes true as soon as at least one loaded entry reports itself
                // recoverable.
                hasRecoverProject = true;
            }
            _isChecked = true;
            return hasRecoverProject;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckProjectDir([NotNull] string projectDir)
        {
            // A fresh instance is resolved per folder, so the failure branch below must dispose
            // it.
            var projectRecover = _resolver.Resolve<ProjectRecover>();
            try
            {
                projectRecover.LoadConfig(projectDir);
            }catch(LoadAutoRecoverConfigException e)
            {
                projectRecover.Dispose();
                _loggingService.Error("Load auto recover config faild.",e);
                return false;
            }
            // Added before the recoverability check, so entries that load but cannot be recovered
            // still sit in the dictionary. Recover filters them again.
            _recoverDict.Add(projectDir, projectRecover);
            return projectRecover.IsRecoverable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Recover()
        {
            if(!_isChecked)
            {
                throw new InvalidOperationException("You must check for recovering first.");
            }

            // ToList takes a snapshot of the recoverable entries before any dialog is shown.
            var list = _recoverDict.Values.Where(r=>r.IsRecoverable()).ToList();
            // The loop runs RecoverProject once for every recoverable entry, so each project gets its
            // own dialog and is backed up, restored or discarded. The last restored project is opened.
            ProjectRecover restored = null;
            foreach (var r in list)
            {
                if (RecoverProject(r))
                {
                    restored = r;
                }
            }
            if (restored == null)
            {
                return;
            }
            LoadProject(restored);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RecoverProject([NotNull] ProjectRecover projectRecover)
        {
            var config = projectRecover.Config;

            // The dialog shows the name, location and saved time from the loaded config, and its
            // title comes from a resource string.
            var viewModel = new RecoveringInformationViewModel(config.ProjectName, config.ProjectLocation,
                config.SavedTime)
            {
                DisplayName = _stringParser.Parse("${res:AutoRecover_RecoverViewTitle}")
            };
            // Modal: execution waits here until the user closes the dialog, and only then is its
            // DoRecover answer read.
            _windowManager.ShowDialog(viewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(400));
            if (viewModel.DoRecover == false)
            {
                // A declined project yields false, even when its quick backup succeeds, so it is
                // never opened as a restored one.
                return DoNotRecover(projectRecover);
            }
            return DoRecover(projectRecover);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DoRecover(ProjectRecover projectRecover)
        {
            string zipFileName;
            // The backup must succeed before any restore is tried. On failure ChooseSaveTargetFile
            // has already disposed the instance, which is why this early return sits outside the
            // try whose finally disposes.
            if (!ChooseSaveTargetFile(projectRecover,out zipFileName))
            {
                return false;
            }
            try
            {
                projectRecover.Recover();
                _messageService.ShowMessage(_stringParser.Parse("${res:AutoRecover_RecoverSuccessful}"), _stringParser.Parse("${res:AutoRecover_CommonCaption}"));
                return true;
            }catch (ProjectRecoverException ex)
            {
                _messageService.ShowHandledException(ex, _stringParser.Format("${res:AutoRecover_RecoverFailedMessage}",
                    new object[] { zipFileName }));
                // After a failed restore, the backup zip is opened through the shell so the user
                // can still reach it.
                Process.Start(zipFileName);
                return false;
            }
            finally
            {
                projectRecover.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ChooseSaveTargetFile([NotNull] ProjectRecover projectRecover,out string zipFileName)
        {
            var config = projectRecover.Config;
            // The zip goes into the backup folder under a name built from the project name. The
            // out value is assigned before the try, so the caller holds it even when the backup
            // fails.
            zipFileName = Path.Combine(RecoveryPaths.BackupPath, RecoveryPaths.GetBackupFileName(config.ProjectName));
            try
            {
                projectRecover.Backup(zipFileName);
                    return true;
            }catch (ProjectRecoverException e)
            {
                projectRecover.Dispose();
                _messageService.ShowHandledException(e, _stringParser.Parse("${res:AutoRecover_BackupProjectFailed}"));
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DoNotRecover(ProjectRecover projectRecover)
        {
            try
            {
                var config = projectRecover.Config;
                // Uses the recovered-project file name, not the backup name that
                // ChooseSaveTargetFile builds.
                var zipFileName = Path.Combine(RecoveryPaths.BackupPath, RecoveryPaths.GetRecoveredProjectFileName(config.ProjectName));
                projectRecover.QuicklyBackup(zipFileName);
                return false;
            }
            catch (ProjectRecoverException e)
            {
                // A failed quick backup is only logged, with no dialog shown to the user.
                _loggingService.Error("Backup recovered project faile.", e);
                return false;
            }
            finally
            {
                projectRecover.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadProject([NotNull] ProjectRecover project)
        {
            var config = project.Config;
            try
            {
                // Opens the project by its stored location and name. A load failure is shown to
                // the user and not rethrown.
                _projectService.LoadProject(config.ProjectLocation, config.ProjectName);
            }
            catch (ProjectLoadException e)
            {
                _messageService.ShowHandledException(e,_stringParser.Parse("${res:OpenProjectFailedCaption}"));
            }
        }
    }
}
