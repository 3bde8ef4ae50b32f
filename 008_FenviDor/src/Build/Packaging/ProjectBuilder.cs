/*
 * Wraps the ProjectPacker operations so that expected failures come back as an Asynchronous.Error
 * with a localized message rather than as exceptions. It offers a synchronous and an asynchronous
 * unpack of a project directory, a pack step, and a launcher that builds a command line and runs
 * an external process. Each method returns null on success. The methods share no state and can be
 * called independently. Each one filters exceptions differently, so callers may still see rethrown
 * exceptions from the unpack and pack methods.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using ProjectPacking;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;

using ICSharpCode.SharpDevelop;

using Asynchronous = FenviDor.Asynchronous;
using Options = FenviDor.Options;
using Utility = FenviDor.Utility;

namespace Build.Packaging
{
    /// <summary>
    /// ProjectBuilder静态类是一组用于构建工程的回调函数。
    /// </summary>
    internal static class ProjectBuilder
    {
        /// <summary>
        /// 尝试异步打包目录<paramref name="projectDirectory"/>中的工程。
        /// </summary>
        /// <param name="projectDirectory">目标工程所在的目录。</param>
        /// <param name="decompilePassword">解密文件的口令。</param>
        /// <param name="fileSystem">文件系统。</param>
        /// <param name="stringParser">字串解析器。</param>
        /// <returns>一个异步任务，表示失败时是<see cref="Asynchronous.Error"/>，成功时是<c>null</c>。</returns>
        public static async Task<Asynchronous.Error> BuildAsync(
            [NotNull] DirectoryName projectDirectory,
            [NotNull] string decompilePassword,
            [NotNull] IFileSystem fileSystem,
            [NotNull] IStringParser stringParser)
        {
            // Stays null unless the catch below converts an exception, so a null result is the
            // success signal to callers.
            Asynchronous.Error error = null;
            try
            {
                await ProjectPacker.UncompileProjectAsync(projectDirectory, decompilePassword, fileSystem, stringParser);
            }
            catch (Exception ex)
            {
                // Only I/O and invalid-operation failures are turned into an Error. Any other
                // exception escapes the task.
                if (ex is IOException || ex is InvalidOperationException)
                {
                    // The message comes from a resource key resolved by stringParser. The caught
                    // exception is kept in the Error as the cause.
                    error = new Asynchronous.Error(stringParser.Parse("${res:Build_ZipFailed}"), ex);
                }
                else
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }

            return error;
        }

        /// <summary>
        /// 尝试打包目录<paramref name="projectDirectory"/>中的工程。
        /// </summary>
        /// <param name="projectDirectory">目标工程所在的目录。</param>
        /// <param name="decompilePassword">解密文件的口令。</param>
        /// <param name="fileSystem">文件系统。</param>
        /// <param name="stringParser">字串解析器。</param>
        /// <returns>失败时是<see cref="Asynchronous.Error"/>，成功时是<c>null</c>。</returns>
        [CanBeNull]
        public static Asynchronous.Error Build(
            [NotNull] DirectoryName projectDirectory,
            [NotNull] string decompilePassword,
            [NotNull] IFileSystem fileSystem,
            [NotNull] IStringParser stringParser)
        {
            try
            {
                // Synchronous counterpart of BuildAsync with the same exception filtering. Success
                // returns null directly instead of through a local.
                ProjectPacker.UncompileProject(projectDirectory, decompilePassword, fileSystem, stringParser);
                return null;
            }
            catch (Exception ex)
            {
                if (ex is IOException || ex is InvalidOperationException)
                {
                    return new Asynchronous.Error(stringParser.Parse("${res:Build_ZipFailed}"), ex);
                }

                throw;
            }
        }

        /// <summary>
        /// 尝试为工程 <paramref name="projectDirectory"/> 准备安装包。
        /// </summary>
        /// <param name="projectDirectory">目标工程所在的目录。</param>
        /// <param name="stringParser">字串解析器。</param>
        /// <returns>失败时是<see cref="Asynchronous.Error"/>，成功时是<c>null</c>。</returns>
        [CanBeNull]
        public static Asynchronous.Error PreparePackage([NotNull] DirectoryName projectDirectory, [NotNull] IStringParser stringParser)
        {
            // Checked up front because stringParser is otherwise used only inside the catch. A
            // null there would raise a NullReferenceException that hides the original packing
            // failure.
            if (stringParser == null)
            {
                throw new ArgumentNullException(nameof(stringParser));
            }

            try
            {
                // Only InvalidOperationException is converted here. An IOException from packing
                // propagates to the caller, unlike in Build.
                ProjectPacker.PackProject(projectDirectory);
                return null;
            }
            catch (InvalidOperationException ex)
            {
                return new Asynchronous.Error(stringParser.Parse("${res:Build_PackageFailed}"), ex);
            }
        }

        /// <summary>
        /// 尝试启动 OpenValneNix。
        /// </summary>
        /// <param name="arguments">参数。</param>
        /// <param name="stringParser">字串解析器。</param>
        /// <param name="textOfFailedToError">构建失败时返回的错误。</param>
        /// <param name="cultureOptions">语言选项。</param>
        /// <returns>成功则返回<c>null</c>，不成功则返回Error。</returns>
        [CanBeNull]
        public static Asynchronous.Error LaunchCompiler(
            object arguments,
            [NotNull] IStringParser stringParser,
            object textOfFailedToError,
            [NotNull] Options.ICultureOptions cultureOptions)
        {
            // Validated outside the try, because the catch below converts every exception into an
            // Error.
            if (stringParser == null)
            {
                throw new ArgumentNullException(nameof(stringParser));
            }

            // Without this check, a null cultureOptions would be caught and reported as a launch
            // failure instead of an argument error.
            if (cultureOptions == null)
            {
                throw new ArgumentNullException(nameof(cultureOptions));
            }

            try
            {
                string commandLine;
                // OEM command lines are built in a fixed order: arguments, then -c with the
                // language code, then -b only for the four listed OEM names, then -o with the OEM
                // name. For example, arguments "x", code "en" and OemName "305" give "x -c en -b
                // -o 305".
                if (FenviDor.Services.Fs.ProductInformation.IsOem)
                {
                    // arguments is an object, so the concatenation uses its string form. A null
                    // value contributes nothing, and the line then starts with " -c".
                    commandLine = arguments + " -c " + cultureOptions.CurrentLanguage.Code;
                    if (FenviDor.Services.Fs.ProductInformation.OemName == "306" || FenviDor.Services.Fs.ProductInformation.OemName == "305" || FenviDor.Services.Fs.ProductInformation.OemName == "113" || FenviDor.Services.Fs.ProductInformation.OemName == "105")
                    {
                        commandLine = commandLine + " -b";
                    }

                    commandLine = commandLine + " -o " + FenviDor.Services.Fs.ProductInformation.OemName;
                }
                else
                {
                    // Non-OEM builds always get -b and never get -o. For example, "x -c en -b".
                    commandLine = arguments + " -c " + cultureOptions.CurrentLanguage.Code + " -b";
                }

                // The perf log brackets the process run. If the run throws, EndPerfLog is skipped.
                Utility.PerfLog.StartPerfLog("编译完成，OpenValneNix，参数为：" + commandLine, 0);
                ProjectPacker.RunValneNixProcess(commandLine);
                Utility.PerfLog.EndPerfLog("编译完成，OpenValneNix，参数为：" + commandLine);
                return null;
            }
            catch (Exception ex)
            {
                // Any exception, including one from logging, becomes an Error whose message is
                // formatted with textOfFailedToError.
                return new Asynchronous.Error(stringParser.Format("${res:Build_OpenValneNixFailed}", textOfFailedToError), ex);
            }
        }
    }
}
