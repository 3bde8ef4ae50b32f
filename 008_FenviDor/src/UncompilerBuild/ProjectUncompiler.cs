/*
 * Packages an HMI project and launches the GUI for a build tool. RunUncompile and PackTar each
 * build a command line for an external archiver and run it through RunZipProcess, which blocks
 * until the tool exits. Success is judged only by whether the expected output file appears; the
 * result is then copied to its final path and the temporary file is removed. PackProject passes
 * the project directory and a key to a native library and treats any nonzero return as failure.
 * CanOpenGui decides whether the GUI may start, asking to kill one already running, and StartGui
 * then opens it through the resolved ProcessHost.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Views;
using FenviDor.Hmi;
using FenviDor.Services;
using FenviDor.Utility;
using GuiLauncher;

namespace UncompilerBuild
{
    internal static class ProjectUncompiler
    {
        /// <summary>
        /// Both tool paths are fixed once, at type initialization, from PathManager.BaseDirectory.
        /// </summary>
        private static readonly string ZipToolPath = Path.Combine((string)FenviDor.PathManager.BaseDirectory, "fspack.exe");

        private static readonly string ValneNixPath = Path.Combine((string)FenviDor.PathManager.BaseDirectory, "ValneNix.exe");

        private static readonly IBuilderMessageService MessageService = new hqGZSXAQ8jv3p81n0JD.BuilderMessageHandler();

        /// <summary>
        /// PackProject treats a return of 0 as success and anything else as failure.
        /// </summary>
        [DllImport("pack.dll", EntryPoint = "Pack", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Pack(string devfilename, [MarshalAs(UnmanagedType.LPArray)] byte[] key);

        public static bool TryStartGui(Action<Error> reporter)
        {
            // CanOpenGui sets reason only in its catch block, so the reporter fires for exceptions
            // but not when the user declines to kill a running GUI.
            string reason;
            bool result = CanOpenGui(out reason);
            if (reason != null)
            {
                reporter(new Error(reason, null));
            }
            return result;
        }

        public static bool CanOpenGui(out string reason)
        {
            reason = null;
            try
            {
                ProcessHost service = IoC.Resolve<ProcessHost>();
                if (service.IsGuiRunning())
                {
                    // Only an explicit true continues; false or null (no answer) returns false
                    // with reason still null.
                    bool? killGui = MessageService.ShowKillGuiRequest();
                    if (killGui == true)
                    {
                        service.CheckProcesses();
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                Fs.LoggingService.Error("检测是否可以启动Gui异常。", exception);
                reason = Fs.StringParser.Parse("${res:Builder.OpenGuiException}");
            }
            return false;
        }

        public static void StartGui(object arguments, object serverArguments, Action<Error> reporter)
        {
            try
            {
                // The casts sit inside the try, so a non-string argument raises
                // InvalidCastException that is logged and reported instead of escaping.
                Fs.LoggingService.Debug("The gui arguments:" + (string)arguments);
                Fs.LoggingService.Debug("The server arguments:" + (string)serverArguments);
                IoC.Resolve<ProcessHost>().OpenGui((string)arguments, (string)serverArguments);
            }
            catch (Exception exception)
            {
                Fs.LoggingService.Error("检测是否可以启动Gui异常。", exception);
                reporter(new Error(Fs.StringParser.Parse("${res:Builder.OpenGuiException}"), null));
            }
        }

        [NotNull]
        public static Task DecompileProjectAsync([NotNull] DirectoryName projectDirectory, [NotNull] string decompilePassword, [NotNull] Torvoto.Services.IFileSystem fileSystem, [NotNull] Torvoto.Services.IStringParser stringParser)
        {
            // The null checks run inside the delegate, so bad arguments do not throw from this
            // call itself but from the queued work.
            return FenviDor.TaskExtensions.Run(delegate
            {
                RunUncompile(projectDirectory, decompilePassword, fileSystem, stringParser);
            });
        }

        public static void RunUncompile([NotNull] DirectoryName projectDirectory, [NotNull] string decompilePassword, [NotNull] Torvoto.Services.IFileSystem fileSystem, [NotNull] Torvoto.Services.IStringParser stringParser)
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
            string text = string.Format("a \"{0}\\bin\\upload\\uncompiler\" \"{0}\\Settings\" \"{0}\\HMI\" \"{0}\\Global\" \"{0}\\*{2}\" \"-p{1}\"", projectDirectory, decompilePassword, HmiPathManager.ProjectFileExtension);
            FileName fileName = projectDirectory.CombineFile("bin\\upload\\uncompiler.7z");
            FileName fileName2 = projectDirectory.CombineFile("bin\\upload\\uncompiler");
            try
            {
                RunZipProcess(text);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Execute zip failed.", ex);
            }
            // The tool's exit code is never read; the appearance of uncompiler.7z is the only
            // success test, so the tool must add .7z to the archive name it was given.
            if (!fileSystem.FileExists(fileName))
            {
                throw new InvalidOperationException("Zip failed.");
            }
            // Overwrite is true so repeated runs replace the earlier file; after the copy and
            // delete, only the extensionless uncompiler file remains.
            fileSystem.CopyFile(fileName, fileName2, stringParser, true);
            if (fileSystem.FileExists(fileName))
            {
                fileSystem.Delete(fileName, stringParser);
            }
        }

        private static void RunZipProcess(object parameter)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = ZipToolPath;
                process.StartInfo.Arguments = (string)parameter;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The working directory comes from the AppDomain base directory, while the
                // executable path comes from PathManager.
                process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                process.Start();
                // The calling thread blocks until the tool exits, which is what lets callers check
                // for its output file straight afterwards.
                process.WaitForExit();
            }
        }

        public static void PackProject([NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }
            // The return value is logged before it is checked, so a failing code still appears in
            // the performance log.
            int num = Pack((string)projectDirectory, (byte[])cjq4W6RlnELryOOixY.PackKeyProvider.CrCv51ARnk());
            PerfLog.AddPerfLog("pack.dll return value is " + num);
            if (num != 0)
            {
                throw new InvalidOperationException("Pack failed. Return value is " + num);
            }
        }

        public static void PackTar([NotNull] DirectoryName projectDirectory, [NotNull] FileName userDefinedPath, [NotNull] Torvoto.Services.IFileSystem fileSystem, [NotNull] Torvoto.Services.IStringParser stringParser, object parameter)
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
            StringBuilder builder = new StringBuilder(string.Format("a -ttar \"{0}\\pack.tar\"", projectDirectory));
            // parameter is a folder relative to the project. Its immediate subdirectories and
            // files are passed one by one with full paths, not the folder itself. An empty folder
            // leaves only the archive argument, and a missing one makes GetDirectories throw
            // before anything runs.
            DirectoryInfo directoryInfo2 = new DirectoryInfo(Path.Combine((string)projectDirectory, (string)parameter));
            DirectoryInfo[] directories = directoryInfo2.GetDirectories();
            for (int i = 0; i < directories.Length; i++)
            {
                DirectoryInfo directoryInfo = directories[i];
                builder.Append(" \"").Append(directoryInfo.FullName).Append("\"");
            }
            FileInfo[] files = directoryInfo2.GetFiles();
            for (int k = 0; k < files.Length; k++)
            {
                FileInfo fileInfo = files[k];
                builder.Append(" \"").Append(fileInfo.FullName).Append("\"");
            }
            FileName packPath = projectDirectory.CombineFile("pack.tar");
            // An old pack.tar is deleted first so the existence check after the tool runs cannot
            // mistake a stale archive for a new one.
            if (fileSystem.FileExists(packPath))
            {
                fileSystem.Delete(packPath, stringParser);
            }
            try
            {
                RunZipProcess(builder.ToString());
            }
            catch (Exception innerException)
            {
                throw new InvalidOperationException("Execute zip failed.", innerException);
            }
            if (!fileSystem.FileExists(packPath))
            {
                throw new InvalidOperationException("Tar failed.");
            }
            // The archive is copied over any file at userDefinedPath, then the temporary pack.tar
            // in the project directory is deleted.
            fileSystem.CopyFile(packPath, userDefinedPath, stringParser, true);
            fileSystem.Delete(packPath, stringParser);
        }

        public static void RunValneNixProcess(object parameter)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = ValneNixPath;
                process.StartInfo.Arguments = (string)parameter;
                process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Unlike RunZipProcess, this does not wait for exit, so it returns as soon as the
                // process has started.
                process.Start();
            }
        }

        /// <summary>
        /// Extension method. A null service still throws, but any failure from BringToFront is
        /// logged and swallowed, so activating the output pad never interrupts the caller.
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
            catch (Exception exception)
            {
                Fs.LoggingService.Error("激活输出Pad失败。", exception);
            }
        }
    }
}
