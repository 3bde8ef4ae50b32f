/*
 * Clears a project's build output on request. Clean checks its argument, sets IsCleaning, empties
 * the build message output and activates the output pad, and can ask the user to confirm. It then
 * clears a shared static dictionary and calls the static CleanOutputFolders. That method clears or
 * recreates the bin folder, every top-level Subbin* and SubRuntime* directory and the temp folder,
 * then resets the build service singleton. Progress is written to the build message service as
 * parsed resource strings, and FsProjectService.IsExecuteClear is set only when cleaning succeeds.
 */
using System;
using System.IO;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Operations;
using FenviDor.Project;
using FenviDor.Utility;

using PathUtilities;
using ProjectPacking;

namespace CleanOperations
{
    /// <summary>
    /// 清理操作
    /// </summary>
    internal class CleanOperation : ICleanOperation
    {
        
        /// <summary>
        /// 清除器构造函数
        /// </summary>
        /// <param name="buildMessageService">消息服务</param>
        /// <param name="messageService">消息服务</param>
        /// <param name="stringParser">字符串解析器</param>
        /// <param name="fileSystem">文件系统</param>
        /// <exception cref="ArgumentNullException"></exception>
        public CleanOperation([NotNull] IBuildMessageService buildMessageService, [NotNull]IMessageService messageService,
                        [NotNull] IStringParser stringParser, [NotNull] IFileSystem fileSystem)
        {
            // Each dependency is rejected when null, so the fields can be used later without null
            // checks.
            if(buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }
            
            if(messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }
            
            if(stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if(fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            m_BuildMessageService = buildMessageService;
            m_MessageService = messageService;
            m_StringParser = stringParser;
            m_FileSystem = fileSystem;
        }

        /// <summary>
        /// 指示是否正在清除源文件、可执行文件及其它中间文件的标志
        /// </summary>
        /// <value>如果正在清除，为 <c>true</c>，否则 <c>false</c></value>
        public bool IsCleaning
        {
            get
            {
                return m_IsCleaning;
            }

            private set
            {
                m_IsCleaning = value;
            }
        }

        /// <summary>
        /// 清理
        /// </summary>
        /// <param name="projectDirectory">工程目录</param>
        /// <param name="isShowMessageBox">是否对话框提示</param>
        public  void Clean(DirectoryName projectDirectory, bool isShowMessageBox)
        {
            if(null == projectDirectory)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            // The flag is raised before any user interaction, so callers polling IsCleaning see
            // true while the confirmation question is open.
            IsCleaning = true;
            
            m_BuildMessageService.Clear();
            
            try
            {
                // Any exception from activating the output pad ends the run before anything is
                // deleted: a message is shown and the flag is cleared.
                ProjectPacker.ActivateOutputPad(m_BuildMessageService);
            }
            catch(Exception)
            {
                m_MessageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                IsCleaning = false;
                return;
            }

            // When isShowMessageBox is false, cleaning goes ahead with no prompt; a declined
            // question returns before any folder or dictionary is touched.
            if(isShowMessageBox)
            {
                if(!m_MessageService.AskQuestion(m_StringParser.Parse("${res:Build.ClearData}"), m_StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}")))
                {
                    IsCleaning = false;
                    return;
                }
            }
            
            try
            {
                // The static dictionary is cleared before the folders, so a failure in
                // CleanOutputFolders still leaves it empty.
                UsefulExtension.UsedStringTableDic.Clear();
                
                CleanOutputFolders(projectDirectory, m_StringParser, m_BuildMessageService, m_FileSystem);
                
            }
            catch(Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only IOException and access denial are handled here: the error is shown, a
                // failure line is written to the build output, and the flag is cleared. Other
                // exceptions clear the flag and propagate to the caller.
                m_MessageService.ShowHandledException(ex, null);
                m_BuildMessageService.AppendLine(m_StringParser.Parse("${res:Build_CleanFailedMessage}"));
                IsCleaning = false;
                return;
            }
            catch(Exception)
            {
                IsCleaning = false;
                throw;
            }

            // The finish line is written only when CleanOutputFolders returned without throwing.
            m_BuildMessageService.AppendLine(m_StringParser.Parse("${res:Build_CleanFinish}"));
            
            IsCleaning = false;
            // IsExecuteClear is set only on this success path; the early returns and the failure
            // paths leave it unchanged.
            FsProjectService.IsExecuteClear = true;
        }

        /// <summary>
        /// 清理
        /// </summary>
        /// <param name="projectDirectory">工程目录</param>
        /// <param name="stringParser">字符串解析器</param>
        /// <param name="buildMessageService">构建消息服务</param>
        /// <param name="fileSystem">文件系统</param>
        public static void CleanOutputFolders([NotNull]DirectoryName projectDirectory, [NotNull]IStringParser stringParser, [NotNull]IBuildMessageService buildMessageService, [NotNull]IFileSystem fileSystem)
        {
            // The perf log entry is written before the argument checks, so it is recorded even
            // when a null argument throws; projectDirectory itself is not checked here and relies
            // on callers such as Clean.
            PerfLog.AddPerfLog("Clean Compile Result", LogType.Info);

            if(stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if(buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }

            if(fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanBinFolder}"));

            // Build mode 0 uses the path from PathProvider.BinDirectory; any other mode uses a
            // fixed Bin folder, e.g. project directory C:\Proj with mode 1 gives C:\Proj\Bin.
            if(0 == FsProjectService.ProjectBuildModeId)
            {
                fileSystem.ClearOrCreateDirectory(PathProvider.BinDirectory((string)projectDirectory), stringParser);
            }
            else
            {
                fileSystem.ClearOrCreateDirectory(new DirectoryName(Path.Combine(projectDirectory, "Bin")), stringParser);
            }

            // Only immediate subdirectories whose names start with Subbin match, and each one is
            // cleared in place; with no match the loop is skipped.
            var directoryInfos = new DirectoryInfo(projectDirectory).GetDirectories("Subbin*");
            if(directoryInfos != null && directoryInfos.Length != 0)
            {
                foreach(var directoryInfo in directoryInfos)
                {
                    fileSystem.ClearOrCreateDirectory(new DirectoryName(directoryInfo.FullName), stringParser);
                }
            }

            // The SubRuntime* directories are handled the same way, after all Subbin* directories
            // are done.
            var runtimeDirectoryInfos = new DirectoryInfo(projectDirectory).GetDirectories("SubRuntime*");
            if(runtimeDirectoryInfos != null && runtimeDirectoryInfos.Length != 0)
            {
                foreach(var directoryInfo in runtimeDirectoryInfos)
                {
                    fileSystem.ClearOrCreateDirectory(new DirectoryName(directoryInfo.FullName), stringParser);
                }
            }

            buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanTempFolder}"));
            
            // The temp folder is cleared last, after its progress line has been written.
            fileSystem.ClearOrCreateDirectory(PathProvider.TempDirectory((string)projectDirectory), stringParser);

            // The build service is reset only after every folder step succeeds; an exception in
            // any step leaves it unreset.
            BuildService.Instance.Reset();
        }

        /// <summary>
        /// These four fields are set once by the constructor and are never null afterwards.
        /// </summary>
        private readonly IBuildMessageService m_BuildMessageService;
        private readonly IMessageService m_MessageService;
        private readonly IStringParser m_StringParser;
        private readonly IFileSystem m_FileSystem;
        /// <summary>
        /// Backing field for IsCleaning, written only through the private setter inside Clean.
        /// </summary>
        private bool m_IsCleaning;
    }
}
