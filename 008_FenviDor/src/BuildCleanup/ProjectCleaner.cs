/*
 * Clears a project's compiled output and temp folders, reporting progress to the build message
 * pad. Clean is the interactive entry point: it sets IsCleaning, clears old messages, activates
 * the output pad, optionally asks for confirmation, then hands the directory work to the static
 * CleanBuildFolders, which can also be called without that dialog flow. Every return path of Clean
 * puts IsCleaning back to false. Only a run that finishes without exceptions sets
 * FsProjectService.IsExecuteClear.
 */
using ProjectPacking;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Operations;
using FenviDor.Project;
using FenviDor.Utility;
using System;
using System.IO;

namespace BuildCleanup
{
    /// <summary>
    /// 清除编译结果操作
    /// </summary>
    internal class ProjectCleaner : ICleanOperation
    {
        /// <summary>
        /// All four services are required, and a null one throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public ProjectCleaner([NotNull] IBuildMessageService buildMessageService, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser,[NotNull] IFileSystem fileSystem)
        {
            if (buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }


            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            this._buildMessageService = buildMessageService;
            this._messageService = messageService;
            this._stringParser = stringParser;
            this._fileSystem = fileSystem;
        }

        private readonly IBuildMessageService _buildMessageService;

        private readonly IMessageService _messageService;

        private readonly IStringParser _stringParser;
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// True only while Clean is running; it can be read from outside, but only this class sets
        /// it.
        /// </summary>
        private bool _isCleaning = false;

        public bool IsCleaning
        {
            get
            {
                return this._isCleaning;
            }
            private set
            {
                this._isCleaning = value;
            }
        }

        /// <summary>
        /// 清除编译结果
        /// </summary>
        public void Clean(DirectoryName projectDirectory, bool askConfirmation)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            IsCleaning = true;
            // Old messages are cleared first so that the pad shows only this run's output.
            this._buildMessageService.Clear();

            try
            {
                //激活输出面板
                ProjectPacker.ActivateOutputPad(this._buildMessageService);
            }
            catch (Exception)
            {
                // If the pad cannot be activated, cleaning stops here before anything is deleted.
                this._messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                this.IsCleaning = false;
                return;
            }

            // The question is asked only when askConfirmation is true; declining returns before
            // any folder or cache is touched.
            if (askConfirmation && !this._messageService.AskQuestion(this._stringParser.Parse("${res:Build.ClearData}"), this._stringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}")))
            {
                this.IsCleaning = false;
                return;
            }

            try
            {
                // The shared string-table cache is emptied before the folders, so it is already
                // empty even if the folder work then fails.
                UsefulExtension.UsedStringTableDic.Clear();
                CleanBuildFolders(projectDirectory, this._stringParser, this._buildMessageService,_fileSystem);
            }
            catch (IOException ex)
            {
                // IOException is shown as handled and logged as a failed clean without rethrowing;
                // any other exception resets the flag and propagates.
                this._messageService.ShowHandledException(ex, null);
                this._buildMessageService.AppendLine(this._stringParser.Parse("${res:Build_CleanFailedMessage}"));
                this.IsCleaning = false;
                return;
            }
            catch (Exception)
            {
                this.IsCleaning = false;
                throw;
            }

            this._buildMessageService.AppendLine(this._stringParser.Parse("${res:Build_CleanFinish}"));
            this.IsCleaning = false;

            // Reached only after CleanBuildFolders returns normally.
            FsProjectService.IsExecuteClear = true;
        }

        /// <summary>
        /// 清除编译结果
        /// </summary>
        /// <param name="projectDirectory"></param>
        public static void CleanBuildFolders([NotNull]DirectoryName projectDirectory, [NotNull]IStringParser stringParser, [NotNull]IBuildMessageService buildMessageService, [NotNull] IFileSystem fileSystem)
        {
            // The performance entry is logged before the argument checks. projectDirectory itself
            // is not null-checked here.
            PerfLog.AddPerfLog("Clean Compile Result", LogType.Info);

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if (buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }

            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanBinFolder}"));

            // Build mode 0 takes its output path from PathProvider; every other mode uses the
            // project's Bin folder directly.
            if (FsProjectService.ProjectBuildModeId == 0)
            {
                // 编译源文件
                fileSystem.ClearOrCreateDirectory(PathUtilities.PathProvider.BinDirectory((string)projectDirectory), stringParser);
            }
            else
            {
                // For a project at D:\Work\Demo this gives D:\Work\Demo\Bin.
                fileSystem.ClearOrCreateDirectory(new DirectoryName(Path.Combine((string)projectDirectory, "Bin")), stringParser);
            }

            // Only direct children of the project folder are matched, e.g. Subbin1 or Subbin_A. If
            // the project folder is missing, GetDirectories throws DirectoryNotFoundException, an
            // IOException that Clean reports as a failed clean.
            var subbinDircectoryInfos = new DirectoryInfo((string)projectDirectory).GetDirectories("Subbin*");

            foreach (var subbinDircectoryInfo in subbinDircectoryInfos)
            {
                fileSystem.ClearOrCreateDirectory(new DirectoryName(subbinDircectoryInfo.FullName), stringParser);
            }

            // The project folder is enumerated a second time, here for SubRuntime-prefixed
            // children, and each match is passed to ClearOrCreateDirectory in the same way.
            var subruntimeDirectoryInfos = new DirectoryInfo((string)projectDirectory).GetDirectories("SubRuntime*");

            // 清除工程中的子运行版编译结果
            foreach (var subruntimeDirectoryInfo in subruntimeDirectoryInfos)
            {
                fileSystem.ClearOrCreateDirectory(new DirectoryName(subruntimeDirectoryInfo.FullName), stringParser);
            }

            buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanTempFolder}"));
            // The temp path always comes from PathProvider, whatever the build mode.
            fileSystem.ClearOrCreateDirectory(PathUtilities.PathProvider.TempDirectory((string)projectDirectory), stringParser);

            // Reached only if every directory step above succeeded, so a failure leaves
            // BuildService as it was.
            BuildService.Instance.Reset();
        }
    }
}
