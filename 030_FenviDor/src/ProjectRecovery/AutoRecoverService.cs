/*
 * Finds crash-recovery data left under the auto-recover root, asks the user about each project
 * whether to restore it, and then opens a restored project. CheckForRecovery must run first. It
 * loads one ProjectRecover per subdirectory into a shared dictionary and sets the flag that
 * Recover demands. Recover then walks the entries whose recovery directory still exists. Each is
 * either restored, with RecoverProject writing a copy and Recover applying it, or declined and
 * backed up, and its recovery directory is removed either way. Only projects whose restore
 * succeeded can be handed to the project service for loading.
 */
namespace ProjectRecovery
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;

    using Caliburn.Micro;

    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Hmi.AutoRecover;
    using FenviDor.Hmi.Project;
    using FenviDor.View;

    using AutoRecoverPaths;
    using ProjectModels;
    using RecoveryModels;

    /// <summary>
    /// 自动恢复服务。
    /// </summary>
    internal class AutoRecoverService
    {
        private readonly IDependencyResolver resolver;

        private readonly IHmiProjectService projectService;

        private readonly IMessageService messageService;

        private readonly IStringParser stringParser;

        private readonly IWindowManager windowManager;

        private readonly ILoggingService loggingService;

        /// <summary>
        /// Set only at the end of a full scan in CheckForRecovery. When the auto-recover root is
        /// missing it stays false, so a following Recover call throws.
        /// </summary>
        private bool isRecoverChecked;

        /// <summary>
        /// Keyed by subdirectory name, not full path, and rebuilt on each CheckForRecovery call
        /// before Recover reads it. Entries whose configuration failed to load are never added.
        /// </summary>
        private Dictionary<string, ProjectRecover> projectRecovers;

        /// <summary>
        /// 初始化 <see cref="AutoRecoverService"/> 类的新实例。
        /// </summary>
        /// <param name="resolver">依赖注入容器解析器 <see cref="IDependencyResolver"/>。</param>
        /// <param name="projectService">HMI项目服务。</param>
        /// <param name="messageService">消息服务。</param>
        /// <param name="stringParser">字符串解析工具。</param>
        /// <param name="windowManager">窗口管理器。</param>
        /// <param name="loggingService">日志服务。</param>
        public AutoRecoverService(
            [NotNull]IDependencyResolver resolver,
            [NotNull]IHmiProjectService projectService,
            [NotNull]IMessageService messageService,
            [NotNull] IStringParser stringParser,
            [NotNull] IWindowManager windowManager,
            [NotNull] ILoggingService loggingService)
        {
            #region Contract

            // Each of the six dependencies is required, and the first null one aborts construction
            // with its parameter name.
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            if (projectService == null)
            {
                throw new ArgumentNullException("projectService");
            }

            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if (windowManager == null)
            {
                throw new ArgumentNullException("windowManager");
            }

            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            #endregion

            this.resolver = resolver;
            this.projectService = projectService;
            this.messageService = messageService;
            this.stringParser = stringParser;
            this.windowManager = windowManager;
            this.loggingService = loggingService;
        }

        /// <summary>
        /// 检查是否可以从上次异常关闭而恢复。
        /// </summary>
        /// <returns>如果需要恢复，则返回 true，否则返回 false。</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "暂不清楚Directory.EnumerateDirectories所能抛出的异常类型。")]
        public bool CheckForRecovery()
        {
            if (!Directory.Exists(BackupPaths.ConfigAutoRecoverRoot))
            {
                return false;
            }

            // Materialized so that its count can size the dictionary created next.
            List<string> directories = Directory.EnumerateDirectories(BackupPaths.ConfigAutoRecoverRoot).ToList();

            // A new dictionary per call discards any entries left from an earlier check.
            this.projectRecovers = new Dictionary<string, ProjectRecover>(directories.Count);

            bool toRecover = false;
            // Only the last path segment is passed on, so a path ending in "\ProjA" yields "ProjA"
            // as both the LoadConfiguration argument and the dictionary key. Names within one
            // parent directory are unique, so Add meets no duplicate.
            foreach (var item in directories.Select(directory => new DirectoryInfo(directory).Name))
            {
                // The loop does not stop at the first hit, so every subdirectory is loaded for
                // Recover, and the result is true if any one of them reports an existing recovery
                // directory.
                if (this.CheckAndLoadAutoRecoverConfigFromDirectory(item))
                {
                    toRecover = true;
                }
            }

            this.isRecoverChecked = true;

            return toRecover;
        }

        private bool CheckAndLoadAutoRecoverConfigFromDirectory(string directory)
        {
            ProjectRecover projectRecover = this.resolver.Resolve<ProjectRecover>();

            try
            {
                // On LoadAutoRecoverConfigException the directory is deleted and the error logged,
                // so the next scan no longer sees it; other exception types escape to
                // CheckForRecovery's caller.
                projectRecover.LoadConfiguration(directory);
            }
            catch (LoadAutoRecoverConfigException ex)
            {
                projectRecover.RemoveProjectRecoverDirectory();
                this.loggingService.Error("Load auto recover config faild.", ex);
                return false;
            }

            // Added even when the recovery directory is absent; Recover filters such entries out
            // again.
            this.projectRecovers.Add(directory, projectRecover);

            return projectRecover.IsRecoverDirectoryExists();
        }

        /// <summary>
        /// 从上次异常关闭而恢复。
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "暂不清楚Directory.EnumerateDirectories所能抛出的异常类型。")]
        public void Recover()
        {
            if (!this.isRecoverChecked)
            {
                throw new InvalidOperationException("You must check for recovering first.");
            }

            // Existence is tested again here, so entries loaded without a recovery directory get
            // no prompt.
            var recovers = this.projectRecovers.Values.Where(projectRecover => projectRecover.IsRecoverDirectoryExists()).ToList();
            // Where runs DoRecover on every entry in order, so each project gets its own prompt;
            // the last restored project is loaded, and none restored means nothing is loaded.
            var restored = recovers.Where(this.DoRecover).ToList();
            if (restored.Count > 0)
            {
                this.LoadProjectForRecover(restored[restored.Count - 1]);
            }
        }

        private bool DoRecover(ProjectRecover recover)
        {
            ProjectInfo metaInfo = recover.RecoveringMetaInfo;

            RecoveringInformationViewModel viewModel =
                new RecoveringInformationViewModel(metaInfo.ProjectName, metaInfo.ProjectLocation, metaInfo.SavedTime);
            viewModel.DisplayName = this.stringParser.Parse("${res:AutoRecover_RecoverViewTitle}");
            this.windowManager.ShowDialog(viewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(400));
            bool? toRecover = viewModel.DoRecover;

            // Only an explicit false declines; a null result, like true, goes on to
            // RestoreProject.
            if (toRecover == false)
            {
                return this.DoNotRecover(recover);
            }

            return this.RestoreProject(recover);
        }

        private bool RestoreProject(ProjectRecover recover)
        {
            string projectFilePath;
            // A copy of the project is written first. If that fails, RecoverProject has already
            // removed the recovery directory, and returning before the try skips the finally
            // below.
            if (!this.RecoverProject(recover, out projectFilePath))
            {
                return false;
            }

            try
            {
                recover.Recover();

                this.messageService.ShowMessage(
                    this.stringParser.Parse("${res:AutoRecover_RecoverSuccessful}"),
                    this.stringParser.Parse("${res:AutoRecover_CommonCaption}"));

                return true;
            }
            catch (ProjectRecoverException ex)
            {
                // The failure message names the copy written by RecoverProject, and the same path
                // is then passed to Process.Start.
                this.messageService.ShowHandledException(ex, this.stringParser.Format("${res:AutoRecover_RecoverFailedMessage}", projectFilePath));
                Process.Start(projectFilePath);
                return false;
            }
            finally
            {
                // Runs after success, after ProjectRecoverException and after any other exception,
                // so the next scan no longer finds this project.
                recover.RemoveProjectRecoverDirectory();
            }
        }

        private bool RecoverProject(ProjectRecover recover, out string projectFilePath)
        {
            ProjectInfo metaInfo = recover.RecoveringMetaInfo;
            // Assigned before the try so the out value is set whether or not the copy succeeds.
            projectFilePath = Path.Combine(BackupPaths.DocumentBackupRoot, BackupPaths.GetOriginalFileName(metaInfo.ProjectName));
            try
            {
                recover.RecoverProject(projectFilePath);
                return true;
            }
            catch (ProjectRecoverException ex)
            {
                recover.RemoveProjectRecoverDirectory();
                this.messageService.ShowHandledException(ex, this.stringParser.Parse("${res:AutoRecover_BackupProjectFailed}"));
                return false;
            }
        }

        private bool DoNotRecover(ProjectRecover projectRecover)
        {
            try
            {
                ProjectInfo metaInfo = projectRecover.RecoveringMetaInfo;
                // Declined projects are backed up under BackupPaths.GetRecoveredFileName, while
                // restores write under GetOriginalFileName; both paths sit in DocumentBackupRoot.
                string backupoLocation = Path.Combine(BackupPaths.DocumentBackupRoot, BackupPaths.GetRecoveredFileName(metaInfo.ProjectName));
                projectRecover.BackupProject(backupoLocation);
                return false;
            }
            catch (ProjectRecoverException ex)
            {
                this.loggingService.Error("Backup recovered project faile.", ex);
                // A failed backup is only logged, and like any declined project it is not loaded
                // in Recover.
                return false;
            }
            finally
            {
                // Removes the recovery directory whether or not the backup succeeded.
                projectRecover.RemoveProjectRecoverDirectory();
            }
        }

        private void LoadProjectForRecover(ProjectRecover recover)
        {
            ProjectInfo metaInfo = recover.RecoveringMetaInfo;
            try
            {
                // Loads from the location and name recorded in the metadata, not from the copy
                // written under DocumentBackupRoot.
                this.projectService.LoadProject(metaInfo.ProjectLocation, metaInfo.ProjectName);
            }
            catch (ProjectLoadException ex)
            {
                // Only ProjectLoadException is caught and shown; other exceptions reach the caller
                // of Recover.
                this.messageService.ShowHandledException(ex, this.stringParser.Parse("${res:OpenProjectFailedCaption}"));
            }
        }
    }
}
