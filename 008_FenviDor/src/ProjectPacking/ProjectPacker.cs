/*
 * Wraps the external tools and the native library used to package a project. Archives are built by
 * launching fspack.exe or 7za.exe as hidden child processes, and the main project pack goes
 * through the native Pack export. The packing methods check their arguments, assemble an archiver
 * command line and run the tool synchronously. They then judge success only by whether the
 * expected output file exists, copy it to its destination and delete the intermediate; the tar
 * builders share a fixed pack.tar in the project directory. The class also guards opening the GUI
 * through the IoC-resolved GuiProcessHost and reports GUI failures through Error callbacks rather
 * than exceptions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using BuilderMessaging;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Common.Services;
using FenviDor.Build.Views;
using FenviDor.Hmi;
using FenviDor.Utility;
using AppServiceBuild;
using Fs = FenviDor.Services.Fs;

namespace ProjectPacking
{
    internal static class ProjectPacker
    {
        /// <summary>
        /// Tool paths are resolved once, at type initialization, against PathManager.BaseDirectory;
        /// ExecuteZip launches FsPackPath and RunSevenZip launches SevenZipPath.
        /// </summary>
        private static readonly string FsPackPath = System.IO.Path.Combine((string)PathManager.BaseDirectory, "fspack.exe");
        private static readonly string SevenZipPath = System.IO.Path.Combine((string)PathManager.BaseDirectory, "7za.exe");
        private static readonly string ValneNixPath = System.IO.Path.Combine((string)PathManager.BaseDirectory, "ValneNix.exe");
        /// <summary>
        /// Held as object and cast to IBuilderMessageService at each use; CanOpenGui uses it to ask
        /// the user whether an open GUI may be stopped.
        /// </summary>
        private static readonly object BuilderMessages = new BuilderMessageService();

        #region 

        /// <summary>
        /// Native export called by PackProject, which treats a return of 0 as success and any other
        /// value as an error code.
        /// </summary>
        [DllImport("pack.dll", EntryPoint = "Pack", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Pack(string projectPath, byte[] password); //PackC++打包函数定义

        #endregion

        /// <summary>
        /// Reports CanOpenGui's message through the callback only when one was set, which happens
        /// only on the exception path; a user refusing to stop the GUI yields false with no error
        /// reported.
        /// </summary>
        public static bool TryStartGui(Action<Error> error)
        {
            string message;
            var canExecuteFunc = CanOpenGui(out message);
            if (message != null)
            {
                error(new Error(message, null));
            }
            return canExecuteFunc;
        }

        /// <summary>
        /// Returns true when no GUI is open, or when one is open and the user agrees to stop it, in
        /// which case monitoring is stopped first; message stays null unless an exception occurs.
        /// </summary>
        public static bool CanOpenGui([CanBeNull] out string message)
        {
            message = null;
            try
            {
                var guiProcessHost = IoC.Resolve<GuiProcessHost>();
                if (guiProcessHost.IsGuiOpen())
                {
                    // Comparing with true means both a false and a null answer count as refusal.
                    if (((IBuilderMessageService)BuilderMessages).ShowKillGuiRequest() != true)
                    {
                        return false;
                    }
                    guiProcessHost.StopMonitoring();
                }
                return true;
            }
            catch (Exception e)
            {
                Fs.LoggingService.Error("检测是否可以启动Gui异常。", e);
                // The message is a localized resource string resolved through the string parser.
                message = Fs.StringParser.Parse("${res:Builder.OpenGuiException}");
                return false;
            }
        }

        /// <summary>
        /// Both arguments are cast to string, so a non-string argument fails inside the try and is
        /// reported through the error callback like any other failure to open the GUI.
        /// </summary>
        public static void StartGui([CanBeNull] object guiArg, [CanBeNull] object serverArg, [NotNull] Action<Error> error)
        {
            try
            {
                Fs.LoggingService.Debug("The gui arguments:" + guiArg);
                Fs.LoggingService.Debug("The server arguments:" + serverArg);
                IoC.Resolve<GuiProcessHost>().OpenGui((string)guiArg, (string)serverArg);
            }
            catch (Exception e)
            {
                Fs.LoggingService.Error("检测是否可以启动Gui异常。", e);
                error(new Error(Fs.StringParser.Parse("${res:Builder.OpenGuiException}"), null));
            }
        }

        [NotNull]
        public static Task UncompileProjectAsync(
            [NotNull] DirectoryName projectDirectory,
            [NotNull] string decompilePassword,
            [NotNull] IFileSystem fileSystem,
            [NotNull] IStringParser stringParser)
        {
            return FenviDor.TaskExtensions.Run(() => UncompileProject(projectDirectory, decompilePassword, fileSystem, stringParser));
        }

        public static void UncompileProject(
            [NotNull] DirectoryName projectDirectory,
            [NotNull] string decompilePassword,
            [NotNull] IFileSystem fileSystem,
            [NotNull] IStringParser stringParser)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }
            if (decompilePassword == null)
            {
                throw new ArgumentNullException("decompilePassword");
            }
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            var arguments = string.Format(
                "a \"{0}\\bin\\upload\\uncompiler\" \"{0}\\Settings\" \"{0}\\HMI\" \"{0}\\Global\" \"{0}\\*{2}\" -p{1}",
                projectDirectory,
                QuoteArgument(decompilePassword),
                HmiPathManager.ProjectFileExtension);
            // The archive is expected to appear with a .7z extension even though the command names
            // it without one; its existence is the only success check, because the tool's exit
            // code is never read.
            var path = projectDirectory.CombineFile("bin\\upload\\uncompiler.7z");
            var destinationDirectory = projectDirectory.CombineFile("bin\\upload\\uncompiler");
            try
            {
                ExecuteZip(arguments);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Execute zip failed.", e);
            }
            if (!fileSystem.FileExists(path))
            {
                throw new InvalidOperationException("Zip failed.");
            }
            fileSystem.CopyFile(path, destinationDirectory, stringParser, true);
            if (fileSystem.FileExists(path))
            {
                fileSystem.Delete(path, stringParser);
            }
        }

        /// <summary>
        /// Quotes a value for a Windows command line. Backslashes before a quote are doubled and
        /// the quote is escaped, and trailing backslashes are doubled so they cannot escape the
        /// closing quote. For example a"b becomes "a\"b" and x\ becomes "x\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var escaped = Regex.Replace(value, "(\\\\*)\"", "$1$1\\\"");
            escaped = Regex.Replace(escaped, "(\\\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Starts fspack.exe hidden, with the application base directory as its working directory,
        /// and blocks until it exits; the exit code is ignored, so callers check for the output
        /// file instead.
        /// </summary>
        private static void ExecuteZip(object arguments)
        {
            var p = new Process();
            try
            {
                p.StartInfo.FileName = FsPackPath;
                p.StartInfo.Arguments = (string)arguments;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                p.Start();
                p.WaitForExit();
            }
            finally
            {
                if (p != null)
                {
                    ((IDisposable)p).Dispose();
                }
            }
        }

        /// <summary>
        /// Same launch sequence as ExecuteZip but runs 7za.exe; only PackDirectoryTree calls it.
        /// </summary>
        private static void RunSevenZip(object arguments)
        {
            var p = new Process();
            try
            {
                p.StartInfo.FileName = SevenZipPath;
                p.StartInfo.Arguments = (string)arguments;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                p.Start();
                p.WaitForExit();
            }
            finally
            {
                if (p != null)
                {
                    ((IDisposable)p).Dispose();
                }
            }
        }

        /// <summary>
        /// Tars the immediate subdirectories and files of projectDirectory\suffix into
        /// projectDirectory\pack.tar with 7za, then copies the tar to userDefinedPath and deletes
        /// it. suffix is cast to string, and Path.Combine throws when it is null.
        /// </summary>
        public static void PackDirectoryTree([NotNull] DirectoryName projectDirectory,
            [NotNull] FileName userDefinedPath,
            [NotNull] IFileSystem fileSystem,
            [NotNull] IStringParser stringParser,
            object suffix)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }
            if (userDefinedPath == null)
            {
                throw new ArgumentNullException("userDefinedPath");
            }
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            // Each entry is added by its full path, directories first. With project C:\P, suffix
            // out, a folder a and a file b.txt, the command is a -ttar "C:\P\pack.tar"
            // "C:\P\out\a" "C:\P\out\b.txt".
            var builder = new StringBuilder(string.Format("a -ttar \"{0}\\pack.tar\"", projectDirectory));
            var directoryInfo = new DirectoryInfo(System.IO.Path.Combine((string)projectDirectory, (string)suffix));
            var values = directoryInfo.GetDirectories();
            for (var i = 0; i < values.Length; i++)
            {
                var dirs = values[i];
                builder.Append(" \"").Append(dirs.FullName).Append("\"");
            }

            var fileInfo = directoryInfo.GetFiles();
            for (int i = 0; i < fileInfo.Length; i++)
            {
                var file = fileInfo[i];
                builder.Append(" \"").Append(file.FullName).Append("\"");
            }

            var path = projectDirectory.CombineFile("pack.tar");
            // A leftover pack.tar is removed first, since 7-Zip's add command would otherwise
            // update the existing archive and the later existence check could not tell a new tar
            // from a stale one.
            if (fileSystem.FileExists(path))
            {
                fileSystem.Delete(path, stringParser);
            }
            try
            {
                RunSevenZip(builder.ToString());
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Execute zip failed.", ex);
            }
            // Existence of pack.tar is the only success signal; when it is missing the method
            // throws instead of copying.
            if (fileSystem.FileExists(path))
            {
                fileSystem.CopyFile(path, userDefinedPath, stringParser, true);
                fileSystem.Delete(path, stringParser);
            }
            else
            {
                throw new InvalidOperationException("Tar failed.");
            }
        }

        public static void PackProject([NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }
            // The path is passed as a string and the password as the byte array returned by
            // EncryptionService.GetPackPassword.
            var num = Pack((string)projectDirectory, EncryptionService.GetPackPassword());
            if (num == 0)
            {
                return;
            }
            // A non-zero code is written to both logs and appended straight after the period in
            // the exception text, so code 3 gives Pack failed.3.
            ICSharpCode.Core.LoggingService.Error("Pack failed===>" + num);
            PerfLog.AddPerfLog("Pack failed===>" + num, LogType.Error);
            throw new InvalidOperationException("Pack failed." + num);
        }

        /// <summary>
        /// Builds the same command as PackDirectoryTree, here by string concatenation, but runs it
        /// through ExecuteZip, so fspack.exe rather than 7za.exe creates the tar; the cleanup, copy
        /// and failure checks are the same.
        /// </summary>
        public static void PackDirectoryTreeIncremental([NotNull] DirectoryName projectDirectory,
            [NotNull] FileName userDefinedPath,
            [NotNull] IFileSystem fileSystem,
            [NotNull] IStringParser stringParser,
            object suffix)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }
            if (userDefinedPath == null)
            {
                throw new ArgumentNullException("userDefinedPath");
            }
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            var str = string.Format("a -ttar \"{0}\\pack.tar\"", projectDirectory);
            var directory = new DirectoryInfo(System.IO.Path.Combine((string)projectDirectory, (string)suffix));
            var directories = directory.GetDirectories();
            for (var i = 0; i < directories.Length; i++)
            {
                var directoryInfo = directories[i];
                str = str + " \"" + directoryInfo.FullName + "\"";
            }
            var files = directory.GetFiles();
            for (var i = 0; i < files.Length; i++)
            {
                var file = files[i];
                str = str + " \"" + file.FullName + "\"";
            }
            var path = projectDirectory.CombineFile("pack.tar");
            if (fileSystem.FileExists(path))
            {
                fileSystem.Delete(path, stringParser);
            }
            try
            {
                ExecuteZip(str);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Execute zip failed.", ex);
            }
            if (fileSystem.FileExists(path))
            {
                fileSystem.CopyFile(path, userDefinedPath, stringParser, true);
                fileSystem.Delete(path, stringParser);
            }
            else
            {
                throw new InvalidOperationException("Tar failed.");
            }
        }

        /// <summary>
        /// Unlike the other launchers, this one does not wait for the process to exit. Disposing
        /// the Process object releases only the handle, and ValneNix keeps running.
        /// </summary>
        public static void RunValneNixProcess(object args)
        {
            var p = new Process();
            try
            {
                // No window style is set, so ValneNix starts with the default window, whereas the
                // archivers run hidden.
                p.StartInfo.FileName = ValneNixPath;
                p.StartInfo.Arguments = (string)args;
                p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                p.Start();
            }
            finally
            {
                if (p != null)
                {
                    ((IDisposable)p).Dispose();
                }
            }
        }

        /// <summary>
        /// Extension method on IBuildMessageService; a null service throws, but any failure in
        /// BringToFront is only logged so callers continue.
        /// </summary>
        public static void ActivateOutputPad([NotNull] this IBuildMessageService buildMessageService)
        {
            if (buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }
            try
            {
                buildMessageService.BringToFront();
            }
            catch (Exception e)
            {
                Fs.LoggingService.Error("激活输出Pad失败。", e);
            }
        }
    }
}
