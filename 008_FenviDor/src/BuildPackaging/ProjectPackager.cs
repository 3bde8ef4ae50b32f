/*
 * Wraps the external tools a build step uses: a GUI launcher resolved from IoC, the fspack.exe
 * archiver run as a hidden child process, a native Pack entry in pack.dll, and ValneNix.exe. The
 * archive methods build an argument string and run fspack synchronously. They then treat the
 * presence of the expected output file as success, copy it to its destination and delete the
 * temporary file. The GUI methods ask the user, through the shared MessageService, whether to
 * release a GUI that is already running, so CanStartGui or CheckGuiCanStart belongs before
 * LaunchGui. GUI failures are logged and passed to callbacks, while packaging failures throw
 * InvalidOperationException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using BuildMessaging;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Views;
using FenviDor.Hmi;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using OuIqrN6I2BQlvdNXI3;
using xKS8aH71FYLUg7Ig0j;

#pragma warning disable 1591
// ReSharper disable CheckNamespace
namespace BuildPackaging
// ReSharper restore CheckNamespace
{
    internal static class ProjectPackager
    {
        /// <summary>
        /// Both tool paths are resolved once against PathManager.BaseDirectory when the class is
        /// initialised, stored as object and cast back to string at each use.
        /// </summary>
        private static readonly object CompilerPath = System.IO.Path.Combine((string)PathManager.BaseDirectory, $"fspack.exe");
        private static readonly object UncompilerPath = System.IO.Path.Combine((string)PathManager.BaseDirectory, $"ValneNix.exe");
        /// <summary>
        /// One instance is shared by every GUI check and shows the prompt that asks whether to
        /// close a running GUI.
        /// </summary>
        private static readonly IBuilderMessageService MessageService = new BuilderMessageService();

        #region Ready

        /// <summary>
        /// PackProject treats a return value of 0 as success and throws on any other value.
        /// </summary>
        [DllImport("pack.dll", EntryPoint = "Pack", CallingConvention = CallingConvention.Cdecl)]
        static extern int Pack(string path, byte[] key);

        #endregion

        #region OpenGui

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckGuiCanStart(Action<Error> reportError)
        {
            string errorString;
            var isSuccess = CanStartGui(out errorString);

            // isSuccess can be false with no error string when the user declines the prompt, so
            // the callback fires only when an exception was caught.
            if (errorString != null)
            {
                reportError(new Error(errorString, null));
            }

            return isSuccess;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CanStartGui(out string errorString)
        {
            bool result;

            errorString = null;

            try
            {
                var guiLauncher = IoC.Resolve<IGuiLauncher>();

                // A GUI that is already ready must be released before a new one starts, and the
                // user decides whether to release it.
                if (guiLauncher.IsGuiReady())
                {
                    var killGui = MessageService.ShowKillGuiRequest();

                    // Comparing with true treats any answer other than true as a refusal, so the
                    // running GUI is left alone.
                    if (killGui == true)
                    {
                        guiLauncher.ReleaseGui();
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                // Any exception here, including one from resolving IGuiLauncher, is logged and
                // turned into a localized message with a false result.
                LoggingService.Error("检测是否可以启动Gui异常。", e);
                errorString = StringParser.Parse("${res:Builder.OpenGuiException}");
                result = false;
            }

            return result;
        }

        #endregion

        #region OpenServer

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LaunchGui(object serverProject, object serverArgs, Action<Error> reportError)
        {
            try
            {
                // The arguments are logged before the start so a failed launch can be traced to
                // its inputs.
                LoggingService.Debug("The gui arguments:" + (string)serverProject);
                LoggingService.Debug("The server arguments:" + (string)serverArgs);

                IoC.Resolve<IGuiLauncher>().Start((string)serverProject, (string)serverArgs);
            }
            catch (Exception e)
            {
                LoggingService.Error("检测是否可以启动Gui异常。", e);
                reportError(new Error(StringParser.Parse("${res:Builder.OpenGuiException}"), null));
            }
        }

        #endregion

        #region Compile

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Task PackProjectAsync([NotNull] DirectoryName projectDirectory, [NotNull] string decompilePassword,
            [NotNull] IFileSystem fileSystem, [NotNull] IStringParser stringParser)
        {
            // The argument checks run inside the task body, not at this call.
            return FenviDor.TaskExtensions.Run(() => BuildUncompilerPackage(projectDirectory, decompilePassword, fileSystem, stringParser));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BuildUncompilerPackage([NotNull] DirectoryName projectDirectory, [NotNull] string decompilePassword,
            [NotNull] IFileSystem fileSystem, [NotNull] IStringParser stringParser)
        {
            if (projectDirectory == null)
                throw new ArgumentNullException("projectDirectory");

            if (decompilePassword == null)
                throw new ArgumentNullException("decompilePassword");

            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");

            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            var startInfo = string.Format("a \"{0}\\bin\\upload\\uncompiler\" \"{0}\\Settings\" \"{0}\\HMI\" \"{0}\\Global\" \"{0}\\*{2}\" -p{1}",
                projectDirectory, QuoteArgument(decompilePassword), HmiPathManager.ProjectFileExtension);
            var compressedPath = (FileName)projectDirectory.CombineFile("bin\\upload\\uncompiler.7z");
            var uncompressedPath = (FileName)projectDirectory.CombineFile("bin\\upload\\uncompiler");

            try
            {
                ExecuteFsPack(startInfo);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Execute zip failed.", e);
            }

            // The exit code is not read, so this file check is the only test that the archiver
            // succeeded.
            if (!fileSystem.FileExists(compressedPath))
                throw new InvalidOperationException("Zip failed.");

            fileSystem.CopyFile(compressedPath, uncompressedPath, stringParser, true);

            if (fileSystem.FileExists(compressedPath))
                fileSystem.Delete(compressedPath, stringParser);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ExecuteFsPack(object args)
        {
            // Blocks the calling thread until fspack exits, with a hidden window and the
            // application base directory as working directory.
            using (var info = new Process())
            {
                info.StartInfo.FileName = (string)CompilerPath;
                info.StartInfo.Arguments = (string)args;
                info.StartInfo.WorkingDirectory = (string)AppDomain.CurrentDomain.BaseDirectory;
                info.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                info.Start();
                info.WaitForExit();
            }
        }

        /// <summary>
        /// Quotes a value so that Windows command-line parsing returns it unchanged. Backslashes
        /// are counted and doubled only where they come before a quote or the closing quote.
        /// </summary>
        static string QuoteArgument(string value)
        {
            var builder = new StringBuilder("\"");
            var backslashes = 0;

            foreach (var ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Trace for a\"b: a is copied, the backslash is counted, and the quote gets
                // 1*2+1=3 backslashes. The result is "a\\\"b".
                builder.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                builder.Append(ch);
                backslashes = 0;
            }

            // Trailing backslashes are doubled so they cannot escape the closing quote. For
            // example, x\ becomes "x\\".
            builder.Append('\\', backslashes * 2);
            return builder.Append('"').ToString();
        }

        #endregion

        #region Package

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PackProject([NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
                throw new ArgumentNullException("projectDirectory");

            // The native packer gets the project directory and the key bytes from
            // PackageKeyProvider.
            var result = Pack((string)projectDirectory, PackageKeyProvider.GetBytes());

            // The return value is logged before the check, so a failing value also appears in the
            // performance log.
            PerfLog.AddPerfLog("pack.dll return value is " + result);

            if (result != 0)
            {
                throw new InvalidOperationException("Pack failed. Return value is " + result);
            }
        }

        #endregion

        #region CompilePackage

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PackageTarArchive([NotNull] DirectoryName projectDirectory, [NotNull] FileName userDefinedPath,
            [NotNull] IFileSystem fileSystem, [NotNull] IStringParser stringParser, object Server)
        {
            if (projectDirectory == null)
                throw new ArgumentNullException("projectDirectory");

            if (userDefinedPath == null)
                throw new ArgumentNullException("userDefinedPath");

            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");

            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            // Builds a tar archive at projectDirectory\pack.tar whose members are every
            // subdirectory and file directly under the folder named by Server, each given by its
            // full path.
            var arguments = new StringBuilder(string.Format("a -ttar \"{0}\\pack.tar\"", projectDirectory));

            // Server is cast to string and used as a subfolder name, and GetDirectories throws if
            // that folder does not exist.
            var serverProjectInfo = new DirectoryInfo(Path.Combine((string)projectDirectory, (string)Server));
            var directoryInfos = serverProjectInfo.GetDirectories();
            for (var index = 0; index < directoryInfos.Length; index++)
            {
                var directoryInfo = directoryInfos[index];
                arguments.Append(" \"").Append(directoryInfo.FullName).Append("\"");
            }

            var serverProjectFilesInfo = serverProjectInfo.GetFiles();
            for (var index = 0; index < serverProjectFilesInfo.Length; index++)
            {
                var directoryInfo = serverProjectFilesInfo[index];
                arguments.Append(" \"").Append(directoryInfo.FullName).Append("\"");
            }

            var tarFile = (FileName)projectDirectory.CombineFile("pack.tar");

            // Any earlier pack.tar is removed first, so the existence check after the run reflects
            // only this run.
            if (fileSystem.FileExists(tarFile))
                fileSystem.Delete(tarFile, stringParser);

            try
            {
                ExecuteFsPack(arguments.ToString());
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Execute zip failed.", e);
            }

            if (!fileSystem.FileExists(tarFile))
                throw new InvalidOperationException("Tar failed.");

            // The tar is copied, with overwrite, to the user's chosen path, and then the temporary
            // copy is deleted.
            fileSystem.CopyFile(tarFile, userDefinedPath, stringParser, true);
            fileSystem.Delete(tarFile, stringParser);
        }

        #endregion

        #region Upgrade

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunValneNixProcess(object args)
        {
            var info = new Process();

            try
            {
                info.StartInfo.FileName = (string)UncompilerPath;
                info.StartInfo.Arguments = (string)args;
                info.StartInfo.WorkingDirectory = (string)AppDomain.CurrentDomain.BaseDirectory;

                // Starts ValneNix.exe without waiting. Disposing the Process object releases only
                // the handle and does not stop the tool.
                info.Start();
            }
            finally
            {
                if (info != null)
                    info.Dispose();
            }
        }

        #endregion

        #region 扩展方法

        /// <summary>
        /// 激活一个构建消息输出界面。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ActivateOutputPad([NotNull] this IBuildMessageService buildMessageService)
        {
            // Only a null service throws, and a failure to bring the pad forward is logged and
            // swallowed so it does not interrupt the caller.
            if (buildMessageService == null)
                throw new ArgumentNullException("buildMessageService");

            try
            {
                buildMessageService.BringToFront();
            }
            catch (Exception e)
            {
                LoggingService.Error("激活输出Pad失败。", e);
            }
        }

        #endregion
    }
}
