/*
 * Decides the project's build mode from the HMI hardware configuration, clears the project's bin
 * output with retries, and runs the load-and-generate stage of a build. ResolveBuildMode and
 * ApplyBuildModeSettings both write the shared FsProjectService values IsSameBiuldModel,
 * ProjectBuildModeId, IsProjectCompatibleModel and LastBuildModelType. RetryClearBinPath reads
 * IsSameBiuldModel, so it only sees a mode change when it runs after one of them.
 * ExecuteBuildAsync reports progress, empties the rule context's gateway dictionaries, loads the
 * build context, deploys the keyboard driver and writes the variable spreadsheet. Its nullable
 * result is true on success, false on errors, and null for a cancelled or unstarted build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto;
using DirectoryName = Torvoto.DirectoryName;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Configurations;
using FenviDor.Build.Operations;
using FenviDor.Build.Views.BuildMode;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using BuildPipeline;
using ErrorReporting;
using Exception = System.Exception;

namespace DriverPackaging
{
    internal partial class DriverPackager
    {
        /// <summary>
        /// Returns false only when the build-mode dialog answers false; every other path returns
        /// true. A hardware config with an empty SubCPUs list forces mode 0 and returns early,
        /// leaving LastBuildModelType untouched. When the config or its SubCPUs list is null,
        /// neither branch runs and the existing ProjectBuildModeId is compared as it stands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ResolveBuildMode()
        {
            var hmiInfo = GetCurrentHmiInfo();
            HMIConfig HardwareConfig = (HMIConfig)(hmiInfo != null ? GetHmiConfig2(hmiInfo) : null);
            // Reset first, so only a detected change further down can clear it; the early return
            // for an empty SubCPUs list therefore leaves it true.
            FsProjectService.IsSameBiuldModel = true;

            //如果没有二级cpu，切换构建类型无法做兼容处理
            if (HardwareConfig != null && HardwareConfig.SubCPUs != null && HardwareConfig.SubCPUs.Count <= 0)
            {
                FsProjectService.IsProjectCompatibleModel = false;
                FsProjectService.ProjectBuildModeId = 0;
                return true;
            }

            bool isBuildModeChecked = IsBuildModeChecked();
            if (HardwareConfig != null && HardwareConfig.SubCPUs != null && HardwareConfig.SubCPUs.Count > 0 &&
                !isBuildModeChecked)
            {
                // ProjectBuildModeId is not assigned in this method, so the comparison below uses
                // whatever FsProjectService holds once the dialog closes.
                FsProjectService.IsProjectCompatibleModel = true;

                //与上次构建的模式不匹配，弹出构建模式切换窗体选择目标模式
                var buildModelSelect = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
                var buildModelSelectViewModel = new BuildModeSelectViewModel();
                bool? rs = buildModelSelect.ShowDialog(buildModelSelectViewModel, null,
                    WindowManagerSettings.DefaultShowDialogSettings);

                // Only an explicit false cancels; a null dialog result counts as acceptance and
                // the method carries on.
                if (rs == false)
                {
                    ((IBuildMessageService)buildMessageService).AppendLine(
                        ((IStringParser)buildOptions).Parse("${res:Build.Output.Cancel}"));
                    return false;
                }
            }

            // A LastBuildModelType of -1 means no earlier mode is recorded, so no change is
            // flagged. Example: last 0 and now 1 sets IsSameBiuldModel to false; last -1 and now 1
            // leaves it true.
            if (FsProjectService.LastBuildModelType != -1 &&
                FsProjectService.LastBuildModelType != FsProjectService.ProjectBuildModeId)
            {
                FsProjectService.IsSameBiuldModel = false;
            }
            FsProjectService.LastBuildModelType = FsProjectService.ProjectBuildModeId;
            return true;
        }

        /// <summary>
        /// Chooses the mode without a dialog and never returns early. When sub-CPUs are present, an
        /// OEM name of "307" fixes mode 1 and otherwise GetBuildModeType decides. With no config, a
        /// null list or an empty list, the mode is 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyBuildModeSettings(bool isUpdateAction = false)
        {
            FsProjectService.IsSameBiuldModel = true;

            var hmiInfo = GetCurrentHmiInfo();
            HMIConfig HardwareConfig = (HMIConfig)(hmiInfo != null ? GetHmiConfig2(hmiInfo) : null);

            //如果HMI配置文件中SubCPUs为空则不处理
            if (HardwareConfig != null && HardwareConfig.SubCPUs != null && HardwareConfig.SubCPUs.Count > 0)
            {
                FsProjectService.IsProjectCompatibleModel = true;
                if ((string)GetOemName(GetProductInformation()) == "307")
                {
                    FsProjectService.ProjectBuildModeId = 1;
                }
                else
                {
                    FsProjectService.ProjectBuildModeId = GetBuildModeType();
                }
            }
            else
            {
                FsProjectService.IsProjectCompatibleModel = false;
                FsProjectService.ProjectBuildModeId = 0;
            }

            // Unlike ResolveBuildMode, a change is flagged only for compatible projects. Moving
            // from mode 1 to mode 0 through the else branch above therefore leaves
            // IsSameBiuldModel true.
            if (FsProjectService.IsProjectCompatibleModel &&
                FsProjectService.LastBuildModelType != -1 &&
                FsProjectService.LastBuildModelType != FsProjectService.ProjectBuildModeId)
            {
                FsProjectService.IsSameBiuldModel = false;
            }
            FsProjectService.LastBuildModelType = FsProjectService.ProjectBuildModeId;
        }

        /// <summary>
        /// Cleans the bin folder only when the build mode changed or IsOpenProjectOther is set. It
        /// makes up to three attempts and sleeps one second after each failure. After the third
        /// failure it returns normally, and the logged exceptions are the only trace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RetryClearBinPath()
        {
            #region 切换工程并且构建类型改变后清除Bin文件夹

            if (FsProjectService.IsSameBiuldModel && !FsProjectService.IsOpenProjectOther)
            {
                return;
            }

            FsProject prj = null;
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    LogError(logger, "Select BuildModel Is Different And Clear Bin Path===>");
                    // The project is read again on every attempt, so a retry uses whichever
                    // project is current at that moment.
                    prj = FsProjectService.CurrentProject as FsProject;
                    ((ServiceProviderBase)GetHmiProjectServices(GetProjectContext(prj)))
                        .GetRequiredService<ICleanOperation>(null)
                        .Clean((DirectoryName)GetProjectDirectory(prj), false);
                    break;
                }
                catch (Exception ex)
                {
                    // Blocks the calling thread between attempts. The logged count is zero-based,
                    // so the third failure logs 2.
                    Thread.Sleep(1000);
                    LogError(logger, "Again Count:" + i + ";Delete Bin Images Exception and Try Again===>" + ex);
                }
            }

            #endregion
        }

        /// <summary>
        /// Runs the same three-attempt clean as RetryClearBinPath but without the mode-change
        /// check, so the clean runs on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearBinPathOnException()
        {
            FsProject prj = null;
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    LogError(logger, "IsExceptionClearBuild Clear Bin Path===>");
                    prj = FsProjectService.CurrentProject as FsProject;
                    ((ServiceProviderBase)GetHmiProjectServices(GetProjectContext(prj)))
                        .GetRequiredService<ICleanOperation>(null)
                        .Clean((DirectoryName)GetProjectDirectory(prj), false);
                    break;
                }
                catch (Exception ex)
                {
                    Thread.Sleep(1000);
                    LogError(logger, "Again Count:" + i + ";Delete Bin Images Exception and Try Again===>" + ex);
                }
            }
        }

        /// <summary>
        /// 构建模式中如果Windows装置选择了KeyBoard装置,升级BuildLib（当前加载构建资源）中文件名称包含Keyboard的驱动
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeployKeyboardDriver(KeyboardModel keyboardModel, DirectoryName buildLibPath)
        {
            try
            {
                // Nothing is deployed when no port type is set or IsKeyboardUsed returns false.
                if (keyboardModel.KeyboardPortType != KeyboardPortType.None && IsKeyboardUsed(keyboardModel))
                {
                    // First throws when no config matches the port type. Like any other failure in
                    // this block, the catch below turns that into
                    // DeviceConfigurationMissingException.
                    KeyboardConfig keyboardConfig =
                        KeyboardConfigManager.KeyboardConfigs.First(
                            config => config.KeyboardModel.Equals(keyboardModel.KeyboardPortType));
                    DirectoryName libPath = (DirectoryName)ResolveKeyboardValue(buildLibPath.ToString());
                    CreateDirectoryWithParser(fileService, libPath, buildOptions);
                    // The source driver sits in the Keyboard subfolder of the link directory and
                    // is named by the matching config.
                    FileName fileName = new FileName(Path.Combine(GetLinkDirectory().ToString(), "Keyboard",
                        (string)GetKeyboardDriverName(keyboardConfig)));
                    // A missing source driver file is not an error: nothing is copied and the
                    // method returns.
                    if (FileExists2(fileService, fileName))
                    {
                        string comPort = (string)GetKeyboardComPort(keyboardModel);
                        // The driver slot comes from the trailing digits of the COM port name, made
                        // zero-based: "COM3" gives index 2 and the file drv_2.so, "COM12" drv_11.so. A
                        // port name not ending in a digit makes int.Parse throw, which surfaces as the
                        // missing-driver exception.
                        int driverIndex = int.Parse(KeyboardComSettings.KeyboardComMapper.TrailingDigits(comPort)) - 1;
                        CopyFileWithParser(fileService, fileName,
                            new FileName(Path.Combine(libPath.ToString(), string.Format("drv_{0}.so", driverIndex))),
                            buildOptions, false);
                    }
                }
            }
            catch (Exception)
            {
                throw new DeviceConfigurationMissingException(string.Concat("Keyboard driver: ",
                    GetKeyboardModelDriverName(keyboardModel), " not found."));
            }
        }

        /// <summary>
        /// A missing source folder makes this a no-op. A missing target is created before the
        /// parser-aware copy, so the copy always has a destination.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SyncBinaryFolders(DirectoryName sourceDirectory, DirectoryName targetDirectory)
        {
            if (!DirectoryExists2(fileService, sourceDirectory))
            {
                return;
            }

            if (!DirectoryExists2(fileService, targetDirectory))
            {
                CreateDirectoryOnFileSystem(fileService, targetDirectory);
            }

            CopyDirectoryWithParser(fileService, sourceDirectory, targetDirectory, buildOptions, null);
        }

        /// <summary>
        /// Publishes the "UniquePictureResult" result, then calls IsServiceReady, resets the
        /// instance returned by GetSharedInstance and calls CollectGarbage, in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportUniquePictureResult()
        {
            PublishResult(GetResultPublisher(), "UniquePictureResult");
            IsServiceReady();
            ResetInstance(GetSharedInstance());
            CollectGarbage();
        }

        #region 选择构建模式操作

        /// <summary>
        /// Returns true when loading and generation finish, and false on source-code errors or any
        /// other exception. Returns null when the context does not reach Begin, when cancellation
        /// is requested, or on InvalidVariableStringException. progressMonitor may be null;
        /// progress, cancellation checks and Done are then skipped, and a completed build returns
        /// true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool?> ExecuteBuildAsync(ProjectBuildContext buildContext, IProgressMonitor progressMonitor,
                                                    Action<Error> errorCallback, bool isConnectInfoMetadatChanged,
                                                    RuleContext ruleContext)
        {
            try
            {
                // 装载相关信息
                if (progressMonitor != null)
                {
                    await CleanBinPathAsync(progressMonitor);
                }
                // The three gateway dictionaries are emptied before LoadAsync so entries from an
                // earlier build on the same rule context do not remain.
                ruleContext.GatewaySpotNumberDic.Clear();
                ruleContext.GatewaySpotNumberDicSecond.Clear();
                ruleContext.GatewaySpotNumberMPLinkDic.Clear();
                
                await buildContext.LoadAsync(progressMonitor, isConnectInfoMetadatChanged, ruleContext);
                // A context that did not reach Begin, or a cancellation during loading, ends with
                // null after logging the state, the trigger type and the context text. Done is not
                // called on this path.
                if (buildContext.BuildingRaiseState != FenviDor.Build.Enunms.BuildingRaiseState.Begin
                    || (progressMonitor != null &&
                        progressMonitor.CancellationToken.IsCancellationRequested))
                {
                    WriteLine(
                           $"{System.Environment.NewLine}{System.Environment.NewLine}{System.Environment.NewLine}Building RaiseState: {buildContext.BuildingRaiseState}{System.Environment.NewLine}Building TriggerType: {buildContext.TriggerType} {System.Environment.NewLine}較è©ぜ{buildContext.TriggerType}較ы< ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― ― -」{System.Environment.NewLine}{buildContext.ToString()}");

                    return null;
                }
                else
                {
                    WriteLine((string.Format("Building ： {0} ",
                        Enum.GetName(typeof (FenviDor.Build.Enunms.BuildingRaiseState),
                            buildContext.BuildingRaiseState))));
                }

                // 生成Keboard装置相关的so文件
                DeployKeyboardDriver(buildContext.HmiConfig.KeyboardModel,
                    buildContext.HmiResourceDirectory + BuildOption.BuildLibPath);

                // 生成变量相关的表格文件
                FileName excelFileName = new FileName(
                    buildContext.HmiResourceDirectory.FilePath + ExcelUtils.VariablesExcelPath +
                    ExcelUtils.AUTO_GENERATE_FILE_NAME);
                // The spreadsheet path is joined by plain string concatenation, so
                // VariablesExcelPath must carry its own separators for the file to land in the
                // intended folder.
                ExcelUtils.CreateVariableTableExcel(excelFileName, buildContext.Fpouts);

                // Cancellation is checked again after generation. A driver and spreadsheet already
                // written stay in place when null is returned.
                if (progressMonitor != null)
                {
                    if (progressMonitor.CancellationToken.IsCancellationRequested)
                    {
                        WriteLine("Build canceled");
                        progressMonitor.Done(false);
                        return null;
                    }
                    else
                    {
                        WriteLine("Build succeeded");
                        progressMonitor.Done(true);
                        return true;
                    }
                }
                return true;
            }
            catch (SourceCodeErrorException errorException)
            {
                // Each error info is written out and false is returned; progressMonitor.Done is
                // not called on this path.
                foreach (BaseErrorInfo errorInfo in errorException.ErrorInfos)
                {
                    WriteLine(errorInfo.ToString());
                }

                return false;
            }
            catch (InvalidVariableStringException variableException)
            {
                // Returns null without logging and without calling Done.
                return null;
            }
            catch (Exception exception)
            {
                // The callback receives one Error with a fixed title and the exception source, and
                // an empty message is replaced by a fixed text. Done(false) follows, and control
                // then falls through to the return false below.
                if (errorCallback != null)
                {
                    string desc = exception.Message == string.Empty ? "編绩祿ゥ" : exception.Message;
                    errorCallback(new Error(ErrorType.Error,
                        "Technological parameter calculation exception.", exception.Source, desc, "0"));
                }
                if (progressMonitor != null)
                {
                    progressMonitor.Done(false);
                }
            }
            return false;
        }

        /// <summary>
        /// 设置Build生成阶段进度条信息。终止构建操作直接返回，内部构建逻辑中包含构建任务继续还是终止选项，在构建调度中断，此处不需处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task CleanBinPathAsync([NotNull] IProgressMonitor progressMonitor)
        {
            List<Task> tasks = new List<Task>();
            // The primary progress value is re-sent unchanged from the task service's monitor
            // while the label key changes; the secondary bar is set to 100.
            var progressTask = Task.Run(() => progressMonitor.SetProgressInfo((int)progressMonitor.TaskService.ProgressMonitor.Progress, null, "K1000_T0122"));
            var secondProgressTask = Task.Run(() => progressMonitor.SetSecondProgressInfo(string.Empty, 100, "K1000_T0122"));
            tasks.Add(progressTask);
            tasks.Add(secondProgressTask);

            // If cancellation is already requested, the two progress tasks are left running and
            // are not waited on.
            if (progressMonitor.CancellationToken.IsCancellationRequested == true)
            {
                return;
            }

            // Blocks until both updates finish. Nothing in this method is awaited, so the caller's
            // await completes only after WaitAll returns on the calling thread.
            Task.WaitAll(tasks.ToArray());
        }
        #endregion
    }
}
