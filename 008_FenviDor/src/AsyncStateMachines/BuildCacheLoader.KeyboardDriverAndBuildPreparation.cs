/*
 * Prepares and checks what a build needs, and records which build mode the project uses in static
 * FsProjectService fields that other code reads. ResolveBuildMode and UpdateBuildModeState work
 * out the mode id, either from the sub-CPU count and a selection dialog or from product
 * information, and compare it with LastBuildModelType to set IsSameBiuldModel.
 * ClearBinOnModelChange reads that flag to decide whether the bin output must be cleaned. The
 * other methods copy a keyboard driver into the output, mirror directories, start the validation
 * and preparation state machines, and drop cached picture results after a build.
 */
using Caliburn.Micro;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Operations;
using FenviDor.Build.Views.BuildMode;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.View;
using BuildPipeline;
using ErrorReporting;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace AsyncStateMachines
{
    internal partial class BuildCacheLoader
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadKeyboardDriver(KeyboardModel keyboardModel, DirectoryName outputDirectory)
        {
            // The filter holds the model so that its IsSameKeyboardDriver method can serve as the
            // predicate for First below.
            KeyboardFilter filter = new KeyboardFilter();
            filter.keyboardModel = keyboardModel;

            // Every failure inside this block becomes a DeviceConfigurationMissingException naming
            // the driver. That includes no matching config in First, a bad port name, and a failed
            // copy.
            try
            {
                // A keyboard with no port, or one that is not in use, is skipped without error.
                if (GetKeyboardPortType(filter.keyboardModel) == KeyboardPortType.None)
                {
                    return;
                }
                if (!IsKeyboardUsed(filter.keyboardModel))
                {
                    return;
                }

                KeyboardConfig keyboardConfig = KeyboardConfigManager.KeyboardConfigs.First(new Func<KeyboardConfig, bool>(filter.IsSameKeyboardDriver));
                // The driver directory is derived from the output directory and created before the
                // source driver file is checked. A missing driver file therefore still leaves the
                // directory in place.
                DirectoryName driverDirectory = (DirectoryName)ResolveHelperG(ToPathString(outputDirectory));
                CreateDirectoryWithParser(fileService, driverDirectory, configTemplate);

                // The source driver is looked up under the link directory in a "Keyboard" folder,
                // by the name the matching config gives.
                FileName driverFile = new FileName((string)CombinePathsThree(ToPathString(GetLinkDirectory()), "Keyboard", GetKeyboardDriverName(keyboardConfig)));
                // A missing driver file is not an error: the method returns and nothing is copied.
                if (!InvokeFileExists(fileService, driverFile))
                {
                    return;
                }

                // The trailing digits of the COM port name are read and taken as 1-based. For
                // example, "COM3" gives 3 - 1 = 2 and the file drv_2.so, "COM12" gives drv_11.so.
                // A port name with no trailing digit makes int.Parse throw.
                string comPort = (string)GetKeyboardComPort(filter.keyboardModel);
                int portIndex = ParseInt(KeyboardComSettings.KeyboardComMapper.TrailingDigits(comPort)) - 1;
                CopyFileWithParser(fileService, driverFile, new FileName((string)CombinePaths(ToPathString(driverDirectory), FormatText("drv_{0}.so", portIndex))), configTemplate, false);
            }
            catch (Exception)
            {
                throw new DeviceConfigurationMissingException((string)ConcatThreeStrings("Keyboard driver: ", filter.keyboardModel.DriverName, " not found."));
            }
        }

        /// <summary>
        /// Async method written out by hand: the caller's arguments and this instance are stored in
        /// the state machine, and State -1 marks it as not yet started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task<bool?> ValidateBuildAsync(ProjectBuildContext buildContext, IProgressMonitor progressMonitor, Action<Error> errorCallback, bool isConnectInfoMetadatChanged, RuleContext ruleContext)
        {
            BuildAsyncStateMachine stateMachine = default(BuildAsyncStateMachine);
            stateMachine.Owner = this;
            stateMachine.buildContext = buildContext;
            stateMachine.progressMonitor = progressMonitor;
            stateMachine.errorCallback = errorCallback;
            stateMachine.isConnectInfoMetadatChanged = isConnectInfoMetadatChanged;
            stateMachine.ruleContext = ruleContext;
            stateMachine.Builder = AsyncTaskMethodBuilder<bool?>.Create();
            stateMachine.State = -1;

            AsyncTaskMethodBuilder<bool?> builder = stateMachine.Builder;
            // Start runs the machine synchronously up to its first await that does not complete at
            // once. The returned task comes from the builder kept inside the machine.
            builder.Start(ref stateMachine);
            return stateMachine.Builder.Task;
        }

        /// <summary>
        /// Does nothing when the source is missing; otherwise creates the target if needed and
        /// copies the source contents into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SyncDirectories(DirectoryName source, DirectoryName target)
        {
            if (InvokeDirectoryExists(fileService, source))
            {
                if (!InvokeDirectoryExists(fileService, target))
                {
                    CreateDirectoryAt(fileService, target);
                }
                CopyDirectoryWithParser(fileService, source, target, configTemplate, null);
            }
        }

        /// <summary>
        /// Same pattern as ValidateBuildAsync, but the machine only needs the progress monitor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task PrepareBuildAsync([NotNull]
        IProgressMonitor progressMonitor)
        {
            BuildCacheStateMachine stateMachine = default(BuildCacheStateMachine);
            stateMachine.progressMonitor = progressMonitor;
            stateMachine.Builder = CreateAsyncTaskBuilder();
            stateMachine.State = -1;

            AsyncTaskMethodBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
            return stateMachine.Builder.Task;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task RunRulesAsync(RuleContext ruleContext)
        {
            // The machine takes nothing but its builder: it is BuildStarter's, which checks and builds the
            // windows through the build service.
            return BuildStarter.Instance.BuildWindowAsync();
        }

        /// <summary>
        /// Removes the "UniquePictureResult" entry from the cache manager, resets a service and
        /// then forces a garbage collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportPictureResult()
        {
            RemoveCache3(GetCacheManager(), "UniquePictureResult");
            IsEnabledByBridge();
            ResetService(GetServiceInstance());
            CollectGarbage();
        }

        /// <summary>
        /// Returns false only when the user cancels the build-mode dialog; every other path returns
        /// true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ResolveBuildMode()
        {
            HMIConfig config = null;
            object hmiInfo = GetCurrentHmiInfo();
            if (hmiInfo != null)
            {
                config = (HMIConfig)GetHmiConfig2(hmiInfo);
            }
            // Starts from "same mode"; only the comparison at the end can clear it.
            FsProjectService.IsSameBiuldModel = true;

            // With zero sub-CPUs the mode is fixed at 0 and the method returns before
            // LastBuildModelType is updated, so the next comparison still sees the older value.
            if (config != null && config.SubCPUs != null && GetSubCpuCount(config.SubCPUs) <= 0)
            {
                FsProjectService.IsProjectCompatibleModel = false;
                FsProjectService.ProjectBuildModeId = 0;
                return true;
            }

            bool isBuildModeChecked = IsBuildModeChecked();
            // The dialog appears only when sub-CPUs exist and the build mode has not been checked
            // yet. A null dialog result is treated as acceptance, because only false cancels.
            if (config != null && config.SubCPUs != null && GetSubCpuCount(config.SubCPUs) > 0 && !isBuildModeChecked)
            {
                FsProjectService.IsProjectCompatibleModel = true;
                IWindowManager windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
                BuildModeSelectViewModel viewModel = new BuildModeSelectViewModel();
                bool? dialogResult = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if (dialogResult == false)
                {
                    buildMessageService.AppendLine((string)ParseString(configTemplate, "${res:Build.Output.Cancel}"));
                    return false;
                }
            }

            // -1 means no earlier build mode is recorded. For example, last 1 and current 0 clears
            // IsSameBiuldModel, while last -1 and current 0 leaves it true.
            if (FsProjectService.LastBuildModelType != -1
                && FsProjectService.LastBuildModelType != FsProjectService.ProjectBuildModeId)
            {
                FsProjectService.IsSameBiuldModel = false;
            }
            FsProjectService.LastBuildModelType = FsProjectService.ProjectBuildModeId;
            return true;
        }

        /// <summary>
        /// Works out the mode without any dialog. Unlike ResolveBuildMode it always records the new
        /// LastBuildModelType, including the no-sub-CPU case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateBuildModeState(bool expandPublicAttribute = false)
        {
            FsProjectService.IsSameBiuldModel = true;

            HMIConfig config = null;
            object hmiInfo = GetCurrentHmiInfo();
            if (hmiInfo != null)
            {
                config = (HMIConfig)GetHmiConfig2(hmiInfo);
            }

            if (config != null && config.SubCPUs != null && GetSubCpuCount(config.SubCPUs) > 0)
            {
                FsProjectService.IsProjectCompatibleModel = true;
                // When the OEM name is "307", the mode id is fixed at 1. Otherwise it comes from
                // the stored build mode type.
                if (StringsEqual(GetOemName(GetProductInformation()), "307"))
                {
                    FsProjectService.ProjectBuildModeId = 1;
                }
                else
                {
                    FsProjectService.ProjectBuildModeId = GetBuildModeTypeInfo();
                }
            }
            else
            {
                FsProjectService.IsProjectCompatibleModel = false;
                FsProjectService.ProjectBuildModeId = 0;
            }

            // A mode change is flagged only for compatible projects, so a project without sub-CPUs
            // never clears IsSameBiuldModel here.
            if (FsProjectService.IsProjectCompatibleModel
                && FsProjectService.LastBuildModelType != -1
                && FsProjectService.LastBuildModelType != FsProjectService.ProjectBuildModeId)
            {
                FsProjectService.IsSameBiuldModel = false;
            }
            FsProjectService.LastBuildModelType = FsProjectService.ProjectBuildModeId;
        }

        /// <summary>
        /// Cleans the project's bin output when the build mode changed or IsOpenProjectOther is
        /// set, using the ICleanOperation from the project's service provider.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearBinOnModelChange()
        {
            if (FsProjectService.IsSameBiuldModel && !FsProjectService.IsOpenProjectOther)
            {
                return;
            }

            int retryCount = 0;
            // At most three attempts. Each failure is logged and followed by a one-second pause,
            // including the last one. After three failures the method returns without throwing.
            while (retryCount < 3)
            {
                try
                {
                    LogError(logger, "Select BuildModel Is Different And Clear Bin Path===>");
                    FsProject project = (FsProject)GetCurrentProject();
                    ((ServiceProviderBase)GetHmiProjectServices(GetProjectContext(project))).GetRequiredService<ICleanOperation>(null).Clean((DirectoryName)GetProjectDirectory(project), false);
                    return;
                }
                catch (Exception ex)
                {
                    SleepThread(1000);
                    LogError(logger, ConcatStrings("Again Count:", retryCount.ToString(), ";Delete Bin Images Exception and Try Again===>", ex.ToString()));
                    retryCount++;
                }
            }
        }

        /// <summary>
        /// Same clean-and-retry loop as ClearBinOnModelChange, but it always runs, with no check on
        /// the build-mode flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearBinWithRetry()
        {
            int retryCount = 0;
            while (retryCount < 3)
            {
                try
                {
                    LogError(logger, "IsExceptionClearBuild Clear Bin Path===>");
                    FsProject project = (FsProject)GetCurrentProject();
                    ((ServiceProviderBase)GetHmiProjectServices(GetProjectContext(project))).GetRequiredService<ICleanOperation>(null).Clean((DirectoryName)GetProjectDirectory(project), false);
                    return;
                }
                catch (Exception ex)
                {
                    SleepThread(1000);
                    LogError(logger, ConcatStrings("Again Count:", retryCount.ToString(), ";Delete Bin Images Exception and Try Again===>", ex.ToString()));
                    retryCount++;
                }
            }
        }
    }
}
