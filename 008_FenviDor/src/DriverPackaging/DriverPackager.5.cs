/*
 * Rebuilds the build-wide caches and static service references from the project that is current
 * when this runs. It first loads window info from the data layer, device core infos and the
 * PLC-to-device id map from the project's device service, and stores each in the system cache
 * under a fixed key. Any dictionary already stored under that key is cleared first. It then
 * empties many static caches in text, graphics, address, alert and window-build helpers and sets
 * their ready or enabled flags. Last, it copies the current project's services, or the global font
 * file service, into static fields of those helpers and checkers.
 */
namespace DriverPackaging
{
    internal partial class DriverPackager
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeBuildCaches()
        {
            // The old entry is looked up by key and cast with as, so a missing key or an entry of
            // another type gives null and the clear is skipped.
            FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, FenviDor.DBModel.WindowsInfo>> windowsCache = GetCacheEntry(GetSystemCache(), "BuildSqlWindowAllInfos") as FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, FenviDor.DBModel.WindowsInfo>>;
            if (windowsCache != null && windowsCache.GetCacheObject() != null)
                ClearWindowsInfoMap(windowsCache.GetCacheObject());
            System.Collections.Generic.Dictionary<string, FenviDor.DBModel.WindowsInfo> windowsDic = FenviDor.DAL.OperationRecordDAL.GetWindowInfoAll();
            // A fresh dictionary from the data layer is stored under the same key the old one was
            // read from.
            AddCacheEntry(GetSystemCache(), "BuildSqlWindowAllInfos", new FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, FenviDor.DBModel.WindowsInfo>>(windowsDic, true));

            FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, int?>> allInfosCache = GetCacheEntry(GetSystemCache(), "BuildPLCAllInfos") as FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, int?>>;
            if (allInfosCache != null && allInfosCache.GetCacheObject() != null)
                ClearOptionalIntTable(allInfosCache.GetCacheObject());
            object project = GetCurrentProject(GetHmiProjectService());
            // The device service is resolved only when a current project exists; otherwise the
            // variable is null.
            FenviDor.Hmi.Device.IDeviceService deviceService = (FenviDor.Hmi.Device.IDeviceService)(project != null ? GetDeviceService(GetHmiProjectServices(project)) : null);
            System.Collections.Generic.IEnumerable<FenviDor.Hmi.Device.IDeviceCoreInfo> enumerable = deviceService.GetDeviceCoreInfos();
            // Despite the cache key it is stored under, this map collects every device the service
            // returns, not only PLCs. It is keyed by the device id as a string, with the device
            // number as the value.
            System.Collections.Generic.Dictionary<string, int?> allInfos = new System.Collections.Generic.Dictionary<string, int?>();
            // The CSV path map, the per-device tag items and the tag names by position are cleared before the loop, so only
            // devices of the current project end up in them.
            ClearGuidStringMap(VariableTagBuildLibrary.VariableTagBuildLibraryService.csvFilePaths);
            ClearVariableTagItemMap(VariableTagBuildLibrary.VariableTagBuildLibraryService.tagItemsByDevice);
            VariableTagBuildLibrary.VariableTagBuildLibraryService.tagNamesByPosition.Clear();
            System.Collections.Generic.IEnumerator<FenviDor.Hmi.Device.IDeviceCoreInfo> enumerator = enumerable.GetEnumerator();
            try
            {
                // The enumerator is advanced by hand so that the finally block below can dispose
                // it.
                while (AdvanceEnumerator(enumerator))
                {
                    FenviDor.Hmi.Device.IDeviceCoreInfo t = enumerator.Current;
                    // Only the first device seen for each id is kept. For example, if two entries
                    // report id 5 with numbers 1 and 2, the map ends with "5" → 1, and Add cannot
                    // throw on the duplicate.
                    if (!allInfos.ContainsKey(GetDeviceId(t).ToString()))
                        allInfos.Add(GetDeviceId(t).ToString(), t == null ? null : (int?)GetDeviceNumber(t));
                    // From here on, only PLC devices are handled; other device types are recorded
                    // in allInfos and skipped.
                    if (GetDeviceType(t) != FenviDor.Hmi.Device.Configuration.DeviceType.PLC)
                        continue;
                    // A PLC whose id is already present is skipped, so the first alias for an id
                    // wins and Add never meets a duplicate key.
                    if (VariableTagBuildLibrary.VariableTagBuildLibraryService.csvFilePaths.ContainsKey(GetDeviceId(t)))
                        continue;
                    // The PLC's alias is stored as the map value, keyed by the device id.
                    VariableTagBuildLibrary.VariableTagBuildLibraryService.csvFilePaths.Add(GetDeviceId(t), (string)GetDeviceAlias(t));
                }
            }
            finally
            {
                // Disposal sits in finally, so the enumerator is released even if reading a device
                // throws partway through the loop.
                if (enumerator != null)
                    DisposeResource(enumerator);
            }
            AddCacheEntry(GetSystemCache(), "BuildPLCAllInfos", new FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, int?>>(allInfos, true));

            FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, int?>> cacheObject = GetCacheEntry(GetSystemCache(), "BuildPLCCoreInfos") as FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, int?>>;
            if (cacheObject != null && cacheObject.GetCacheObject() != null)
                ClearOptionalIntTable(cacheObject.GetCacheObject());
            // The PLC id map comes from the read-only interface of the same device service used
            // for the loop above.
            System.Collections.Generic.Dictionary<string, int?> dictionary = ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetAllPLCIdDeviceId();
            AddCacheEntry(GetSystemCache(), "BuildPLCCoreInfos", new FenviDor.Cache.CacheObject<System.Collections.Generic.Dictionary<string, int?>>(dictionary, true));

            // The window-build start flag is reset to false here, while most other helpers below
            // get their flags set to true after their caches are emptied.
            FenviDor.Project.FsProjectService.IsStartBuildWindows = false;
            ClearGuidOptionalIntMap(FenviDor.Project.FsProjectService.PLCIdDicCache);
            ClearIntList(FenviDor.Hmi.DeviceTag.DeviceTagLibraryService.TagDeviceList);
            ClearIntIntMap(DeviceTags.DeviceTagLibraryService.registeredDeviceIds);
            ClearGraphicPositionMap(FenviDor.Bindings.ModelAccessHelper.GraphicPositionCache);
            // The loaded flag is set right after the position cache is emptied.
            FenviDor.Bindings.ModelAccessHelper.IsLoaded = true;
            ClearTagStateModelMap(TagTextCache.TagTextResolver.StateCache);
            ClearTagLanguageTextMap(TagTextCache.TagTextResolver.LanguageTextCache);
            ClearTextStructMap(TagTextCache.TagTextResolver.TStrCache);
            ClearEnumerableLookup(TagTextCache.TagTextResolver.ResultCache);
            // All four resolver caches are emptied before caching is switched on.
            TagTextCache.TagTextResolver.IsCacheEnabled = true;
            ClearComponentSizeLimits(GraphicsBuildDispatch.bwVdde7PtqNM0aNarAf.ComponentSizeCache);
            GraphicsBuildDispatch.bwVdde7PtqNM0aNarAf.IsCacheReady = true;

            // The current project is fetched again before each group of assignments. Each group
            // therefore uses whatever the project service returns at that point rather than the
            // value read before the device loop.
            project = GetCurrentProject(GetHmiProjectService());
            ComponentAccessors.ComponentConverter.LastSource = project != null ? GetVariableTagLibraryService(GetHmiProjectServices(project)) : null;
            ClearUintMap(ComponentAccessors.ComponentConverter.IdByGuid);
            ComponentAccessors.ComponentConverter.IsInitialized = true;
            ClearUintMap(IndicatorBuilder.IndicatorBuildHelpers.GroupIds);
            IndicatorBuilder.IndicatorBuildHelpers.IsBuildPending = true;
            // This helper gets the global font file service, whereas the font style checker
            // further down gets the project's own font file service.
            FenviDor.GraphicsDesigner.Presentation.Media.TextHelper.fontFileServiceObj = (FenviDor.Services.IFontFileService)GetGlobalFontFileService();

            project = GetCurrentProject(GetHmiProjectService());
            // The four address-data service fields follow one pattern: each is set to null when no
            // current project exists, and the build-start flag is set only after all four are
            // assigned.
            FenviDor.Hmi.Models.Address.AddressData.deviceServiceObj = (FenviDor.Hmi.Device.IDeviceService)(project != null ? GetDeviceService(GetHmiProjectServices(project)) : null);
            project = GetCurrentProject(GetHmiProjectService());
            FenviDor.Hmi.Models.Address.AddressData.deviceTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IDeviceTagLibraryService)(project != null ? GetDeviceTagLibraryService(GetHmiProjectServices(project)) : null);
            project = GetCurrentProject(GetHmiProjectService());
            FenviDor.Hmi.Models.Address.AddressData.addressLabelServiceObj = (FenviDor.Hmi.AddressLabel.IAddressLabelService)(project != null ? GetAddressLabelService(GetHmiProjectServices(project)) : null);
            project = GetCurrentProject(GetHmiProjectService());
            FenviDor.Hmi.Models.Address.AddressData.variableTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IVariableTagLibraryService)(project != null ? GetVariableTagLibraryService(GetHmiProjectServices(project)) : null);
            FenviDor.Hmi.Models.Address.AddressData.IsBuildStart = true;

            // Unlike the guarded assignments above, these two resolve the project's services
            // without checking the project for null.
            FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel.deviceServiceObj = (FenviDor.Hmi.Device.IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
            FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel.addressLabelServiceObj = (FenviDor.Hmi.AddressLabel.IAddressLabelService)GetAddressLabelService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));

            project = GetCurrentProject(GetHmiProjectService());
            FenviDor.Hmi.Models.Font.NewFontWithFontStyleChecker.fontFileServiceObj = (FenviDor.Services.IFontFileService)(project != null ? GetFontFileService(GetHmiProjectServices(project)) : null);
            ClearDeviceMap(FenviDor.Hmi.Address.AddressHelper.deviceListCache);
            // The project is stored first, and that stored project is then used to resolve the
            // device tag library service on the next line.
            FenviDor.Hmi.Address.AddressHelper.currentProjectObj = (FenviDor.Hmi.Project.IHmiProject)GetCurrentProject(GetHmiProjectService());
            FenviDor.Hmi.Address.AddressHelper.deviceTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IDeviceTagLibraryService)GetDeviceTagLibraryService(GetHmiProjectServices(FenviDor.Hmi.Address.AddressHelper.currentProjectObj));
            FenviDor.Hmi.Address.AddressHelper.variableTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IVariableTagLibraryService)GetVariableTagLibraryService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));

            project = GetCurrentProject(GetHmiProjectService());
            // The register compiler caches the project's variable tag library service, or null
            // when there is no project.
            AddressCompiler.RegisterCompiler.CachedServices = project != null ? GetVariableTagLibraryService(GetHmiProjectServices(project)) : null;
            ClearTextStructMap(StaticTextRendering.StaticTextBuilder.TextCache);
            // The static text cache is emptied before caching is enabled, so the builder starts
            // each run with no stored entries.
            StaticTextRendering.StaticTextBuilder.CacheEnabled = true;

            // The alert and event helper's device info map is emptied before its device and
            // address label services are replaced.
            ClearDeviceInfoMap(FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.DeviceCoreInfoDic);
            FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.deviceServiceObj = (FenviDor.Hmi.Device.IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
            FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.addressLabelServiceObj = (FenviDor.Hmi.AddressLabel.IAddressLabelService)GetAddressLabelService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
            // This field takes the device service result directly, without the interface cast used
            // for the other device-service fields.
            VariableTagBuildLibrary.VariableTagBuildLibraryService.deviceService = GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));

            project = GetCurrentProject(GetHmiProjectService());
            FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextChecker.fsServiceContainerObj = (FenviDor.Hmi.Services.FsServiceContainer)(project != null ? GetHmiProjectServices(project) : null);
            FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsDataChecker.hmiProjectObj = (FenviDor.Hmi.Project.IHmiProject)GetCurrentProject(GetHmiProjectService());
            FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsDataChecker.deviceServiceObj = (FenviDor.Hmi.Device.IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
            FenviDor.Hmi.Models.Components.Text.TextUtils.fontFileServiceObj = (FenviDor.Services.IFontFileService)GetGlobalFontFileService();

            project = GetCurrentProject(GetHmiProjectService());
            // The numeric keyboard checker gets the project's window service, or null when there
            // is no project.
            FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardChecker.hmiWindowServiceObj = (FenviDor.Hmi.Window.IHmiWindowService)(project != null ? GetWindowService(GetHmiProjectServices(project)) : null);
            // These caches are only emptied; no ready or enabled flag is set for them here.
            ClearStringMap(KfaPlroRAIZajq2aleF.AlertEventTextRenderer.TextCache);
            ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic);
            ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic2);
            ClearStringListMap(TextLibraryService.TextLibraryService2.stringTablesByName);
            // Both segment-builder maps, for programs and for windows, are emptied.
            ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedPrograms);
            ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedWindows);

            // The IoT platform label checker receives the device and variable tag library services
            // of the project that is current at this point.
            FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._deviceServiceObj = (FenviDor.Hmi.Device.IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
            FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._variableTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IVariableTagLibraryService)GetVariableTagLibraryService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
        }
    }
}
