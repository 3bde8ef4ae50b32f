/*
 * Packages a project directory only when its tracked files have changed. It checks that copied
 * paths exist and, if the current HMI configuration lists sub-CPUs, repeats that check once per
 * sub-CPU output folder. For each sub-CPU, the main output folder is parked at a temporary path,
 * the sub-CPU folder is moved into the main output location, the check runs, and the folder is
 * moved back. Directory moves are retried using a configured count and wait, and a finally block
 * restores any folder left displaced. On success the change-tracking metadata is saved.
 */
using System;
using System.IO;
using System.Configuration;
using Torvoto;
using Torvoto.Services;
using Torvoto.Annotations;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Asynchronous;
using System.Threading;
using Torvoto.Infrastructure;

namespace PackageBuild
{
    /// <summary>
    /// Keeps no per-call state; each Packaging call resolves and initializes its own
    /// FileSynchronous instance.
    /// </summary>
    internal class ProjectPackager
    {
        private readonly IDependencyResolver _resolver;
        private readonly ILoggingService _loggingService;
        private readonly IStringParser _stringParser;

        /// <summary>
        /// Read once per instance from app settings before the constructor body runs, so a missing
        /// or non-numeric value makes construction throw. It is the millisecond delay passed to
        /// Thread.Sleep between move attempts.
        /// </summary>
        private int TryAgainWaitTime = Int32.Parse(ConfigurationManager.AppSettings["TryAgainWaitTime"]);


        /// <summary>
        /// Each dependency is checked here so a null fails at construction rather than partway
        /// through a packaging run.
        /// </summary>
        public ProjectPackager([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService, [NotNull] IStringParser stringParser)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            _resolver = resolver;
            _loggingService = loggingService;
            _stringParser = stringParser;
        }

        /// <summary>
        /// Returns true when nothing changed or every check passed, and false after passing one
        /// Error to errorAction. errorAction is called without a null check, so a null delegate
        /// would throw on the first failure.
        /// </summary>
        public bool Packaging([NotNull] DirectoryName directoryName, Action<Error> errorAction)
        {
            var fileSynchronous = _resolver.Resolve<FileSynchronous>();
            fileSynchronous.Initialize(directoryName);
            if (!fileSynchronous.AnyFileChanged)
            {
                // This early return skips SaveMetadatas, leaving the stored metadata untouched.
                _loggingService.Info("Already packaged.Skip it.");
                return true;
            }

            // The main output folder is checked first, before any folder is moved.
            var error = ErrorHelper.CheckCopiedPathsExistance(directoryName, _stringParser);
            if (error != null)
            {
                errorAction(error);
                return false;
            }

            var hmiInfo = FsProjectService.GetCurrentHMIInfo();
            var hmiConfig = hmiInfo?.HMIConfig;
            // With no HMI info, no config or an empty sub-CPU list, the rename block is skipped
            // and only the check above applies.
            if (hmiConfig != null && hmiConfig.SubCPUs != null && hmiConfig.SubCPUs.Count > 0)
            {
                var sourceBinPath = PathHelper.OutputDirectoryPathName(directoryName);
                var tempBinPath = Path.Combine(directoryName, "Bin_temp");
                // The sub-CPU folder that currently sits at the main output path, if any.
                string occupyingSubBinPath = null;
                try
                {
                    if (Directory.Exists(tempBinPath))
                    {
                        // Directory.Move fails when the destination already exists, so a leftover
                        // temp folder must go before the main folder is parked there.
                        Directory.Delete(tempBinPath, true);
                    }

                    if (!Directory.Exists(sourceBinPath))
                    {
                        errorAction(new Error(_stringParser.Format("${res:AutoRecover_SourceProjectDirectoryNotExists}", sourceBinPath), null));
                        return false;
                    }
                    // Shared by all the retry loops below; with a count of 0 no move is attempted.
                    var count = Int32.Parse(ConfigurationManager.AppSettings["MoveRetryCount"]);
                    // Each move is tried up to MoveRetryCount times, waiting between attempts. If
                    // every attempt fails, the last exception is rethrown and reported below.
                    for (int i = 0; i < count; i++)
                    {
                        try
                        {
                            //将主CPU的Bin文件夹备份
                            Directory.Move(sourceBinPath, tempBinPath);
                            break;
                        }
                        catch (Exception e)
                        {
                            _loggingService.Error("Package Rename bin Exception===>" + e.ToString());
                            // With MoveRetryCount 3, failures at i = 0 and 1 sleep and retry, and
                            // a failure at i = 2 rethrows into the outer catch.
                            if (i == count - 1) throw;
                            Thread.Sleep(TryAgainWaitTime);
                        }
                    }
                    //将SubBin 文件夹用于Run与生成操作
                    for (int i = 0; i < hmiConfig.SubCPUs.Count; i++)
                    {
                        // The sub-CPU folder name is derived from index i, so folders are visited
                        // in index order.
                        var tempSubBinPath = Path.Combine(directoryName, PathHelper.GetSubBinFolderName(i));
                        for (int j = 0; j < count; j++)
                        {
                            try
                            {
                                Directory.Move(tempSubBinPath, sourceBinPath);
                                // Recorded so the finally block knows which sub-CPU folder to move
                                // back if a later step throws.
                                occupyingSubBinPath = tempSubBinPath;
                                break;
                            }
                            catch (Exception e)
                            {
                                _loggingService.Error("Package Rename Subbin Exception===>" + e.ToString());
                                if (j == count - 1) throw;
                                Thread.Sleep(TryAgainWaitTime);
                            }
                        }
                        // The result is held until the sub-CPU folder has been moved back, so a
                        // failed check does not leave that folder at the main path.
                        error = ErrorHelper.CheckCopiedPathsExistance(directoryName, _stringParser);
                        //将SubBin文件夹移动回去
                        for (int j = 0; j < count; j++)
                        {
                            try
                            {
                                Directory.Move(sourceBinPath, tempSubBinPath);
                                occupyingSubBinPath = null;
                                break;
                            }
                            catch (Exception e)
                            {
                                _loggingService.Error("Package Move Subbin Exception===>" + e.ToString());
                                if (j == count - 1) throw;
                                Thread.Sleep(TryAgainWaitTime);
                            }
                        }
                        if (error != null)
                        {
                            errorAction(error);
                            // Returning here still runs finally, which moves the parked main
                            // folder back from tempBinPath.
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception, including the final failed attempt of a retried move, is
                    // logged and turned into an Error for the caller.
                    _loggingService.Error(e.Message, e);
                    errorAction(new Error(e.Message, e));
                    return false;
                }
                finally
                {
                    // A sub-CPU folder still sitting at the main output path goes back first.
                    if (occupyingSubBinPath != null && Directory.Exists(sourceBinPath) && !Directory.Exists(occupyingSubBinPath))
                    {
                        try
                        {
                            Directory.Move(sourceBinPath, occupyingSubBinPath);
                        }
                        catch (Exception e)
                        {
                            _loggingService.Error(e.Message, e);
                        }
                    }
                    //将主CPU的Bin文件夹重设回去
                    if (Directory.Exists(tempBinPath) && !Directory.Exists(sourceBinPath))
                    {
                        // Unlike the loops above, this one never rethrows: if every attempt fails
                        // it only logs, and the return value already chosen stands.
                        for (int i = 0; i < Int32.Parse(ConfigurationManager.AppSettings["MoveRetryCount"]); i++)
                        {
                            try
                            {
                                Directory.Move(tempBinPath, sourceBinPath);
                                break;
                            }
                            catch (Exception e)
                            {
                                _loggingService.Error("Package finally Move path Exception===>" + e.ToString());
                                Thread.Sleep(TryAgainWaitTime);
                            }
                        }
                    }
                }
            }

           
            
            // Reached only when every check passed; every failure path returns before this point.
            fileSynchronous.SaveMetadatas();
            return true;
        }
    }
}
