/*
 * Checks whether a project has changed since its metadata was last saved. If it has, and the
 * global configuration enables the feature, it runs ProjectBuilder.BuildAsync over the project
 * with the configured password. When the current HMI has sub CPUs and the build mode id is 0,
 * RecoverBinsAsync then repeats that build once per sub CPU. For each one it swaps that CPU's
 * numbered bin subdirectory into the main bin path, while the main bin folder waits in Bin_temp.
 * Failures go to the caller's error callback and produce a false result, and metadata is saved
 * only on success or when the feature is disabled.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;

using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Project;
using FenviDor.Utility;

using Build.Packaging;

namespace Decompilation
{
    internal class DecompileService
    {
        private readonly IDependencyResolver _resolver;
        private readonly Torvoto.Services.ILoggingService _loggingService;
        private readonly IStringParser _stringParser;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Milliseconds to sleep between failed folder-move attempts, read once from the
        /// TryAgainWaitTime app setting.
        /// </summary>
        private int _tryAgainWaitTime;

        public DecompileService([NotNull] IDependencyResolver resolver,
            [NotNull] Torvoto.Services.ILoggingService loggingService,
            [NotNull] IStringParser stringParser, Torvoto.Services.IFileSystem fileSystem)
        {
            var appSettings = ConfigurationManager.AppSettings;
            // This parse runs before the argument checks, so a missing setting
            // (ArgumentNullException) or a non-numeric one (FormatException) makes construction
            // throw even with valid arguments.
            _tryAgainWaitTime = int.Parse(appSettings["TryAgainWaitTime"]);
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));
            if (loggingService == null) throw new ArgumentNullException(nameof(loggingService));
            if (stringParser == null) throw new ArgumentNullException(nameof(stringParser));
            _resolver = resolver;
            _loggingService = loggingService;
            _stringParser = stringParser;
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// Returns true when nothing changed, when the feature is disabled, or when the main build
        /// and every sub build succeed. Returns false when either step reports an error.
        /// </summary>
        public async Task<bool> DecompileAsync(
                                                 DirectoryName projectDirectory,
                                                 Action<FenviDor.Asynchronous.Error> errorCallback,
                                                 IProgressMonitor progressMonitor)
        {
            var metadataManager =
                this._resolver.Resolve<ProjectMetadata.ProjectMetadataManager>();
            PerfLog.StartPerfLog("Decompile.Initialize Start", 0);
            metadataManager.Initialize(projectDirectory);
            PerfLog.EndPerfLog("Decompile.Initialize Start");
            // If no file changed, the call returns before the global config is even loaded, and
            // metadata is not saved again.
            if (!metadataManager.AnyFileChanged)
            {
                this._loggingService.Info("Already decompiled.Skip it.");
                return true;
            }

            PerfLog.StartPerfLog("Decompile.Load Start", 0);
            var globalConfig =
                GlobalConfigModel.Load(
                    FenviDor.Hmi.HmiPathManager.Configurations.GetGlobalConfigFileName(
                        projectDirectory));
            PerfLog.EndPerfLog("Decompile.Load Start");
            // The disabled case still saves metadata before returning, just as the success path
            // does.
            if (!globalConfig.DecompileIsEnabled)
            {
                metadataManager.SaveMetadatas();
                return true;
            }

            // The progress task name shows a localized packaging label during both build steps and
            // is reset to null after RecoverBinsAsync.
            progressMonitor.TaskName = this._stringParser.Parse("${res:Build_PackagingTaskName}");
            PerfLog.StartPerfLog("Decompile.ZipAsync Start", 0);
            var buildError = await ProjectBuilder.BuildAsync(projectDirectory,
                globalConfig.DecompilePassword, this._fileSystem, this._stringParser);
            PerfLog.EndPerfLog("Decompile.ZipAsync Start");
            // A non-null Error means the main build failed. It is handed to the callback and the
            // sub bins are not processed at all.
            if (buildError != null)
            {
                errorCallback(buildError);
                return false;
            }

            PerfLog.StartPerfLog("Decompile.DecompileSubBin Start", 0);
            var recovered = await RecoverBinsAsync(projectDirectory, errorCallback, progressMonitor,
                globalConfig.DecompilePassword);
            PerfLog.EndPerfLog("Decompile.DecompileSubBin Start");
            progressMonitor.TaskName = null;
            if (!recovered)
            {
                return false;
            }

            metadataManager.SaveMetadatas();
            return true;
        }

        /// <summary>
        /// Returns true without touching the disk unless the swap condition below holds. Otherwise
        /// it returns false on the first failed sub build or on any exception.
        /// </summary>
        public async Task<bool> RecoverBinsAsync(DirectoryName projectDirectory,
                                                Action<FenviDor.Asynchronous.Error> errorCallback,
                                                IProgressMonitor progressMonitor,
                                                string decompilePassword)
        {
            bool result = true;
            var hmiInfo = FsProjectService.GetCurrentHMIInfo();
            var hmiConfig = hmiInfo != null ? hmiInfo.HMIConfig : null;
            // For example, two SubCPUs and build mode 0 give two swap-and-build rounds, for
            // indices 0 and 1. A null HMI info, a null config, a null or empty SubCPUs list, or
            // any other mode skips the swap, and the result stays true.
            bool copyNonDecompileSubBinToTmp =
                hmiConfig != null && hmiConfig.SubCPUs != null && hmiConfig.SubCPUs.Count > 0 &&
                FsProjectService.ProjectBuildModeId == 0;
            if (copyNonDecompileSubBinToTmp)
            {
                // The main bin folder is parked in projectDirectory\Bin_temp for as long as the
                // sub folders take turns in its path.
                DirectoryName decompileBackDir = PathUtilities.PathProvider.BinDirectory((string)projectDirectory);
                string tmpDecompileBackDir = Path.Combine(projectDirectory, "Bin_temp");
                // The sub folder that currently sits in the bin path, if any.
                string occupyingSubDir = null;

                try
                {
                    try
                    {
                        // A leftover Bin_temp is removed recursively first, because Directory.Move
                        // fails when the destination already exists.
                        if (Directory.Exists(tmpDecompileBackDir))
                            Directory.Delete(tmpDecompileBackDir, true);
                        // This early return still passes through finally. Nothing is moved there,
                        // because Bin_temp was just deleted and occupyingSubDir is still null.
                        if (!Directory.Exists(decompileBackDir))
                        {
                            errorCallback(new FenviDor.Asynchronous.Error(
                                this._stringParser.Format("${res:AutoRecover_SourceProjectDirectoryNotExists}",
                                    decompileBackDir), null));
                            result = false;
                            return result;
                        }

                        var moveRetryCount = int.Parse(
                            ConfigurationManager.AppSettings["MoveRetryCount"]);
                        // Each move gets up to MoveRetryCount attempts, sleeping TryAgainWaitTime
                        // milliseconds between them. If every attempt fails, the last exception is
                        // rethrown and reported below. A count of zero or less makes no
                        // attempt.
                        for (int i = 0; i < moveRetryCount; i++)
                        {
                            try
                            {
                                Directory.Move(decompileBackDir,
                                    tmpDecompileBackDir);
                                break;
                            }
                            catch (Exception)
                            {
                                if (i == moveRetryCount - 1) throw;
                                Thread.Sleep(this._tryAgainWaitTime);
                            }
                        }

                        // Each round moves the sub folder into the bin path, builds, and moves it
                        // back before looking at the build error, so the sub folder returns home
                        // even when its build failed.
                        for (var i = 0; i < hmiConfig.SubCPUs.Count; i++)
                        {
                            var subDecompileTmpDir = Path.Combine(projectDirectory,
                                PathUtilities.PathProvider.GetBinSubdirectory(i));
                            for (int j = 0; j < moveRetryCount; j++)
                            {
                                try
                                {
                                    Directory.Move(subDecompileTmpDir,
                                        decompileBackDir);
                                    // Recorded right after the move succeeds, so finally can
                                    // return this folder if a later step throws.
                                    occupyingSubDir = subDecompileTmpDir;
                                    break;
                                }
                                catch (Exception)
                                {
                                    if (j == moveRetryCount - 1) throw;
                                    Thread.Sleep(this._tryAgainWaitTime);
                                }
                            }

                            // Same builder and password as the main build, now running against the
                            // swapped-in sub folder.
                            var buildError = await ProjectBuilder.BuildAsync(projectDirectory,
                                decompilePassword, this._fileSystem, this._stringParser);

                            for (int k = 0; k < moveRetryCount; k++)
                            {
                                try
                                {
                                    Directory.Move(decompileBackDir,
                                        subDecompileTmpDir);
                                    // Cleared once the sub folder is back in its own place, so
                                    // finally does not move the bin path again.
                                    occupyingSubDir = null;
                                    break;
                                }
                                catch (Exception)
                                {
                                    if (k == moveRetryCount - 1) throw;
                                    Thread.Sleep(this._tryAgainWaitTime);
                                }
                            }

                            // The first failing sub build stops the loop, so later sub CPUs are
                            // not built. Finally then restores the main folder from Bin_temp.
                            if (buildError != null)
                            {
                                errorCallback(buildError);
                                result = false;
                                return result;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        this._loggingService.Error(e.Message, e);
                        errorCallback(new FenviDor.Asynchronous.Error(e.Message,
                            e));
                        result = false;
                        return result;
                    }
                }
                finally
                {
                    // Runs on every exit from the swap, including early returns and caught
                    // exceptions. A sub folder still sitting in the bin path is moved back to its
                    // own place first; the original folder is moved back from Bin_temp only while
                    // its own path is empty.
                    if (occupyingSubDir != null && Directory.Exists(decompileBackDir) &&
                        !Directory.Exists(occupyingSubDir))
                    {
                        // A failure to return the sub folder is only logged, so the main folder's
                        // restore below is still attempted.
                        try
                        {
                            Directory.Move(decompileBackDir, occupyingSubDir);
                        }
                        catch (Exception e)
                        {
                            this._loggingService.Error(e.Message, e);
                        }
                    }
                    // This restore has no retry and no catch, so an exception thrown here leaves
                    // RecoverBinsAsync in place of the result set above.
                    if (Directory.Exists(tmpDecompileBackDir) &&
                        !Directory.Exists(decompileBackDir))
                    {
                        Directory.Move(tmpDecompileBackDir, decompileBackDir);
                    }
                }
            }
            // Reached with true when the swap was skipped or every round completed.
            return result;
        }
    }
}
