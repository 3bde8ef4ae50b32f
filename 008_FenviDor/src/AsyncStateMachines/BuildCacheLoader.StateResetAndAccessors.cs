/*
 * Resets the static caches, flags and service references that a project build fills, and supplies
 * small static helpers that take object arguments, cast them to concrete types and forward to a
 * single member or call. ResetBuildState reads three named entries from the CacheManager singleton
 * through GetCacheManager and GetCache3, in the same way the other helpers are meant to be
 * chained. Most helpers pass their result back as object, so callers cast again or pass it on to
 * another helper. A wrong argument type fails at the cast with InvalidCastException.
 */
#pragma warning disable 1591

namespace AsyncStateMachines
{
    using System;
    using System.Collections.Generic;
    using FenviDor.Cache;
    using FenviDor.DBModel;

    internal partial class BuildCacheLoader
    {
        /// <summary>
        /// Runs once, before the first access to any static member or the first instance of
        /// BuildCacheLoader; if RunStaticInitializer throws, later uses of the type fail with
        /// TypeInitializationException.
        /// </summary>
        static BuildCacheLoader()
        {
            RunStaticInitializer();
        }

        /// <summary>
        /// Clears cached tables, resets build flags and drops static service references so the next
        /// build reads fresh project data. Service references are only set to null here, not
        /// disposed. Caches are cleared next to the flag that goes with them, e.g. GraphicPositionCache
        /// with IsLoaded and StrCache/ResultCache with CacheEnabled.
        /// </summary>
        private void ResetBuildState()
        {
            // The build-in-progress flags on the project, window, font adapter and address types
            // are lowered first, before any shared collection is handed to a clearing helper.
            FenviDor.Project.FsProjectService.IsStartBuildProject = false;
            FenviDor.Hmi.Models.Window.HmiWindowHelper.isBuildTask = false;
            FenviDor.Project.FsProjectService.IsOpenProjectOther = false;
            FenviDor.Project.FsProjectService.IsCheckException = false;
            FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.NewFontInfoToEditableFontInfoAdapter.isStartBuild = false;
            // Each Clear helper receives the shared collection object itself, so the field keeps
            // pointing at the same instance.
            ClearGuidNullableIntMap(FenviDor.Project.FsProjectService.PLCIdDicCache);
            FenviDor.Project.FsProjectService.IsStartBuildWindows = false;
            ClearIntList(FenviDor.Hmi.DeviceTag.DeviceTagLibraryService.TagDeviceList);
            ClearIntMap(DeviceTags.DeviceTagLibraryService.registeredDeviceIds);
            ClearGraphicPositionMap(FenviDor.Bindings.ModelAccessHelper.GraphicPositionCache);
            FenviDor.Bindings.ModelAccessHelper.IsLoaded = false;
            ClearSwitchTagStateMap(TagTextCache.TagTextResolver.StateCache);
            ClearSwitchTagTextMap(TagTextCache.TagTextResolver.LanguageTextCache);
            ClearTStrMap(TagTextCache.TagTextResolver.TStrCache);
            ClearItemSequenceMap(TagTextCache.TagTextResolver.ResultCache);
            TagTextCache.TagTextResolver.IsCacheEnabled = false;
            ClearComponentSizeLimitMap(GraphicsBuildDispatch.BuildGraphicsDispatcher.ComponentSizeCache);
            GraphicsBuildDispatch.BuildGraphicsDispatcher.IsCacheReady = false;
            // LastSource, IdByGuid and IsInitialized are reset as a group, which leaves
            // ComponentConverter in its uninitialized state for the next build.
            ComponentAccessors.ComponentConverter.LastSource = null;
            ClearUintMap(ComponentAccessors.ComponentConverter.IdByGuid);
            ComponentAccessors.ComponentConverter.IsInitialized = false;
            ClearUintMap(IndicatorBuilder.IndicatorBuildHelpers.GroupIds);
            IndicatorBuilder.IndicatorBuildHelpers.IsBuildPending = false;
            // The font, device, address-label and tag-library service fields on the model and
            // helper types below are each nulled one by one; missing one leaves that type holding
            // the previous build's service.
            FenviDor.GraphicsDesigner.Presentation.Media.TextHelper.fontFileServiceObj = null;
            FenviDor.Hmi.Models.Address.AddressData.deviceServiceObj = null;
            FenviDor.Hmi.Models.Address.AddressData.deviceTagLibraryServiceObj = null;
            FenviDor.Hmi.Models.Address.AddressData.addressLabelServiceObj = null;
            FenviDor.Hmi.Models.Address.AddressData.variableTagLibraryServiceObj = null;
            FenviDor.Hmi.Models.Address.AddressData.IsBuildStart = false;
            FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel.deviceServiceObj = null;
            FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel.addressLabelServiceObj = null;
            FenviDor.Hmi.Models.Font.NewFontWithFontStyleChecker.fontFileServiceObj = null;
            ClearDeviceMap(FenviDor.Hmi.Address.AddressHelper.deviceListCache);
            FenviDor.Hmi.Address.AddressHelper.currentProjectObj = null;
            FenviDor.Hmi.Address.AddressHelper.deviceTagLibraryServiceObj = null;
            FenviDor.Hmi.Address.AddressHelper.variableTagLibraryServiceObj = null;
            AddressCompiler.RegisterCompiler.CachedServices = null;
            ClearTStrMap(StaticTextRendering.StaticTextBuilder.TextCache);
            StaticTextRendering.StaticTextBuilder.CacheEnabled = false;
            ClearDeviceInfoMap(FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.DeviceCoreInfoDic);
            FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.deviceServiceObj = null;
            FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.addressLabelServiceObj = null;
            VariableTagBuildLibrary.VariableTagBuildLibraryService.deviceService = null;
            FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextChecker.fsServiceContainerObj = null;
            FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsDataChecker.hmiProjectObj = null;
            FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsDataChecker.deviceServiceObj = null;
            FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardChecker.hmiWindowServiceObj = null;
            FenviDor.Hmi.Models.Components.Text.TextUtils.fontFileServiceObj = null;

            // The as cast gives null when GetCache3 returns null or the entry holds another type;
            // either case, or a null payload, skips the clear. The entry is never removed from the
            // CacheManager, only its dictionary is passed on.
            CacheObject<Dictionary<string, WindowsInfo>> windowInfos = GetCache3(GetCacheManager(), "BuildSqlWindowAllInfos") as CacheObject<Dictionary<string, WindowsInfo>>;
            if (windowInfos != null && windowInfos.GetCacheObject() != null)
            {
                ClearWindowsInfoMap(windowInfos.GetCacheObject());
            }

            // Both PLC info dictionaries go to the same helper, guarded in the same way as the
            // window infos.
            CacheObject<Dictionary<string, int?>> plcAllInfos = GetCache3(GetCacheManager(), "BuildPLCAllInfos") as CacheObject<Dictionary<string, int?>>;
            if (plcAllInfos != null && plcAllInfos.GetCacheObject() != null)
            {
                ClearNullableIntValues(plcAllInfos.GetCacheObject());
            }

            CacheObject<Dictionary<string, int?>> plcCoreInfos = GetCache3(GetCacheManager(), "BuildPLCCoreInfos") as CacheObject<Dictionary<string, int?>>;
            if (plcCoreInfos != null && plcCoreInfos.GetCacheObject() != null)
            {
                ClearNullableIntValues(plcCoreInfos.GetCacheObject());
            }

            // These caches have no matching flag to lower, so clearing them is the whole reset for
            // each.
            ClearStringMap(ComponentRendering.AlertEventTextRenderer.TextCache);
            ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic);
            ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic2);
            ClearStringListMap(TextLibraryService.TextLibraryService2.stringTablesByName);
            ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedPrograms);
            ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedWindows);
            FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._deviceServiceObj = null;
            FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._variableTagLibraryServiceObj = null;
        }

        /// <summary>
        /// Forwards to StartupHelper.Warmup with no argument and no return value.
        /// </summary>
        internal static void ExecuteServiceAction()
        {
            Startup.StartupHelper.Warmup();
        }

        /// <summary>
        /// Returns the constant true and reads no state; AlwaysFalse is its constant-false twin.
        /// </summary>
        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// Returns the CacheManager singleton typed as object; GetCache3 and RemoveCache3 cast it
        /// back, so only this value is a valid first argument for them.
        /// </summary>
        internal static object GetCacheManager()
        {
            return FenviDor.Cache.CacheManager.Instance;
        }
        
        /// <summary>
        /// Casts b to string, so a non-string key throws InvalidCastException. Example:
        /// GetCache3(GetCacheManager(), "BuildPLCAllInfos") as used in ResetBuildState.
        /// </summary>
        internal static object GetCache3(object a, object b)
        {
            return ((FenviDor.Cache.CacheManager)a).GetCache((string)b);
        }

        /// <summary>
        /// Removes the named entry from the CacheManager, unlike ResetBuildState, which only clears
        /// an entry's contents.
        /// </summary>
        internal static void RemoveCache3(object a, object b)
        {
            ((FenviDor.Cache.CacheManager)a).RemoveCache((string)b);
        }

        internal static void SaveUsageInfo()
        {
            FenviDor.Utility.UsageInfoHelper.SaveCurrentUsageInfo();
        }

        /// <summary>
        /// Reads the identity frame from a LocationFrames value; ExtractValue, GetBoxedValue and
        /// GetWrappedItem read the component, window and tab item frames of the same object.
        /// </summary>
        internal static object GetInnerObject(object a)
        {
            return ((LocationState.LocationFrames)a).IdentityLocationFrame;
        }

        /// <summary>
        /// Both operands are cast to IdentityLocationFrame before ==, so that type's equality
        /// operator is used if it declares one; otherwise the comparison is by reference. The frame
        /// inequality helpers below work the same way.
        /// </summary>
        internal static bool AreIdentityFramesEqual(object a, object b)
        {
            return (FenviDor.Locating.IdentityLocationFrame)a == (FenviDor.Locating.IdentityLocationFrame)b;
        }

        internal static object ExtractValue(object a)
        {
            return ((LocationState.LocationFrames)a).ComponentLocationFrame;
        }

        internal static bool AreComponentFramesDifferent(object a, object b)
        {
            return (FenviDor.Hmi.Models.Components.ComponentLocationFrame)a != (FenviDor.Hmi.Models.Components.ComponentLocationFrame)b;
        }

        /// <summary>
        /// Returns whatever AppendNew gives back for the location with frame b added.
        /// </summary>
        internal static object AppendLocationFrame(object a, object b)
        {
            return ((FenviDor.Locating.Location)a).AppendNew((FenviDor.Locating.LocationFrame)b);
        }

        internal static object GetBoxedValue(object a)
        {
            return ((LocationState.LocationFrames)a).WindowLocationFrame;
        }

        internal static object GetWrappedItem(object a)
        {
            return ((LocationState.LocationFrames)a).TabItemLocationFrame;
        }

        internal static bool AreTabItemFramesDifferent(object a, object b)
        {
            return (FenviDor.Locating.TabItemLocationFrame)a != (FenviDor.Locating.TabItemLocationFrame)b;
        }

        internal static object ParseString(object a, object b)
        {
            return ((Torvoto.Services.IStringParser)a).Parse((string)b);
        }

        internal static object GetWindowFrameName(object a)
        {
            return ((FenviDor.Hmi.Models.Window.WindowLocationFrame)a).Name;
        }

        /// <summary>
        /// Substitutes b into format a. Example: "{0} missing" with "Main" gives "Main missing"; a
        /// format that uses {1} throws FormatException.
        /// </summary>
        internal static object FormatText(object a, object b)
        {
            return string.Format((string)a, b);
        }

        internal static object GetComponentFrameName(object a)
        {
            return ((FenviDor.Hmi.Models.Components.ComponentLocationFrame)a).Name;
        }

        /// <summary>
        /// Same as FormatText with two values, for formats using {0} and {1}.
        /// </summary>
        internal static object FormatTextThreeArgs(object a, object b, object c)
        {
            return string.Format((string)a, b, c);
        }

        internal static object GetLocationDescription(object a)
        {
            return ((FenviDor.Locating.LocationFrame)a).GetDescription();
        }

        /// <summary>
        /// The builder is a mutable struct, so the caller must keep and use the one returned copy
        /// for the whole async method.
        /// </summary>
        internal static System.Runtime.CompilerServices.AsyncTaskMethodBuilder CreateAsyncTaskBuilder()
        {
            return System.Runtime.CompilerServices.AsyncTaskMethodBuilder.Create();
        }

        internal static object GetPrimaryProperty(object a)
        {
            return ((BuildPipeline.ProjectBuildContext)a).ProjectDirectory;
        }

        /// <summary>
        /// The two-step cast is needed because a user-defined conversion from PathName to string
        /// cannot be applied to an object directly: the value is first cast to PathName, then
        /// converted.
        /// </summary>
        internal static object ToPathString(object a)
        {
            return (string)(Torvoto.PathName)a;
        }

        /// <summary>
        /// Passes the object straight to DeviceDirectory without a cast; ConvertToTarget does the
        /// same with EthernetDeviceDirectory.
        /// </summary>
        internal static object ConvertViaHelper(object a)
        {
            return PathUtilities.PathProvider.DeviceDirectory(a);
        }

        /// <summary>
        /// Calls the ClearOrCreateDirectory extension method in static form, with the file system,
        /// the directory and the string parser cast from the three arguments in that order.
        /// </summary>
        internal static void RecreateDirectory(object a, object b, object c)
        {
            Torvoto.Services.FileSystemExtensionMethods.ClearOrCreateDirectory((Torvoto.Services.IFileSystem)a, (Torvoto.DirectoryName)b, (Torvoto.Services.IStringParser)c);
        }

        internal static object GetServices(object a)
        {
            return ((BuildPipeline.ProjectBuildContext)a).Services;
        }

        /// <summary>
        /// Gets the project service from an HmiServiceContainer; GetSecondaryItem gets the session
        /// cache from the same container type.
        /// </summary>
        internal static object GetAdapterTarget(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
        }

        internal static object GetModel(object a)
        {
            return ((DeviceHosting.IDeviceModelService)a).Model;
        }

        /// <summary>
        /// The next five helpers each read one settings member of HMIProjectModel: local
        /// connection, Ethernet connection, service, printer and keyboard info.
        /// </summary>
        internal static object GetLocalConnectionInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)a).LocalConnectionInfo;
        }

        internal static object GetEthernetConnectionInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)a).EthernetConnectionInfo;
        }

        internal static object GetServiceInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)a).ServiceInfo;
        }

        internal static object GetPrinterInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)a).PrinterInfo;
        }

        internal static object GetKeyboardInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)a).KeyboardInfo;
        }

        /// <summary>
        /// Returns the WindowMetadataManager instance from GetInstance, typed as object.
        /// </summary>
        internal static object ResolveDefaultProvider()
        {
            return WindowMetadata.WindowMetadataManager.GetInstance();
        }

        internal static object GetSecondaryItem(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).SessionCache();
        }

        internal static object ConvertToTarget(object a)
        {
            return PathUtilities.PathProvider.EthernetDeviceDirectory(a);
        }

        /// <summary>
        /// Looks up the Internet PLC configuration for the integer passed as b, through the device
        /// configuration service.
        /// </summary>
        internal static object GetInternetPlcConfig(object a, int b)
        {
            return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).GetInternetPlcConfiguration(b);
        }

        internal static int GetPlcId(object a)
        {
            return ((FenviDor.Hmi.Device.Configuration.IPlcConfiguration)a).Id;
        }

        /// <summary>
        /// Asks the read-only variable tag service whether device b is a variable tag device.
        /// </summary>
        internal static bool CheckVariableTagDevice(object a, int b)
        {
            return ((FenviDor.Hmi.DeviceTag.IReadonlyVariableTagService)a).IsVariableTagDevice(b);
        }

        /// <summary>
        /// Reads the station-number address of an Internet PLC model; GetAddressType and
        /// GetIndexPosition read fields of that kind of AddressModel.
        /// </summary>
        internal static object GetAddressOfStationNo(object a)
        {
            return ((FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel)a).AddressOfStationNo;
        }

        internal static FenviDor.Hmi.Address.AddressType GetAddressType(object a)
        {
            return ((FenviDor.Hmi.Models.Address.AddressModel)a).AddressType;
        }

        internal static System.Guid GetDeviceId2(object a)
        {
            return ((FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel)a).DeviceId;
        }

        /// <summary>
        /// Returns the port id that the device model service gives for device b, as a ushort.
        /// </summary>
        internal static ushort GetPortIdFor(object a, System.Guid b)
        {
            return ((DeviceHosting.IDeviceModelService)a).GetPortId(b);
        }

        /// <summary>
        /// Joins two path strings. Example: "C:\proj" and "dev" give "C:\proj\dev"; if b is rooted,
        /// such as "D:\x", the result is just "D:\x". A null argument throws ArgumentNullException.
        /// </summary>
        internal static object CombinePaths(object a, object b)
        {
            return System.IO.Path.Combine((string)a, (string)b);
        }

        internal static int GetIndexPosition(object a)
        {
            return ((FenviDor.Hmi.Models.Address.AddressModel)a).IndexPosition;
        }
    }
}
#pragma warning restore 1591
