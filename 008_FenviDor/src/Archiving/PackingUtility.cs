/*
 * Packs and exports project directories by running fspack.exe, 7za.exe and ValneNix.exe from
 * PathManager.BaseDirectory, or by calling a native Pack function, and it also checks and starts
 * the GUI through a launcher resolved from IoC. The packing methods share one sequence: check the
 * arguments, build a command line, run the tool and wait for it to exit, confirm the expected
 * output file exists, then copy it to its final place and delete the intermediate. The tool's exit
 * code is never read, so a missing output file is the only sign of failure. The GUI methods return
 * errors as a bool and message or through an onError callback, not as exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Services;
using FenviDor;
using FenviDor.Build;
using FenviDor.Build.Views;
using FenviDor.Hmi;
using FenviDor.Services;
using FenviDor.Build.Common.Services;
using Torvoto.Infrastructure;
using FenviDor.Utility;

namespace Archiving
{
    static class PackingUtility
    {
        /// <summary>
        /// Created when the class is first used; only CanStartGui uses it, to ask the user for
        /// confirmation.
        /// </summary>
        private static readonly IBuilderMessageService messageService = new hPwRYkg1PY5oh0dsYfZ.BuilderMessageHandler();

        /// <summary>
        /// The three tool paths are computed once from PathManager.BaseDirectory, stored as object,
        /// and turned back into strings with ToString when a process is launched.
        /// </summary>
        private static readonly object fsPackPath = Path.Combine((string)PathManager.BaseDirectory, "fspack.exe");
        private static readonly object sevenZipPath = Path.Combine((string)PathManager.BaseDirectory, "7za.exe");
        private static readonly object valneNixPath = Path.Combine((string)PathManager.BaseDirectory, "ValneNix.exe");

        /// <summary>
        /// PackDirectory treats any non-zero return value from this native call as failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pack.dll", EntryPoint = "Pack", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int Pack(string path, byte[] pwd);

        /// <summary>
        /// Returns exactly what CanStartGui returns. onError is called only when a message was
        /// produced, which happens only when an exception was caught, so a user who declines gets
        /// false with no callback.
        /// </summary>
        public static bool TryStartGui(Action<FenviDor.Asynchronous.Error> onError)
        {
            string errorMessage;
            var canStart = CanStartGui(out errorMessage);
            if (errorMessage != null)
                onError.Invoke(new FenviDor.Asynchronous.Error(errorMessage, null));
            return canStart;
        }

        /// <summary>
        /// Outcomes: if launcher.hIAhbgdWAK() is false, the result is true. If it is true and the
        /// user confirms, RV6wZGYUam is called and the result is true. If the user declines, the
        /// result is false. Any exception gives false with a localized message.
        /// </summary>
        public static bool CanStartGui(out string errorMessage)
        {
            bool v = true;

            errorMessage = null;

            try
            {
                var launcher = IoC.Resolve<lxhwaUJC4QEG7Vf3YP.GuiLauncher>();

                if (launcher.hIAhbgdWAK())
                {
                    // Any answer other than an explicit true counts as declining.
                    if (messageService.ShowKillGuiRequest() == true)
                    {
                        v = true;
                    }
                    else
                    {
                        v = false;
                    }

                    if (v == true)
                    {
                        // Reached only after the user has agreed.
                        launcher.RV6wZGYUam();
                    }
                }
                else
                {
                    v = true;
                }
            }
            catch (Exception e)
            {
                Fs.LoggingService.Error("检测是否可以启动Gui异常。", e);
                // This is the only place errorMessage gets a value.
                errorMessage = Fs.StringParser.Parse("${res:Builder.OpenGuiException}");
                v = false;
            }

            return v;
        }

        /// <summary>
        /// The casts to string happen inside the try block. A non-string argument therefore raises
        /// an exception that is logged and reported through onError instead of escaping to the
        /// caller.
        /// </summary>
        public static void StartGui(object guiArguments, object serverArguments, Action<FenviDor.Asynchronous.Error> onError)
        {
            try
            {
                Fs.LoggingService.Debug($@"The gui arguments:{guiArguments}");
                Fs.LoggingService.Debug($@"The server arguments:{serverArguments}");
                IoC.Resolve<lxhwaUJC4QEG7Vf3YP.GuiLauncher>().alYhjAE6yU((string)guiArguments, (string)serverArguments);
            }
            catch (Exception e)
            {
                Fs.LoggingService.Error("检测是否可以启动Gui异常。", e);
                onError.Invoke(new FenviDor.Asynchronous.Error(Fs.StringParser.Parse("${res:Builder.OpenGuiException}"), null));
            }
        }

        public static Task PackProjectAsync(DirectoryName projectDirectory, string decompilePassword, IFileSystem fileSystem, IStringParser stringParser)
        {
            // The synchronous PackProject runs as a task, so its argument checks and tool failures
            // happen off the calling thread.
            return FenviDor.TaskExtensions.Run(new Action(() => PackProject(projectDirectory, decompilePassword, fileSystem, stringParser)));
        }

        public static void PackProject(DirectoryName projectDirectory, string decompilePassword
            , IFileSystem fileSystem, IStringParser stringParser)
        {
            if (projectDirectory == null)
                throw new ArgumentNullException(nameof(projectDirectory));

            if (decompilePassword == null)
                throw new ArgumentNullException(nameof(decompilePassword));

            if (fileSystem == null)
                throw new ArgumentNullException(nameof(fileSystem));

            if (stringParser == null)
                throw new ArgumentNullException(nameof(stringParser));

            var arguments = $@"a ""{projectDirectory}\bin\upload\uncompiler"" ""{projectDirectory}\Settings"" ""{projectDirectory}\HMI"" ""{projectDirectory}\Global"" ""{projectDirectory}\*{HmiPathManager.ProjectFileExtension}"" -p{decompilePassword}";
            var targetFileName = projectDirectory.CombineFile(@"bin\upload\uncompiler");
            // The tool's output is expected under this .7z name. The existence check below depends
            // on it.
            var packFileName = projectDirectory.CombineFile(@"bin\upload\uncompiler.7z");

            try
            {
                // RunFsPack blocks until fspack exits. Failure to start it is wrapped in
                // InvalidOperationException.
                RunFsPack(arguments);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Execute zip failed.", e);
            }

            if (!fileSystem.FileExists(packFileName))
            {
                throw new InvalidOperationException("Zip failed.");
            }

            // The final archive keeps the extensionless name uncompiler. The .7z intermediate is
            // then removed.
            fileSystem.CopyFile(packFileName, targetFileName, stringParser, true);

            if (fileSystem.FileExists(packFileName))
            {
                fileSystem.Delete(packFileName, stringParser);
            }
        }

        /// <summary>
        /// Archives the immediate children of projectDirectory\compilePackFileRelativeDir with 7za
        /// into projectDirectory\pack.tar, copies that tar to userDefinedPath, then deletes it.
        /// </summary>
        public static void ExportProjectArchive(DirectoryName projectDirectory, FileName userDefinedPath,
            IFileSystem fileSystem, IStringParser stringParser, object compilePackFileRelativeDir)
        {
            var arguments = new StringBuilder($@"a -ttar ""{projectDirectory}\pack.tar""");

            if (projectDirectory == null)
                throw new ArgumentNullException(nameof(projectDirectory));

            if (userDefinedPath == null)
                throw new ArgumentNullException(nameof(userDefinedPath));

            if (fileSystem == null)
                throw new ArgumentNullException(nameof(fileSystem));

            if (stringParser == null)
                throw new ArgumentNullException(nameof(stringParser));

            // Only top-level entries are listed, and each directory is passed as a single path.
            // Example: a folder with subdirectory A and file b.bin yields a -ttar "...\pack.tar"
            // "...\A" "...\b.bin". A folder that does not exist makes GetDirectories throw
            // DirectoryNotFoundException.
            var folder = new DirectoryInfo(Path.Combine((string)projectDirectory, (string)compilePackFileRelativeDir));
            var dirs = folder.GetDirectories();

            for (int i = 0; i < dirs.Length; i++)
            {
                var dir = dirs[i];
                arguments.Append($@" ""{dir.FullName}""");
            }

            var files = folder.GetFiles();

            for (int i = 0; i < files.Length; i++)
            {
                var file = files[i];
                arguments.Append($@" ""{file.FullName}""");
            }

            var tarFileName = projectDirectory.CombineFile(@"pack.tar");

            // Removing a leftover tar first means the existence check after the run reflects only
            // this run.
            if (fileSystem.FileExists(tarFileName))
            {
                fileSystem.Delete(tarFileName, stringParser);
            }

            try
            {
                RunZip(arguments.ToString());
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Execute zip failed.", e);
            }


            if (fileSystem.FileExists(tarFileName))
            {
                fileSystem.CopyFile(tarFileName, userDefinedPath, stringParser, true);

                fileSystem.Delete(tarFileName, stringParser);
            }
            else
            {
                // No pack.tar after the tool exits is the only failure signal, because the exit
                // code is ignored.
                throw new InvalidOperationException("Tar failed.");
            }
        }

        public static void PackDirectory(DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
                throw new ArgumentNullException(nameof(projectDirectory));

            // Example: a return value of 3 is logged to both logs and thrown as "Pack failed.3".
            var result = Pack((string)projectDirectory, EncryptionService.GetPackPassword());

            if (result != 0)
            {
                ICSharpCode.Core.LoggingService.Error("Pack failed===>" + result);
                PerfLog.AddPerfLog("Pack failed===>" + result, LogType.Error);
                throw new InvalidOperationException("Pack failed." + result);
            }
        }

        /// <summary>
        /// Same flow and arguments as ExportProjectArchive, but the tar is produced by fspack.exe
        /// instead of 7za.exe.
        /// </summary>
        public static void ExportProjectFiles(DirectoryName projectDirectory, FileName userDefinedPath,
            IFileSystem fileSystem, IStringParser stringParser, object compilePackFileRelativeDir)
        {
            var arguments = new StringBuilder($@"a -ttar ""{projectDirectory}\pack.tar""");

            if (projectDirectory == null)
                throw new ArgumentNullException(nameof(projectDirectory));

            if (userDefinedPath == null)
                throw new ArgumentNullException(nameof(userDefinedPath));

            if (fileSystem == null)
                throw new ArgumentNullException(nameof(fileSystem));

            if (stringParser == null)
                throw new ArgumentNullException(nameof(stringParser));

            var folder = new DirectoryInfo(Path.Combine((string)projectDirectory, (string)compilePackFileRelativeDir));
            var dirs = folder.GetDirectories();

            for (int i = 0; i < dirs.Length; i++)
            {
                var dir = dirs[i];
                arguments.Append($@" ""{dir.FullName}""");
            }

            var files = folder.GetFiles();

            for (int i = 0; i < files.Length; i++)
            {
                var file = files[i];
                arguments.Append($@" ""{file.FullName}""");
            }

            var tarFileName = projectDirectory.CombineFile(@"pack.tar");

            if (fileSystem.FileExists(tarFileName))
            {
                fileSystem.Delete(tarFileName, stringParser);
            }

            try
            {
                RunFsPack(arguments.ToString());
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Execute zip failed.", e);
            }


            if (fileSystem.FileExists(tarFileName))
            {
                fileSystem.CopyFile(tarFileName, userDefinedPath, stringParser, true);

                fileSystem.Delete(tarFileName, stringParser);
            }
            else
            {
                throw new InvalidOperationException("Tar failed.");
            }
        }

        /// <summary>
        /// Starts ValneNix.exe with the directory as its whole argument string and returns without
        /// waiting. Its window is not hidden. Disposing the Process object releases the handle but
        /// does not stop the started process.
        /// </summary>
        public static void RunValneNixProcess(object compilePackDirectory)
        {
            var p = new Process();
            try
            {
                p.StartInfo.FileName = valneNixPath.ToString();
                p.StartInfo.Arguments = (string)compilePackDirectory;
                p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                p.Start();
            }
            finally
            {
                if (p != null)
                    p.Dispose();
            }
        }

        /// <summary>
        /// Runs fspack.exe hidden, with the application base directory as working directory, and
        /// waits for it to exit. Start failures propagate to callers, which wrap them.
        /// </summary>
        private static void RunFsPack(object v)
        {
            var p = new Process();
            try
            {
                p.StartInfo.FileName = fsPackPath.ToString();
                p.StartInfo.Arguments = (string)v;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                p.Start();
                p.WaitForExit();
            }
            finally
            {
                if (p != null)
                    p.Dispose();
            }
        }

        /// <summary>
        /// Runs 7za.exe the same way as RunFsPack: hidden, in the base directory, and waiting for
        /// exit.
        /// </summary>
        private static void RunZip(object v)
        {
            Process p = new Process();
            try
            {
                p.StartInfo.FileName = sevenZipPath.ToString();
                p.StartInfo.Arguments = (string)v;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                p.Start();
                p.WaitForExit();
            }
            finally
            {
                if (p != null)
                    p.Dispose();
            }
        }

        /// <summary>
        /// Extension method. A null service throws, while any failure inside BringToFront is logged
        /// and swallowed, so activating the output pad never interrupts the caller.
        /// </summary>
        public static void ActivateOutputPad(this IBuildMessageService buildMessageService)
        {
            if (buildMessageService == null)
                throw new ArgumentNullException(nameof(buildMessageService));

            try
            {
                buildMessageService.BringToFront();
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("激活输出Pad失败。", ex);
            }
        }
    }
}
