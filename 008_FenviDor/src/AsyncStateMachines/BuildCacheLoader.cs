/*
 * Prepares an HMI project build and reports its failures. The constructor requires eight services,
 * and BuildProjectAsync passes the project file, progress monitor and error callback on to
 * BuildAsync. TryGenerateProject first runs GenerateDeviceModels, which resets the output
 * directory and exports local and Ethernet drivers, services, printer and keyboard settings from
 * the project model, and then exports the global configuration. ResolveLocation and
 * GetLocationErrorMessage branch on the same root frame of a location: the first builds a Location
 * path and the second a localized message. ClearCacheKeys removes every cache entry named in the
 * "Table_Cache_Keys" list, then removes the list itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Cache;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Hmi.Models.Window;
using FenviDor.Services;
using FenviDor.Workbench;
using BuildPipeline;
using ErrorReporting;
using Location = FenviDor.Locating.Location;

namespace AsyncStateMachines
{
  internal partial class BuildCacheLoader
  {
    private readonly IBuildMessageService buildMessageService;
    private readonly IStringParser configTemplate;
    private readonly IFileSystem fileService;
    private readonly IDependencyResolver dependencyResolver;
    private readonly IErrorPad errorPad;
    private readonly ILoggingService logger;
    private readonly IDeviceConfigurationService deviceConfigurationService;
    private readonly IAnalyticsMonitor analyticsMonitor;
    /// <summary>
    /// This is the only field not marked readonly, so its value can change after construction.
    /// </summary>
    private int driverIndex = 4096;
    private readonly object agFileDirectory = "HMI\\System\\AgFileDir";
    private readonly object marker = "AUMEXELF";

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public BuildCacheLoader(
      [NotNull] IBuildMessageService buildMessageService,
      [NotNull] IStringParser stringParser,
      [NotNull] IFileSystem fileSystem,
      [NotNull] IDependencyResolver dependencyResolver,
      [NotNull] IErrorPad errorPad,
      [NotNull] ILoggingService loggingService,
      [NotNull] IDeviceConfigurationService deviceConfigurationService,
      [NotNull] IAnalyticsMonitor analyticsMonitor)
    {
      // Each dependency is checked in turn, so the first null argument throws
      // ArgumentNullException with its parameter name and no instance is created. The [NotNull]
      // attributes enforce nothing at run time.
      this.buildMessageService = buildMessageService ?? throw new ArgumentNullException(nameof (buildMessageService));
      this.configTemplate = stringParser ?? throw new ArgumentNullException(nameof (stringParser));
      this.fileService = fileSystem ?? throw new ArgumentNullException(nameof (fileSystem));
      this.dependencyResolver = dependencyResolver ?? throw new ArgumentNullException(nameof (dependencyResolver));
      this.errorPad = errorPad ?? throw new ArgumentNullException(nameof (errorPad));
      this.logger = loggingService ?? throw new ArgumentNullException(nameof (loggingService));
      this.deviceConfigurationService = deviceConfigurationService ?? throw new ArgumentNullException(nameof (deviceConfigurationService));
      this.analyticsMonitor = analyticsMonitor ?? throw new ArgumentNullException(nameof (analyticsMonitor));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.AsyncStateMachine(typeof (BuildCacheLoader.BoolAsyncStateMachine))]
    public Task<bool> BuildProjectAsync(
      [NotNull] FileName projectFileName,
      [NotNull] IProgressMonitor progressMonitor,
      [NotNull] Action<Error> errorCallback)
    {
      // The body is BuildAsync (this entry's state machine as a plain async method).
      return this.BuildAsync(projectFileName, progressMonitor, errorCallback);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ClearCacheKeys(object state)
    {
      // The key list is read with an "as" cast, so a missing entry or one of another type gives
      // null and the removal loop is skipped.
      CacheObject<List<string>> cacheObject = GetCache3(GetCacheManager(), "Table_Cache_Keys") as CacheObject<List<string>>;
      List<string> stringList = cacheObject != null ? cacheObject.GetCacheObject() : null;
      if (stringList != null)
      {
        foreach (string current in stringList)
          RemoveCache3(GetCacheManager(), current);
      }
      // The index entry is removed even when it was absent or empty, and SaveUsageInfo runs in
      // every case.
      RemoveCache3(GetCacheManager(), "Table_Cache_Keys");
      SaveUsageInfo();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static Location ResolveLocation(object frame, object location)
    {
      // For a Windows root the path is location, then root, then the boxed frame value, then a
      // section, then the wrapped item. The section is Graphics followed by the component frame
      // when a component is present, or Properites when it is not. Example: a Windows frame with
      // component C gives location/root/value/Graphics/C/item.
      if (AreIdentityFramesEqual(GetInnerObject(frame), RootLocationTable.Windows))
      {
        if (AreComponentFramesDifferent(ExtractValue(frame), null))
          return (Location) AppendLocationFrame(AppendLocationFrame(AppendLocationFrame(AppendLocationFrame(AppendLocationFrame(location, GetInnerObject(frame)), GetBoxedValue(frame)), WindowLocationTable.Graphics), ExtractValue(frame)), GetWrappedItem(frame));
        return (Location) AppendLocationFrame(AppendLocationFrame(AppendLocationFrame(AppendLocationFrame(location, GetInnerObject(frame)), GetBoxedValue(frame)), WindowLocationTable.Properites), GetWrappedItem(frame));
      }
      // For any other root, the wrapped item is appended only when a tab item is present;
      // otherwise the path ends at the root.
      if (AreTabItemFramesDifferent(GetWrappedItem(frame), null))
        return (Location) AppendLocationFrame(AppendLocationFrame(location, GetInnerObject(frame)), GetWrappedItem(frame));
      return (Location) AppendLocationFrame(location, GetInnerObject(frame));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private string GetLocationErrorMessage(LocationState.LocationFrames codeManagerOperator)
    {
      // Roots are tested in a fixed order and the first match decides the message. An unrecognized
      // root yields String.Empty rather than an exception, so callers must treat empty text as "no
      // message".
      if (AreIdentityFramesEqual(GetInnerObject(codeManagerOperator), RootLocationTable.Windows))
      {
        // A window message with a component is formatted with two arguments, the window name and
        // the component name. Without a component, only the window name is used.
        if (AreComponentFramesDifferent(ExtractValue(codeManagerOperator), null))
          return (string) FormatTextThreeArgs(ParseString(this.configTemplate, "${res:Build_CrushException}"), GetWindowFrameName(GetBoxedValue(codeManagerOperator)), GetComponentFrameName(ExtractValue(codeManagerOperator)));
        return (string) FormatText(ParseString(this.configTemplate, "${res:Build_WindowPropertyCrushException}"), GetWindowFrameName(GetBoxedValue(codeManagerOperator)));
      }
      // Only the Configurations message takes an argument, the description of the wrapped item.
      // The Devices, Formula, Macro and WatchAddressTable messages are fixed resource strings.
      if (AreIdentityFramesEqual(GetInnerObject(codeManagerOperator), RootLocationTable.Configurations))
        return (string) FormatText(ParseString(this.configTemplate, "${res:Build_GlobalSettingsCrushException}"), GetLocationDescription(GetWrappedItem(codeManagerOperator)));
      if (AreIdentityFramesEqual(GetInnerObject(codeManagerOperator), RootLocationTable.Devices))
        return (string) ParseString(this.configTemplate, "${res:Build_CommunicationConnectionCrushException}");
      if (AreIdentityFramesEqual(GetInnerObject(codeManagerOperator), RootLocationTable.Formula))
        return (string) ParseString(this.configTemplate, "${res:Build_RecipeCrushException}");
      if (AreIdentityFramesEqual(GetInnerObject(codeManagerOperator), RootLocationTable.Macro))
        return (string) ParseString(this.configTemplate, "${res:Build_MacroCrushException}");
      if (AreIdentityFramesEqual(GetInnerObject(codeManagerOperator), RootLocationTable.WatchAddressTable))
        return (string) ParseString(this.configTemplate, "${res:Buid_WatchAddressException}");
      return String.Empty;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool TryGenerateProject(Action<Error> errorCallback, ProjectBuildContext buildContext)
    {
      // Only IOException is caught, and any other exception type propagates to the caller. Because
      // the global configuration export follows GenerateDeviceModels, it is skipped when device
      // generation throws. True is returned only when both steps complete.
      try
      {
        this.GenerateDeviceModels(buildContext);
        this.ExportGlobalConfig(buildContext.Services.ConfigurationStore().Global, buildContext.GetProjectDirectory());
      }
      catch (IOException ex)
      {
        // The Error is built with a null first argument and the caught exception, then handed to
        // the caller's callback instead of being rethrown.
        errorCallback(new Error(null, ex));
        return false;
      }
      return true;
    }

    /// <summary>
    /// Build receives ruleContext after progressMonitor, so its argument order differs from this
    /// signature's, and isHmiGimped defaults to false.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private Task<bool> BuildProjectInternalAsync(ProjectBuildContext buildContext, RuleContext ruleContext, IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback, bool isHmiGimped = false)
    {
      // The body is Build (this state machine as a plain async method).
      return this.Build(buildContext, progressMonitor, ruleContext, isHmiGimped);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void GenerateDeviceModels(BuildPipeline.ProjectBuildContext compiler)
    {
      // The directory comes from the context's primary property, converted to a path string and
      // back. RecreateDirectory runs before any export, so every export below targets the
      // directory it has just prepared.
      DirectoryName directory = (DirectoryName) ConvertViaHelper(ToPathString(GetPrimaryProperty(compiler)));
      RecreateDirectory(this.fileService, directory, this.configTemplate);
      // The model is cast directly to HMIProjectModel, so a model of another type throws
      // InvalidCastException before anything is exported.
      HMIProjectModel data = (HMIProjectModel) GetModel(GetAdapterTarget(GetServices(compiler)));
      // Local and Ethernet drivers receive the whole build context, while services, printer and
      // keyboard receive only the output directory. The exports run in this fixed order, and a
      // throw from one skips the rest.
      this.ExportLocalDrivers((LocalConnectionModel) GetLocalConnectionInfo(data), compiler);
      this.ExportEthernetDrivers((EthernetConnectionModel) GetEthernetConnectionInfo(data), compiler);
      this.ExportServices((ServiceModel) GetServiceInfo(data), (DirectoryName) GetPrimaryProperty(compiler));
      this.ExportPrinter((PrinterModel) GetPrinterInfo(data), (DirectoryName) GetPrimaryProperty(compiler));
      this.LoadKeyboardDriver((KeyboardModel) GetKeyboardInfo(data), (DirectoryName) GetPrimaryProperty(compiler));
    }
  }
}
