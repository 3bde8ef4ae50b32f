/*
 * Runs a full HMI project build as one asynchronous method. It resets shared build flags on
 * FsProjectService, waits for the build queue to drain, and stops early when project metadata
 * reports no changed files. Otherwise it cleans the bin path, checks rules, prepares windows and
 * runs ExecuteBuildAsync for the main context. For a compatible model in TSP000 mode it runs a
 * second pass for the sub-CPU context, with its own output folder and macro step. A successful
 * build ends by saving metadata and packaging drivers, while known exceptions become build output
 * messages and a false result.
 */
namespace DriverPackaging
{
    using AddressMapping;
    using BuildPipeline;
    using ErrorReporting;
    using Torvoto;
    using Torvoto.Core;
    using Torvoto.FsDataException;
    using Torvoto.Infrastructure;
    using FenviDor.Asynchronous;
    using FenviDor.Build;
    using FenviDor.HMI.SplashScreen.Exceptions;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Window;
    using FenviDor.Locating;
    using FenviDor.Project;
    using FenviDor.Services;
    using FenviDor.Utility;
    using ICSharpCode.SharpDevelop.Gui;
    using LocationState;
    using PathUtilities;
    using ProjectMetadata;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    internal partial class DriverPackager
    {
        /// <summary>
        /// Returns true when the build is up to date or completes, and false when rule checking
        /// fails, errors remain after preparation, or a caught exception occurs. A non-null result
        /// from ExecuteBuildAsync is returned as it stands. errorCallback is passed to rule
        /// checking, to each ExecuteBuildAsync call and to location navigation after a
        /// LocationFrames exception.
        /// </summary>
        public async Task<bool> Build(string projectFileName, IProgressMonitor progressMonitor, Action<int, string> errorCallback)
        {
            // The pending-exception flag clears the bin path and is consumed here, so the next
            // build won't clear it again for the same reason. IsModifyPublicBuild also clears the
            // path but is only reset at the end of a successful build.
            if (FsProjectService.IsCheckException)
            {
                this.ClearBinPathOnException();
                FsProjectService.IsCheckException = false;
            }
            if (FsProjectService.IsModifyPublicBuild)
            {
                this.ClearBinPathOnException();
            }
            BuildQueueService.Clear(false);
            UsageInfoService.ClearUsageInfoForBuild();
            // Polls once a second on the calling thread until the queue is both empty and idle.
            // There is no timeout, so a queue that never drains keeps Build waiting here.
            while (BuildQueueService.HasTask || BuildQueueService.IsBusy)
            {
                this.logger.Warning("Waiting for BuildQueueService......");
                Thread.Sleep(1000);
            }
            var configuration = ConfigurationCentralizedManage.Instance;
            // A null configuration or a HmiConfig that fails the checks below leaves the project
            // marked as not compatible.
            HMIConfig hmiConfig = configuration == null ? null : (HMIConfig) configuration.HmiConfig;
            // Any sub-CPU entry marks the project as a compatible model. Together with TSP000
            // mode, this later enables the second, sub-CPU build pass.
            if ((hmiConfig != null) && (hmiConfig.SubCPUs != null) && (hmiConfig.SubCPUs.Count > 0))
            {
                FsProjectService.IsProjectCompatibleModel = true;
            }
            else
            {
                FsProjectService.IsProjectCompatibleModel = false;
            }
            // Tells other components that a build is in progress. The success path sets
            // IsStartBuildProject back to false.
            FsProjectService.IsStartBuildProject = true;
            FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.NewFontInfoToEditableFontInfoAdapter.isStartBuild = true;
            PerfLogHelper.AddPerfLog("Build Start", LogType.INFO);
            PerfLogHelper.StartPerfLog("Build Start Log==>", 1);
            this.errorPad.ClearErrors();
            ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:Build.Output.Start}"));
            PerfLogHelper.StartPerfLog("buildFileManager.AnyFileChanged_1", 0);
            ProjectMetadataManager metadataManager = ((IDependencyResolver) this.dependencyResolver).Resolve<ProjectMetadataManager>();
            // Metadata is rooted at the folder holding the project file, so AnyFileChanged,
            // Process, IsConnectInfoChanged and SaveMetadatas all work against that folder.
            metadataManager.Initialize(new DirectoryName(Path.GetDirectoryName(projectFileName)));
            // The build is skipped only when all three hold: no forced recompile, no changed file,
            // and the same build model. In that case only the address map is exported and the
            // up-to-date and finish messages are written.
            if (!FsProjectService.IsRecompileBuild && !metadataManager.AnyFileChanged() && FsProjectService.IsSameBiuldModel)
            {
                new AddrMapService().Export();
                ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:Build_Output_BuildUpToDate}"));
                ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:Build.Output.Finish}"));
                this.ResetBuildFlags();
                return true;
            }
            // A forced recompile is a one-shot request, consumed once a full build begins.
            FsProjectService.IsRecompileBuild = false;
            PerfLogHelper.EndPerfLog("buildFileManager.AnyFileChanged_1");
            // The tracked feature is ended on success and in the LocationFrames handler. Other
            // failure paths do not call EndTracking.
            IAnalyticsMonitorTrackedFeature trackedFeature = this.analyticsMonitor.TrackFeature("HMI_Build", null);
            try
            {
                try
                {
                    // holder carries the rule context and the sub-CPU build context into
                    // holder.RunAsync, which runs the macro step on another task.
                    BuildRuleHolder holder = new BuildRuleHolder();
                    GC.Collect();
                    this.InitializeBuildCaches();
                    PerfLogHelper.StartPerfLog("buildContext.InitializeAsync_2", 0);
                    // Cleaning is given 10% of the progress monitor's range and rule checking 20%,
                    // through CreateSubTask.
                    await this.CleanBinPathAsync(progressMonitor.CreateSubTask(0.1));
                    ProjectBuildContext buildContext = (ProjectBuildContext) BuildService.Instance.BuildContext;
                    PerfLogHelper.EndPerfLog("buildContext.InitializeAsync_2");
                    progressMonitor.TaskName = this.buildOptions.Parse("${res:Build_ValidatingTaskName}");
                    // A device for which IsDeviceGimped is true and that has macros only gets a
                    // warning here. The same flag is passed to BuildRulesAsync and later skips the
                    // sub-CPU macro step.
                    bool flag = DeviceHelper.IsDeviceGimped(buildContext.Services.Device, buildContext.Services.Project.Model.HmiProjectId);
                    if (flag && buildContext.Services.MacroProject.HasMacro)
                    {
                        BuildService.Instance.RuleContext.AddWarning(this.buildOptions.Parse("${res:Build_UnsupportMacroHint}"), new Location());
                        BuildService.Instance.RuleContext.RefreshErrorResults();
                    }
                    GC.Collect();
                    metadataManager.Process();
                    PerfLogHelper.StartPerfLog("CheckAsync_3", 0);
                    holder.ruleContext = (RuleContext) BuildService.Instance.RuleContext;
                    // The rule context is prepared and module errors are cleared before
                    // BuildRulesAsync, so checking does not start from the previous build's module
                    // errors.
                    holder.ruleContext.Services.PrepareForBuild();
                    holder.ruleContext.ClearModuleError(true);
                    bool checkResult = await this.BuildRulesAsync(buildContext, holder.ruleContext, progressMonitor.CreateSubTask(0.2), errorCallback, flag);
                    progressMonitor.TaskName = null;
                    holder.ruleContext.RefreshErrorResults();
                    // A failed check returns without writing the NotFinish message, unlike the
                    // error branch after PrepareBuildAsync.
                    if (!checkResult)
                    {
                        return false;
                    }
                    PerfLogHelper.EndPerfLog("CheckAsync_3");
                    PerfLogHelper.StartPerfLog("Windows_CheckAndBuildWindowAsync", 0);
                    await this.PrepareBuildAsync(holder.ruleContext);
                    // Errors added while PrepareBuildAsync runs stop the build, and the error pad
                    // is brought to the front.
                    if (holder.ruleContext.HasError)
                    {
                        ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:Build.Output.NotFinish}"));
                        holder.ruleContext.RefreshErrorResults();
                        this.errorPad.BringToFront();
                        return false;
                    }
                    PerfLogHelper.EndPerfLog("Windows_CheckAndBuildWindowAsync");
                    GC.Collect();
                    // The main context always builds with IsBuildingForSubCpu false. It is set
                    // true only inside the sub-CPU block and restored in that block's finally.
                    BuildService.Instance.IsBuildingForSubCpu = false;
                    // A null result means the build continues. Any value ends Build with that
                    // value and skips the sub-CPU pass, metadata saving and driver packaging.
                    bool? result = await this.ExecuteBuildAsync(buildContext, progressMonitor, errorCallback, metadataManager.IsConnectInfoChanged(), holder.ruleContext);
                    if (result.HasValue)
                    {
                        return result.Value;
                    }
                    // This is the main build's bin directory, which the non-24-bit branch copies
                    // into the sub-CPU bin directory after the sub-CPU build.
                    DirectoryName sourceDirectory = PathProvider.GetBinDirectory(buildContext.ProjectDirectory.ToString());
                    DirectoryName targetDirectory = null;
                    try
                    {
                        // Outside TSP000 mode, any leftover Subbin folder under the project is
                        // deleted. A failure is only logged and the build goes on.
                        if (FsProjectService.ProjectBuildModeId != FsProjectModelId.TSP000)
                        {
                            DirectoryName subbinDirectory = new DirectoryName(Path.Combine(buildContext.ProjectDirectory.ToString(), "Subbin"));
                            if (this.fileService.Exists(subbinDirectory))
                            {
                                this.fileService.DeleteDirectory(subbinDirectory, false);
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        this.logger.Error("Build Model Change Delete Subbin Failed===>", exception);
                    }
                    // The second pass runs only for a compatible model in TSP000 mode. Otherwise
                    // targetDirectory is still null when it reaches PackagePlcDrivers.
                    if (FsProjectService.IsProjectCompatibleModel && (FsProjectService.ProjectBuildModeId == FsProjectModelId.TSP000))
                    {
                        PerfLogHelper.AddPerfLog("Build SubCPU", LogType.INFO);
                        BuildService.Instance.IsBuildingForSubCpu = true;
                        try
                        {
                            holder.subCpuBuildContext = (ProjectBuildContext) BuildService.Instance.SubCpuBuildContext;
                            // Points PathProvider at sub index 0 for the sub-CPU pass. The finally
                            // block resets it to (null, null), so later path lookups are not left
                            // on the sub-CPU even if this pass throws.
                            PathProvider.SetSubIndices(0, null);
                            // The sub-CPU output directory is emptied or created before the macro
                            // step writes into its Macro subfolder.
                            this.fileService.ClearOrCreateDirectory(PathProvider.GetOutputDirectory(holder.subCpuBuildContext.ProjectDirectory.ToString()), this.buildOptions);
                            targetDirectory = PathProvider.GetPackageDirectory(holder.subCpuBuildContext.ProjectDirectory.ToString());
                            PerfLogHelper.StartPerfLog("MacroService.Check_7", 0);
                            // The macro step is skipped when the rule context already has errors
                            // or when the IsDeviceGimped flag was set.
                            if (!(holder.ruleContext.HasError || flag))
                            {
                                holder.ruleContext.CurrentSubCPUIndex = 0;
                                holder.ruleContext.OutputDir = Path.Combine(PathProvider.GetOutputDirectory(holder.subCpuBuildContext.ProjectDirectory.ToString()).ToString(), "Macro");
                                // holder.RunAsync is started through TaskExtensions.Run and
                                // awaited, so macro output is complete before the sub-CPU build
                                // runs.
                                await FenviDor.TaskExtensions.Run<Task>(new Func<Task>(holder.RunAsync));
                            }
                            PerfLogHelper.EndPerfLog("MacroService.Check_7");
                            this.driverIndex = 0x1000;
                            // The order depends on colour depth. At 24 bits, an existing sub-CPU
                            // Bin folder is copied into the output directory before the sub-CPU
                            // build. Otherwise the sub-CPU build runs first, and the main build's
                            // bin directory is then copied into the sub-CPU bin directory.
                            if (DisplaySettingsCache.Default.Snapshot.ColorDepth == 24)
                            {
                                DirectoryName binDirectory = new DirectoryName(Path.Combine(holder.subCpuBuildContext.ProjectDirectory.ToString(), "Bin"));
                                DirectoryName subOutputDirectory = PathProvider.GetOutputDirectory(holder.subCpuBuildContext.ProjectDirectory.ToString());
                                if (this.fileService.Exists(binDirectory))
                                {
                                    if (!this.fileService.Exists(subOutputDirectory))
                                    {
                                        this.fileService.CreateDirectory(subOutputDirectory);
                                    }
                                    this.fileService.CopyDirectory(binDirectory, subOutputDirectory, this.buildOptions, null);
                                    try
                                    {
                                        // Uses the Runtime of the first sub-CPU entry. When it is
                                        // non-empty and not "a8" (ignoring case), a file named
                                        // mplayer copied over from Bin is removed. A failure here
                                        // is only written to the console.
                                        string deviceName = string.Empty;
                                        if ((hmiConfig != null) && (hmiConfig.SubCPUs != null) && (hmiConfig.SubCPUs.Count > 0))
                                        {
                                            deviceName = hmiConfig.SubCPUs[0].Runtime;
                                        }
                                        if (!string.IsNullOrEmpty(deviceName) && !string.Equals("a8", deviceName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            string mplayerPath = Path.Combine(subOutputDirectory.ToString(), "mplayer");
                                            if (File.Exists(mplayerPath))
                                            {
                                                File.Delete(mplayerPath);
                                            }
                                        }
                                    }
                                    catch (System.Exception)
                                    {
                                        Console.WriteLine("删除mplayer异常");
                                    }
                                }
                                // With 24-bit depth, a null result falls through to the shared
                                // finish steps without copying the main bin directory.
                                result = await this.ExecuteBuildAsync(holder.subCpuBuildContext, progressMonitor, errorCallback, metadataManager.IsConnectInfoChanged(), holder.ruleContext);
                                if (result.HasValue)
                                {
                                    return result.Value;
                                }
                            }
                            else
                            {
                                result = await this.ExecuteBuildAsync(holder.subCpuBuildContext, progressMonitor, errorCallback, metadataManager.IsConnectInfoChanged(), holder.ruleContext);
                                if (result.HasValue)
                                {
                                    return result.Value;
                                }
                                // The copy runs only when the main bin directory exists, and the
                                // target bin directory is created first when it is missing.
                                if (this.fileService.Exists(sourceDirectory))
                                {
                                    DirectoryName subBinDirectory = PathProvider.GetBinDirectory(holder.subCpuBuildContext.ProjectDirectory.ToString());
                                    if (!this.fileService.Exists(subBinDirectory))
                                    {
                                        this.fileService.CreateDirectory(subBinDirectory);
                                    }
                                    this.fileService.CopyDirectory(sourceDirectory, subBinDirectory, this.buildOptions, null);
                                }
                            }
                        }
                        finally
                        {
                            BuildService.Instance.IsBuildingForSubCpu = false;
                            PathProvider.SetSubIndices(null, null);
                        }
                    }
                    // On success, metadata is saved so the next Build can find no changed files
                    // and take the early up-to-date return. targetDirectory is the sub-CPU package
                    // directory, or null when no sub-CPU pass ran.
                    this.FinalizeBuildOutput();
                    metadataManager.SaveMetadatas();
                    this.PackagePlcDrivers(buildContext, targetDirectory);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:Build.Output.Finish}"));
                    // Both AddressMapper switches are turned off once a build completes.
                    AddressMapper.AllowOverwrite = false;
                    AddressMapper.RetryOnFailure = false;
                    trackedFeature.EndTracking();
                    FsProjectService.IsStartBuildProject = false;
                    HmiWindowHelper.isBuildTask = false;
                    FsProjectService.IsExecuteClear = false;
                    PerfLogHelper.EndPerfLog("Build Start Log==>");
                    PerfLogHelper.AddPerfLog("Build Finish", LogType.INFO);
                    // The child-name cache and the open, exception and public-build flags are
                    // cleared only on this success path.
                    VariableTagManagerV2.cacheChildListNameDic.Clear();
                    FsProjectService.IsOpenProjectOther = false;
                    FsProjectService.IsCheckException = false;
                    FsProjectService.IsModifyPublicBuild = false;
                    // SyncTableCacheKeys is queued on the thread pool, so Build returns true
                    // without waiting for it.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.SyncTableCacheKeys));
                }
                catch (DeviceConfigurationMissingException exception2)
                {
                    // Each specific handler logs the exception, writes a message to the build
                    // output and returns false. Some also open a view.
                    this.logger.Error("Build Failed.", exception2);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(exception2.Message);
                    return false;
                }
                catch (ImportImageException exception3)
                {
                    this.logger.Error("Build Failed.", exception3);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(FsStringParser.Instance.Parse("${res:SplashScreenImageSizeError}"));
                    // An image-size error opens the splash-screen configuration view after the
                    // message.
                    AppService.Invoke<IViewContent>("OpenConfigSplashScreen", new object[0]);
                    return false;
                }
                catch (CultureNotFoundException exception4)
                {
                    this.logger.Error("Build Failed.", exception4);
                    ((IBuildMessageService) this.buildMessageService).AppendLine("LCID='" + exception4.InvalidCultureId.ToString() + FsStringParser.Instance.Parse("${res:CultureNotFound}"));
                    AppService.Invoke<IViewContent>("OpenHMIConfigurationView", new object[] { new Guid("3872b68c-2e31-4cd0-9c56-6718b7835ce5") });
                    return false;
                }
                catch (FsProjectFileLostException exception5)
                {
                    this.logger.Error("Build Failed.", exception5);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(string.Format(FsStringParser.Instance.Parse("${res:ProjectBuilding_FileLost}"), new object[] { exception5.File }));
                    return false;
                }
                catch (FsImageFileInvalidException exception6)
                {
                    this.logger.Error("Build Failed.", exception6);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(string.Format(FsStringParser.Instance.Parse("${res:Building_InvalidImageFile}"), new object[] { exception6.File }));
                    return false;
                }
                catch (FsDuplicateDataExcption exception7)
                {
                    this.logger.Error("Build Failed.", exception7);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(exception7.Message);
                    return false;
                }
                catch (LocationFrames locationException)
                {
                    this.logger.Error("Build Failed.", locationException);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:Build.Output.NotFinish}"));
                    // Splash-screen location errors stop after the picture message. Other
                    // locations get a crash message and are converted to a Location for
                    // navigation.
                    if (locationException.RootTable == RootLocationTable.SplashScreen)
                    {
                        ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:SplashScreen_PictureException}"));
                        return false;
                    }
                    ((IBuildMessageService) this.buildMessageService).AppendLine(this.GetCrushMessage(locationException));
                    trackedFeature.EndTracking();
                    Location newDestination = new Location();
                    Location location = locationException.ConvertLocation(newDestination);
                    // A converted location with no frames has nothing to navigate to.
                    if (location.Frames.Count < 1)
                    {
                        return false;
                    }
                    var project = HmiProjectService.Instance.CurrentProject;
                    // Navigation needs a current project and clears other locations. Without a
                    // project there is nothing to await and false is returned.
                    Task task = (project != null) ? ((ILocatingService) project.Services.LocatingService).Locate(location, new CancellationToken(), errorCallback, LocatingOption.ClearOtherLocation) : null;
                    if (task != null)
                    {
                        await task;
                    }
                    return false;
                }
                catch (System.Exception exception)
                {
                    // Any exception not matched above gets a generic failure message and false.
                    this.logger.Error("Unexpected build error.", exception);
                    ((IBuildMessageService) this.buildMessageService).AppendLine(this.buildOptions.Parse("${res:Build_BuildFailed}"));
                    return false;
                }
            }
            finally
            {
                // Runs on every exit after tracking starts, including the early returns for failed
                // checks and every caught exception.
                this.ResetBuildFlags();
                this.ReportUniquePictureResult();
            }
            // Reached only when the full build finishes without an earlier return.
            return true;
        }
    }
}
