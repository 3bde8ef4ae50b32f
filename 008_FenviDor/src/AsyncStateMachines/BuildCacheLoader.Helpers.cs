// The loader's object-typed helpers that its partial halves call; DriverPackaging/DriverPackager, a version
// of this class kept out of the build, does the same steps with the same helpers (most under other names,
// e.g. GetManufacturerDirectory, GetLoginCredentialInfo).
namespace AsyncStateMachines
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Models.Data;
    using FenviDor.Hmi.Models.Device;
    using FenviDor.Hmi.Models.OPCUA;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Locating;
    using FenviDor.Utility;
    using Torvoto;
    using Torvoto.Services;

    internal partial class BuildCacheLoader
    {
        // Text, paths and files.
        internal static object ConcatTwoStrings(object a, object b) { return string.Concat((string)a, (string)b); }
        internal static object ConcatThreeStrings(object a, object b, object c) { return string.Concat((string)a, (string)b, (string)c); }
        internal static object ConcatStrings2(object a, object b, object c) { return string.Concat((string)a, (string)b, (string)c); }
        internal static bool IsNullOrEmptyString(object a) { return string.IsNullOrEmpty((string)a); }
        internal static bool IsNullOrEmptyString2(object a) { return string.IsNullOrEmpty((string)a); }
        internal static bool StringsEqual(object a, object b) { return string.Equals((string)a, (string)b); }
        internal static bool StringEquals(object a, object b, StringComparison c) { return string.Equals((string)a, (string)b, c); }
        internal static int GetStringLength(object a) { return ((string)a).Length; }
        internal static int LastIndexOfString(object a, object b) { return ((string)a).LastIndexOf((string)b); }
        internal static object SubstringFrom(object a, int b) { return ((string)a).Substring(b); }
        internal static object SubstringRange(object a, int b, int c) { return ((string)a).Substring(b, c); }
        internal static int ParseInt(object a) { return int.Parse((string)a); }
        internal static object FormatWith2(object a, object[] b) { return string.Format((string)a, b); }
        internal static object FormatWithParser(object a, object b, object c) { return ServiceExtensions.Format((IStringParser)a, (string)b, (object[])c); }
        internal static object GetStringParser() { return FenviDor.Fs.StringParser; }
        internal static object GetStringParserService() { return FenviDor.Fs.StringParser; }
        internal static object CombinePathsThree(object a, object b, object c) { return Path.Combine((string)a, (string)b, (string)c); }
        internal static object CombinePathsFour(object a, object b, object c, object f) { return Path.Combine((string)a, (string)b, (string)c, (string)f); }
        internal static object CombinePathArray(object a) { return Path.Combine((string[])a); }
        internal static object CombineFileName(object a, object b) { return ((DirectoryName)a).CombineFile((string)b); }
        internal static object GetFileNameOnly(object a) { return Path.GetFileName((string)a); }
        internal static object GetParentDirectory2(object a) { return ((FileName)a).GetParentDirectory(); }
        internal static object GetAppBaseDirectory(object a) { return ((AppDomain)a).BaseDirectory; }
        internal static object GetCurrentAppDomain() { return AppDomain.CurrentDomain; }
        internal static object GetLibDirectory() { return FenviDor.PathManager.LibDirectory; }
        internal static object GetLinkDirectory() { return FenviDor.PathManager.LinkDirectory; }
        internal static object GetFilesInDirectory(object a, object b) { return Directory.GetFiles((string)a, (string)b); }
        internal static object LoadXElement(object a) { return System.Xml.Linq.XElement.Load((string)a); }
        internal static bool IsExistingFile(object a) { return File.Exists((string)a); }
        internal static bool FileExists2(object a) { return File.Exists((string)a); }
        internal static bool IsExistingDirectory(object a) { return Directory.Exists((string)a); }
        internal static void DeleteFile(object a) { File.Delete((string)a); }
        internal static void DeleteDirectory3(object a, bool b) { Directory.Delete((string)a, b); }
        internal static object CreateDirectoryAndGet(object a) { return Directory.CreateDirectory((string)a); }
        internal static bool InvokeFileExists(object a, object b) { return ((IFileSystem)a).FileExists((FileName)b); }
        internal static bool InvokeDirectoryExists(object a, object b) { return ((IFileSystem)a).DirectoryExists((DirectoryName)b); }
        internal static bool DirectoryExists2(object a, object b) { return ((IFileSystem)a).DirectoryExists((DirectoryName)b); }
        internal static void InvokeCopyFile(object a, object b, object c, bool f) { ((IFileSystem)a).CopyFile((FileName)b, (FileName)c, f); }
        internal static void CreateDirectoryAt(object a, object b) { ((IFileSystem)a).CreateDirectory((DirectoryName)b); }
        internal static void CreateDirectory2(object a, object b) { ((IFileSystem)a).CreateDirectory((DirectoryName)b); }
        internal static void DeleteDirectory2(object a, object b, bool c) { ((IFileSystem)a).DeleteDirectory((DirectoryName)b, c); }
        internal static void DeleteDirectoryWithFlag(object a, object b, bool c) { ((IFileSystem)a).DeleteDirectory((DirectoryName)b, c); }
        internal static void CreateDirectoryWithParser(object a, object b, object c) { FileSystemExtensionMethods.CreateDirectory((IFileSystem)a, (DirectoryName)b, (IStringParser)c); }
        internal static void ClearOrCreateDirectoryAt(object a, object b, object c) { FileSystemExtensionMethods.ClearOrCreateDirectory((IFileSystem)a, (DirectoryName)b, (IStringParser)c); }
        internal static void CopyFileWithParser(object a, object b, object c, object f, bool g) { FileSystemExtensionMethods.CopyFile((IFileSystem)a, (FileName)b, (FileName)c, (IStringParser)f, g); }
        internal static void CopyDirectoryWithParser(object a, object b, object c, object f, object g) { FileSystemExtensionMethods.CopyDirectory((IFileSystem)a, (DirectoryName)b, (DirectoryName)c, (IStringParser)f, (string)g); }
        internal static void CopyDirectory2(object a, object b, object c, object f, object g) { FileSystemExtensionMethods.CopyDirectory((IFileSystem)a, (DirectoryName)b, (DirectoryName)c, (IStringParser)f, (string)g); }

        // Logging, progress, threads.
        internal static void AddPerfLog2(object a, LogType b) { PerfLog.AddPerfLog((string)a, b); }
        internal static void StartPerfLog2(object a, int b) { PerfLog.StartPerfLog((string)a, b); }
        internal static void EndPerfLog2(object a) { PerfLog.EndPerfLog((string)a); }
        internal static void EndPerfLog(object a) { PerfLog.EndPerfLog((string)a); }
        internal static void LogError2(object a, object b, object c) { ((ILoggingService)a).Error(b, (Exception)c); }
        internal static void LogWarning(object a, object b) { ((ILoggingService)a).Warn(b); }
        internal static void WriteConsoleLine(object a) { Console.WriteLine((string)a); }
        internal static void CollectGarbage() { GC.Collect(); }
        internal static void PauseThread(int a) { Thread.Sleep(a); }
        internal static void QueueWorkItem(WaitCallback a) { ThreadPool.QueueUserWorkItem(a); }
        internal static void DisposeObject(object a) { ((IDisposable)a).Dispose(); }
        internal static System.Runtime.CompilerServices.TaskAwaiter GetTaskAwaiter(Task a) { return a.GetAwaiter(); }
        internal static object CreateSubTask2(object a, double b) { return ((IProgressMonitor)a).CreateSubTask(b); }
        internal static object CreateSubTask4(object a, double b) { return ((IProgressMonitor)a).CreateSubTask(b); }
        internal static void SetProgress(object a, double b) { ((IProgressMonitor)a).Progress = b; }
        internal static void SetTaskName(object a, object b) { ((IProgressMonitor)a).TaskName = (string)b; }
        internal static object GetAsynchronousWaitDialog() { return FenviDor.Fs.AsynchronousWaitDialog; }
        internal static object ShowWaitDialog4(object a, object b, bool c, bool f) { return ((FenviDor.Workbench.IAsynchronousWaitDialog)a).ShowWaitDialog((string)b, c, f); }
        internal static object TrackFeature2(object a, object b, object c) { return ((FenviDor.Services.IAnalyticsMonitor)a).TrackFeature((string)b, (string)c); }
        internal static void EndFeatureTracking(object a) { ((FenviDor.Services.IAnalyticsMonitorTrackedFeature)a).EndTracking(); }
        internal static void ClearErrorPad(object a) { ((FenviDor.Workbench.IErrorPad)a).ClearErrors(); }
        internal static void BringErrorPadToFront(object a) { ((FenviDor.Workbench.IErrorPad)a).BringToFront(); }
        internal static object GetCurrentApplication() { return System.Windows.Application.Current; }
        internal static object GetDispatcher(object a) { return ((System.Windows.Threading.DispatcherObject)a).Dispatcher; }
        internal static void BeginDispatcherInvoke(object a, Delegate b, object[] c) { ((System.Windows.Threading.Dispatcher)a).BeginInvoke(b, c); }

        // Located errors.
        internal static object GetExceptionMessage(object a) { return ((Exception)a).Message; }
        internal static void VisitTabItemLocation(object a, object b) { ((LocationState.LocationFrames)a).TabItemLocationFrame = (TabItemLocationFrame)b; }
        internal static void VisitIdentityLocation(object a, object b) { ((LocationState.LocationFrames)a).IdentityLocationFrame = (IdentityLocationFrame)b; }
        internal static object GetFrameLocation(object a) { return ((LocationState.LocationFrames)a).IdentityLocationFrame; }
        internal static bool AreLocationFramesEqual(object a, object b) { return (IdentityLocationFrame)a == (IdentityLocationFrame)b; }

        // The project's build flags and the file-change tracker.
        internal static bool IsRecompileBuild2() { return FenviDor.Project.FsProjectService.IsRecompileBuild; }
        internal static void SetRecompileBuild(bool a) { FenviDor.Project.FsProjectService.IsRecompileBuild = a; }
        internal static bool HasChangedMetadataFiles(object a) { return ((ProjectMetadata.ProjectMetadataManager)a).AnyFileChanged; }
        internal static bool IsConnectInfoMetadataChanged(object a) { return ((ProjectMetadata.ProjectMetadataManager)a).IsConnectInfoMetadatChanged; }
        internal static void SaveStepTracker(object a) { ((ProjectMetadata.ProjectMetadataManager)a).SaveMetadatas(); }
        // The last output step before the tracker is saved. DriverPackager calls FinalizeBuildOutput at the same place,
        // which no class has, and nothing beside the call says what work is left after the bin and sub-CPU copies, so
        // it does nothing.
        internal static void FinalizeBuild() { }
        internal static bool HasErrors(object a) { return ((ErrorReporting.RuleContext)a).HasErrors; }
        internal static bool GetHasErrors(object a) { return ((ErrorReporting.RuleContext)a).HasErrors; }

        // The build service, its contexts and rule results (FenviDor.Build.BuildService: DriverPackager reads the same
        // through BuildService.Instance's BuildContext, SubCpuBuildContext and RuleContext).
        internal static object GetBuildServiceInstance() { return FenviDor.Build.BuildService.Instance; }
        internal static object GetBuildServiceInstance2() { return FenviDor.Build.BuildService.Instance; }
        internal static object GetBuildServiceContainer(object a) { return ((FenviDor.Build.BuildService)a).GetHmiContext(); }
        internal static object GetBuildOutputDir(object a) { return ((FenviDor.Build.BuildService)a).GetSubCpuContext(); }
        internal static object GetBuildTargetName(object a) { return ((FenviDor.Build.BuildService)a).GetModuleErrors(); }
        internal static object GetBuildServiceContext(object a) { return ((FenviDor.Build.BuildService)a).GetModuleErrors(); }
        internal static bool IsBuildingForSubCpu(object a) { return ((FenviDor.Build.BuildService)a).IsBuildingForSubCPU; }
        internal static void SetIsBuildingForSubCpu(object a, bool b) { ((FenviDor.Build.BuildService)a).IsBuildingForSubCPU = b; }
        internal static object GetBuildContextServices(object a) { return ((BuildPipeline.ProjectBuildContext)a).Services; }
        internal static object GetBuildContextInfo(object a) { return ((BuildPipeline.ProjectBuildContext)a).ProjectDirectory; }
        internal static void AddWarningResult2(object a, object b, object c) { ((ErrorReporting.RuleContext)a).AddWarningResult((string)b, (Location)c); }
        internal static void AddWarningResult3(object a, object b, object c) { ((ErrorReporting.RuleContext)a).AddWarningResult((string)b, (Location)c); }
        internal static void RefreshErrors(object a) { ((ErrorReporting.RuleContext)a).RefreshError(); }
        internal static void RefreshErrors2(object a) { ((ErrorReporting.RuleContext)a).RefreshError(); }
        internal static void SetOutputDir(object a, object b) { ((ErrorReporting.RuleContext)a).OutputDir = (string)b; }
        // The selected bin folder of a project folder (the sub CPU's once PathProvider.SetSubIndices selects it).
        internal static object UnwrapPathHelper(object a) { return PathUtilities.PathProvider.BinDirectory(a); }
        internal static object CreateDirectoryName(object a) { return PathUtilities.PathProvider.BinDirectory(a); }
        // The sub CPU's Ethernet driver folder (where ExportVariableTags copies drv_N.csv), taken while SetSubIndices(0) holds.
        internal static object ToDirectoryName(object a) { return PathUtilities.PathProvider.EthernetDeviceDirectory(a); }

        // The build queue, the project's flags and the usage records (DriverPackager: BuildQueueService,
        // FsProjectService.IsModifyPublicBuild, GC.Collect between the steps).
        internal static void ClearBuildQueue(bool a) { FenviDor.Hmi.Services.BuildQueueService.Clear(a); }
        internal static bool HasPendingBuildTask() { return FenviDor.Hmi.Services.BuildQueueService.HasTask; }
        internal static bool IsBuildBusy() { return FenviDor.Hmi.Services.BuildQueueService.IsBusy; }
        internal static void ClearUsageInfoForBuild() { UsageInfoHelper.ClearForBuild(); }
        internal static bool ReadModifyPublicBuildFlag() { return FenviDor.Project.FsProjectService.IsModifyPublicBuild; }
        internal static void SetIsModifyPublicBuild(bool a) { FenviDor.Project.FsProjectService.IsModifyPublicBuild = a; }
        internal static void RunExternalInitializer() { GC.Collect(); }
        internal static void ClearVariableTags(object a) { ((System.Collections.IDictionary)a).Clear(); }
        internal static object GetRuntime(object a) { return ((FenviDor.Hmi.Device.Configuration.ISubCPUConfiguration)a).Runtime; }
        internal static object GetLostFilePath(object a) { return ((Torvoto.FsDataException.FsProjectFileLostException)a).Path; }
        internal static object GetImageFilePath(object a) { return ((Torvoto.FsDataException.FsImageFileInvalidException)a).ImageFilePath; }
        internal static object GetHelperResult(object a, object b) { return ResolveLocation(a, b); }
        internal static int GetLocationFrameCount(object a) { return ((System.Collections.Generic.ICollection<LocationFrame>)a).Count; }
        internal static object GetHmiServices(object a) { return ((FenviDor.Hmi.Project.IHmiProject)a).Services; }
        internal static object GetLocatingService(object a) { return ((FenviDor.Hmi.Services.FsServiceContainer)a).LocatingService; }

        // The driver folders under the selected bin folder (PathProvider; DriverPackager names the same ones).
        internal static object ResolveHelperA(object a) { return PathUtilities.PathProvider.PrinterDirectory(a); }
        internal static object ResolveHelperB(object a) { return PathUtilities.PathProvider.EthernetServiceDirectory(a); }
        internal static object ResolveHelperC(object a) { return PathUtilities.PathProvider.BinDirectory(a); }
        internal static object ResolveHelperD(object a) { return PathUtilities.PathProvider.SerialDeviceDirectory(a); }
        internal static object ResolveHelperE(object a) { return PathUtilities.PathProvider.SerialServiceDirectoryAlt(a); }
        internal static object ResolveHelperF(object a) { return PathUtilities.PathProvider.UploadDirectory(a); }
        internal static object ResolveHelperG(object a) { return PathUtilities.PathProvider.SerialServiceDirectory(a); }
        internal static int GetPortId4(object a) { return ((PortModel)a).PortID; }
        internal static void InvokeHelperVoid(int a, object b) { SetComPortLocation(a, b); }

        // The open project (DriverPackager's GetCurrentProject() and GetHmiInfo) and the tag library's CSV export.
        internal static object GetCurrentProject() { return FenviDor.Project.FsProjectService.CurrentProject; }
        internal static object GetProjectHmiInfo(object a) { return ((FenviDor.Project.FsProject)a).HMIInfo; }
        internal static object GetProjectService() { return FenviDor.Hmi.Services.HmiServices.ProjectService; }
        internal static int InvokeGenerateVariableTagCsv(object a, Guid b, string c, FenviDor.Hmi.Address.AddressType f, int g) { return ((VariableTags.IVariableTagService)a).GenerateVariableTagCsv(b, c, f, g); }

        // Device, driver and settings models.
        internal static object GetDeviceConfigName(object a) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfiguration)a).Name; }
        internal static object GetManufacturerDir(object a) { return ((ManufacturerConfig)a).Dir; }
        internal static object GetEthernetSetting(object a) { return ((EthernetPLCConfig)a).EthernetSetting; }
        internal static object GetExlibSetting(object a) { return ((EthernetSetting)a).Exlib; }
        internal static object GetSerialPlcConfig(object a, int b) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).GetSerialPlcConfiguration(b); }
        internal static object GetSlaveSerialPlcConfig(object a, int b) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).GetSlaveSerialPlcConfiguration(b); }
        internal static object GetEthernetServicePlcConfig(object a, int b) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).GetEthernetServicePlcConfiguration(b); }
        internal static object GetDeviceConfigurationService() { return FenviDor.Hmi.Services.HmiServices.DeviceConfigurationService; }
        internal static int GetEthernetPlcId(object a) { return ((FenviDor.Hmi.Models.Device.EthernetService.EthernetServiceModel)a).PLCID; }
        internal static object GetAccountAndPassword(object a) { return ((FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel)a).AccountAndPasswordInfo; }
        internal static bool UsesAccountAndPassword(object a) { return ((AccountAndPasswordModel)a).UseAccountAndPwd; }
        internal static object CloneAccountModel(object a) { return ((AccountAndPasswordModel)a).Clone(); }
        internal static object GetAccountUserName(object a) { return ((AccountAndPasswordModel)a).UserName; }
        internal static object GetAccountPassword(object a) { return ((AccountAndPasswordModel)a).Password; }
        internal static void SetAccountUserName(object a, object b) { ((AccountAndPasswordModel)a).UserName = (string)b; }
        internal static void SetAccountPassword(object a, object b) { ((AccountAndPasswordModel)a).Password = (string)b; }
        internal static object EncryptAes(object a, object b) { return AESUtils.AESEncrypt((string)a, (string)b); }
        internal static object GetUaClientInfo(object a) { return ((FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel)a).UAClientInfo; }
        internal static object GetLoginCredential(object a) { return ((OPCUAClientModel)a).LoginCredentialInfo; }
        internal static int GetAuthentication(object a) { return ((OPCUALoginCredentialModel)a).Authentication; }
        internal static object GetLoginUserName(object a) { return ((OPCUALoginCredentialModel)a).UserName; }
        internal static object GetLoginPassword(object a) { return ((OPCUALoginCredentialModel)a).Password; }
        internal static void SetLoginUserName(object a, object b) { ((OPCUALoginCredentialModel)a).UserName = (string)b; }
        internal static void SetLoginPassword(object a, object b) { ((OPCUALoginCredentialModel)a).Password = (string)b; }
        internal static int GetPortPlcId(object a) { return ((PortModel)a).PLCID; }
        internal static FenviDor.Hmi.Device.ModeType GetPortMode(object a) { return ((PortModel)a).Mode; }
        internal static bool IsPortUsed(object a) { return ((PortModel)a).IsUsed; }
        internal static bool IsPrintUsed(object a) { return ((PrinterModel)a).IsUsePrint; }
        internal static object GetPrinterConfigInstance() { return PrinterConfigCollection.Instance; }
        internal static object GetPrinterDriver(object a) { return ((PrinterConfig)a).Driver; }
        internal static bool IsKeyboardUsed(object a) { return ((KeyboardModel)a).IsUseKeyBoard; }
        internal static FenviDor.Hmi.Device.KeyboardPortType GetKeyboardPortType(object a) { return ((KeyboardModel)a).PortType; }
        internal static object GetKeyboardComPort(object a) { return ((KeyboardModel)a).ComPort; }
        internal static object GetKeyboardDriverName(object a) { return ((KeyboardConfig)a).DriverName; }
        internal static object GetHmiConfig(object a) { return ((FenviDor.HMIWizard.HMIProjectInfo)a).HMIConfig; }
        internal static object GetHmiConfigName(object a) { return ((HMIConfig)a).Name; }
        internal static int GetMaxStructTag(object a) { return ((HMIConfig)a).MaxStructTag; }
        internal static bool IsUploadEnabled(object a) { return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)a).UploadIsEnabled; }
        internal static bool IsDecompileEnabled(object a) { return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)a).DecompileIsEnabled; }

        // The restricted-device and macro checks (MacroLibraryBuilder's calls: the device configuration service's
        // IsDeviceGimped with the project model's ID; DriverPackager asks the macro project's HasMacro).
        internal static object GetHmiProjectFromContext(object a) { return ((BuildServices.HmiServiceContainer)a).DeviceConfigurationService(); }
        internal static object GetProjectSettings(object a) { return ((BuildServices.HmiServiceContainer)a).HmiProjectService(); }
        internal static object GetModel2(object a) { return ((DeviceHosting.IDeviceModelService)a).Model; }
        internal static int GetHmiProjectId(object a) { return ((HMIProjectModel)a).ID; }
        internal static bool IsDeviceGimped2(object a, int b) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).IsDeviceGimped(b); }
        internal static object GetDeviceList(object a) { return ((BuildServices.HmiServiceContainer)a).MacroPasswordService(); }
        internal static bool HasMacroFlag(object a) { return ((MacroServices.MacroService)a).HasMacro; }

        // The project's colour depth (ProjectBinaryBuilder reads the same from the project config cache).
        internal static object GetCurrentHelperInstance() { return ConfigurationCache.ProjectConfigCache.GetInstance(); }
        internal static object GetHelperServices(object a) { return ((ConfigurationCache.ProjectConfigCache)a).GetHmiProject(); }
        internal static int GetAdjustedColor(object a) { return ((HMIProjectModel)a).AdjustedColor; }

        // After the picture result is dropped (DriverPackager's ReportUniquePictureResult: IsServiceReady,
        // GetSharedInstance, ResetInstance): the order-id change flag is reset and the project config cache cleared.
        internal static bool IsEnabledByBridge() { return BuildMetadataChanges.ProjectChangeDetector.ResetOrderIdChanged(); }
        internal static object GetServiceInstance() { return ConfigurationCache.ProjectConfigCache.GetInstance(); }
        internal static void ResetService(object a) { ((ConfigurationCache.ProjectConfigCache)a).Reset(); }

        // Before the rules run (DriverPackager: metadataManager.Process(), which no class has): the change detector that
        // the window build and the alarm checks read (IsMetadataChanged, ShouldRebuildWindow, HasAlertChanges) takes
        // the changed files of this build's metadata manager; its Initialize is called nowhere else.
        internal static void ReportStatus(object a) { BuildMetadataChanges.ProjectChangeDetector.Initialize(a); }
        // The rule services drop their cached libraries before the check (DriverPackager: ruleContext.Services.PrepareForBuild()).
        internal static object GetErrorContextServices(object a) { return ((ErrorReporting.RuleContext)a).Services; }
        internal static void PrepareForBuild2(object a) { ((FenviDor.Hmi.Rule.RuleServiceContainer)a).PrepareForBuild(); }
        // The static constructor's hook: the resource loader hooked before first use, as the segment builders' static
        // initializers (InitializeStaticState) do.
        internal static void RunStaticInitializer() { EmbeddedResources.EmbeddedResourceLoader.EnsureHooked(); }
        // The start-up hook the bin step calls (001's AddressInfoMapper.RunInitialization is its start-up hook too; DriverPackager
        // calls InvokePackageStart there, which no class has): StartupHelper.Warmup, which does nothing.
        internal static void RunInitialization() { Startup.StartupHelper.Warmup(); }

        // The bin step (DriverPackager: the project directory from the build context, as a path): the image is
        // written to the project's bin\fshmi.bin, the file the simulator opens.
        internal static object InvokeServiceHost(object a) { return ((BuildPipeline.ProjectBuildContext)a).ProjectDirectory; }
        internal static object ConvertToPathString(object a) { return (string)(Torvoto.PathName)a; }
        internal static object ReturnLookupValue(object a) { return PathUtilities.PathProvider.HmiFirmwareFile(a); }
        // The wait for the macro compiles (MacroService.Check sets IsMacroBuilding while they run).
        internal static object GetHostServices(object a) { return ((BuildServices.HmiServiceContainer)a).MacroPasswordService(); }
        internal static bool GetMacroBuildingState(object a) { return ((MacroServices.MacroService)a).IsMacroBuilding; }
        // After the address map: the history-data service writes its windows' list to HistoryDataInfo.xml in the
        // selected bin folder (IHistoryDataService.Export is called nowhere else).
        internal static object GetBuildStatus(object a) { return ((BuildServices.HmiServiceContainer)a).ProjectLoader(); }
        internal static object ResolveSelectedItem(object a) { return PathUtilities.PathProvider.BinDirectory(a); }
        internal static void AddEntry(object a, object b) { ((HistoryDataExport.IHistoryDataService)a).Export((string)b); }

        /// <summary>
        /// PrepareBuildAsync's machine. DriverPackager's CleanBinPathAsync, the step at the same
        /// place (0.1 of the progress, before the project check), only posts two progress texts and returns, also
        /// when the build is cancelled; those texts go through monitor members that this IProgressMonitor does not
        /// declare, so the machine completes at once.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct BuildCacheStateMachine : System.Runtime.CompilerServices.IAsyncStateMachine
        {
            public int State;
            public System.Runtime.CompilerServices.AsyncTaskMethodBuilder Builder;
            public IProgressMonitor progressMonitor;
            void System.Runtime.CompilerServices.IAsyncStateMachine.MoveNext()
            {
                State = -2;
                Builder.SetResult();
            }
            void System.Runtime.CompilerServices.IAsyncStateMachine.SetStateMachine(System.Runtime.CompilerServices.IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }
    }
}
