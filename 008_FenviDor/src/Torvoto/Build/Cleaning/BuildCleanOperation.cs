/*
 * Clears a project's build output by emptying or recreating a set of folders under the project
 * directory. Clean sets IsCleaning, clears the build message service and passes it to a helper
 * call, then asks the user to confirm. On a yes it runs the static ClearBuildFolders, which writes
 * progress lines to the build message service and sends every folder through
 * IFileSystem.ClearOrCreateDirectory. Once Clean has set IsCleaning, every exit path resets it to
 * false.
 */
using System;
using System.IO;
using System.Threading;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build;
using FenviDor.Build.Operations;
using QC36f9sCT1VQlVKSQW;

namespace Torvoto.Build.Cleaning {
    internal class BuildCleanOperation : ICleanOperation {
        readonly IBuildMessageService buildMessageService;
        readonly IFileSystem fileSystem;
        readonly IMessageService messageService;
        readonly IStringParser stringParser;
        /// <summary>
        /// Backing field for IsCleaning; true only while Clean is running.
        /// </summary>
        bool isCleaning;
        public BuildCleanOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser, [NotNull] IFileSystem fileSystem) {
            if (buildMessageService == null) {
                throw new ArgumentNullException("buildMessageService");
            }
            if (messageService == null) {
                throw new ArgumentNullException("messageService");
            }
            if (stringParser == null) {
                throw new ArgumentNullException("stringParser");
            }
            if (fileSystem == null) {
                throw new ArgumentNullException("fileSystem");
            }
            this.buildMessageService = buildMessageService;
            this.messageService = messageService;
            this.stringParser = stringParser;
            this.fileSystem = fileSystem;
        }
        /// <summary>
        /// Lets callers see that a clean is in progress; only Clean changes it, through the private
        /// setter.
        /// </summary>
        public bool IsCleaning {
            get {
                return isCleaning;
            }
            private set {
                isCleaning = value;
            }
        }
        public void Clean(Torvoto.DirectoryName projectDirectory) {
            if (projectDirectory == null) {
                throw new ArgumentNullException("projectDirectory");
            }
            // The flag is set before any step that can fail, so each later early return must reset
            // it.
            IsCleaning = true;
            buildMessageService.Clear();
            try {
                // If this call throws anything, the user sees a message, nothing is deleted, and
                // the question below is never asked.
                nlIxeB0Fc4DuBIvGG0.ExliCMH91wrYru7gYM.o5boZy3bHE(buildMessageService);
            }
            catch (System.Exception) {
                messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                IsCleaning = false;
                return;
            }
            // Only a yes answer cleans; a no leaves the files alone and appends no finish line.
            if (messageService.AskQuestion(stringParser.Parse("${res:Build.ClearData}"),
                                           stringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"))) {
                try {
                    ClearBuildFolders(projectDirectory, stringParser, buildMessageService, fileSystem);
                }
                catch (System.Exception ex) when (ex is System.IO.IOException || ex is System.UnauthorizedAccessException) {
                    messageService.ShowHandledException(ex, null);
                    buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanFailedMessage}"));
                    IsCleaning = false;
                    return;
                }
                catch (System.Exception) {
                    IsCleaning = false;
                    throw;
                }
                buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanFinish}"));
            }
            IsCleaning = false;
        }
        /// <summary>
        /// Being public and static, it can run without an instance and without Clean's confirmation
        /// question.
        /// </summary>
        public static void ClearBuildFolders([NotNull] Torvoto.DirectoryName projectDirectory, [NotNull] IStringParser stringParser, [NotNull] IBuildMessageService buildMessageService, [NotNull] IFileSystem fileSystem) {
            if (stringParser == null) {
                throw new System.ArgumentNullException("stringParser");
            }
            if (buildMessageService == null) {
                throw new System.ArgumentNullException("buildMessageService");
            }
            if (fileSystem == null) {
                throw new System.ArgumentNullException("fileSystem");
            }
            buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanBinFolder}"));
            RecreateDirectory(fileSystem, PathHelper.vUCoHlgGiQ((string)projectDirectory), stringParser);
            // Up to three tries, with a one second sleep and a log entry after each failure; a
            // missing Subbin folder counts as success. After a third failure it moves on without
            // throwing, so two failures then a success cost about two seconds.
            for (int attempt = 0; attempt < 3; attempt++) {
                try {
                    Torvoto.DirectoryName subbinDirectory = new Torvoto.DirectoryName(Path.Combine((string)projectDirectory, "Subbin"));
                    if (Directory.Exists((string)subbinDirectory)) {
                        RecreateDirectory(fileSystem, subbinDirectory, stringParser);
                    }
                    break;
                }
                catch (Exception ex) {
                    Thread.Sleep(1000);
                    ICSharpCode.Core.LoggingService.Error("CleanCompileResult Deleted Subbin Failed===>" + ex.ToString());
                }
            }
            // The pattern also matches Subbin itself, so that folder is cleared again here, this
            // time with no retry; only direct children are searched.
            System.IO.DirectoryInfo[] subbinDirectories = new System.IO.DirectoryInfo((string)projectDirectory).GetDirectories("Subbin*");
            if (subbinDirectories != null && subbinDirectories.Length != 0) {
                for (int i = 0; i < subbinDirectories.Length; i++) {
                    var directory = subbinDirectories[i];
                    RecreateDirectory(fileSystem, new Torvoto.DirectoryName(directory.FullName), stringParser);
                }
            }
            // Same handling for direct child folders whose names start with SubRuntime.
            System.IO.DirectoryInfo[] runtimeDirectories = new System.IO.DirectoryInfo((string)projectDirectory).GetDirectories("SubRuntime*");
            if (runtimeDirectories != null && runtimeDirectories.Length != 0) {
                for (int i = 0; i < runtimeDirectories.Length; i++) {
                    var directory = runtimeDirectories[i];
                    RecreateDirectory(fileSystem, new Torvoto.DirectoryName(directory.FullName), stringParser);
                }
            }
            buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanTempFolder}"));
            // The second derived folder is reported under its own message line before it is
            // cleared.
            RecreateDirectory(fileSystem, PathHelper.RIQoCFJDei((string)projectDirectory), stringParser);
        }
        /// <summary>
        /// Single place through which every folder in ClearBuildFolders reaches the file system
        /// service.
        /// </summary>
        static void RecreateDirectory(IFileSystem fileSystem, Torvoto.DirectoryName directory, IStringParser stringParser) {
            fileSystem.ClearOrCreateDirectory(directory, stringParser);
        }
    }
}
