/*
 * Prepares shared state for a build by rebuilding cache-manager entries and resetting static
 * caches and service references held by many build helpers. It loads all window infos from the
 * data layer and stores them under "BuildSqlWindowAllInfos". It then walks the current project's
 * devices to build a GUID-to-device-id map and a GUID-to-alias map for Internet PLC devices, and
 * stores a PLC-id map from the device service. Next it clears a long series of static dictionaries
 * and lists and sets each helper's ready or pending flag. Finally it assigns project services to
 * static fields, re-reading the current project for each assignment.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FenviDor.Cache;
using FenviDor.DBModel;
using FenviDor.Hmi.Device;

namespace AsyncStateMachines
{
	internal partial class BuildCacheLoader
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RunBuildSequence()
		{
			// The `as` cast yields null when the key is absent or holds another type, so both null
			// checks guard the clear. A fresh dictionary is stored under the same key right after.
			var windowsInfoCache = GetCache3(GetCacheManager(), "BuildSqlWindowAllInfos") as CacheObject<Dictionary<string, WindowsInfo>>;
			if (windowsInfoCache != null && windowsInfoCache.GetCacheObject() != null)
				ClearWindowsInfoMap(windowsInfoCache.GetCacheObject());
			// The window map comes straight from the data layer, not from the project, so it is
			// refilled even when no project is open.
			Dictionary<string, WindowsInfo> windowsInfoCollections = FenviDor.DAL.OperationRecordDAL.GetWindowInfoAll();
			AddCacheObject(GetCacheManager(), "BuildSqlWindowAllInfos", new CacheObject<Dictionary<string, WindowsInfo>>(windowsInfoCollections, true));

			var plcAllInfoCache = GetCache3(GetCacheManager(), "BuildPLCAllInfos") as CacheObject<Dictionary<string, int?>>;
			if (plcAllInfoCache != null && plcAllInfoCache.GetCacheObject() != null)
				ClearNullableIntValues(plcAllInfoCache.GetCacheObject());

			object project = GetCurrentProject(GetHmiProjectService());
			// When no project is open, deviceService is null, and the device loop and
			// GetAllPLCIdDeviceId below both depend on it.
			var deviceService = (IDeviceService)(project != null ? GetDeviceService(GetHmiProjectServices(project)) : null);
			IEnumerable<IDeviceCoreInfo> deviceCoreInfoList = deviceService.GetDeviceCoreInfos();
			// Keyed by the device GUID's string form. A device whose id is null still gets an
			// entry with a null value.
			var deviceIdInfoDict = new Dictionary<string, int?>();
			// csvFilePaths, tagItemsByDevice and tagNamesByPosition are emptied before the loop so the loop below
			// refills them from the current project only.
			ClearGuidNameMap(VariableTagBuildLibrary.VariableTagBuildLibraryService.csvFilePaths);
			ClearVariableTagItemMap(VariableTagBuildLibrary.VariableTagBuildLibraryService.tagItemsByDevice);
			ClearVariableTags(VariableTagBuildLibrary.VariableTagBuildLibraryService.tagNamesByPosition);
			foreach (var deviceCoreInfo in deviceCoreInfoList)
			{
				// The first device seen for a GUID wins. For example, two devices sharing a GUID
				// with ids 3 and then 5 leave 3 in the map, and the second is skipped.
				if (!deviceIdInfoDict.ContainsKey(GetDeviceGuid(deviceCoreInfo).ToString()))
					deviceIdInfoDict.Add(GetDeviceGuid(deviceCoreInfo).ToString(), deviceCoreInfo == null ? null : GetDeviceId(deviceCoreInfo));
				// Every device goes into the id map, but only Internet PLC devices also record their
				// alias in csvFilePaths.
				if (GetDeviceType(deviceCoreInfo) != FenviDor.Hmi.Device.Configuration.DeviceType.InternetPLC)
					continue;
				// Unlike deviceIdInfoDict, this map is keyed by the GUID value itself, and the
				// alias is cast to string.
				if (!VariableTagBuildLibrary.VariableTagBuildLibraryService.csvFilePaths.ContainsKey(GetDeviceGuid(deviceCoreInfo)))
					VariableTagBuildLibrary.VariableTagBuildLibraryService.csvFilePaths.Add(GetDeviceGuid(deviceCoreInfo), (string)GetDeviceAlias(deviceCoreInfo));
			}
			// The map is built before it is cached, so the cache never holds a half-filled
			// dictionary.
			AddCacheObject(GetCacheManager(), "BuildPLCAllInfos", new CacheObject<Dictionary<string, int?>>(deviceIdInfoDict, true));

			var plcCoreInfoCache = GetCache3(GetCacheManager(), "BuildPLCCoreInfos") as CacheObject<Dictionary<string, int?>>;
			if (plcCoreInfoCache != null && plcCoreInfoCache.GetCacheObject() != null)
				ClearNullableIntValues(plcCoreInfoCache.GetCacheObject());
			// This map is taken whole from the device service rather than built from the loop
			// above. It is cached under its own key "BuildPLCCoreInfos".
			Dictionary<string, int?> plcIdDeviceIdDict = deviceService.GetAllPLCIdDeviceId();
			AddCacheObject(GetCacheManager(), "BuildPLCCoreInfos", new CacheObject<Dictionary<string, int?>>(plcIdDeviceIdDict, true));

			// From here on, each helper's caches are emptied and its flag is set afterwards. The
			// new build then starts with empty caches and the flags already set.
			FenviDor.Project.FsProjectService.IsStartBuildWindows = false;
			ClearGuidNullableIntMap(FenviDor.Project.FsProjectService.PLCIdDicCache);
			ClearIntList(FenviDor.Hmi.DeviceTag.DeviceTagLibraryService.TagDeviceList);
			ClearIntMap(DeviceTags.DeviceTagLibraryService.registeredDeviceIds);
			ClearGraphicPositionMap(FenviDor.Bindings.ModelAccessHelper.GraphicPositionCache);
			// IsLoaded is set only after GraphicPositionCache has been cleared on the line above.
			FenviDor.Bindings.ModelAccessHelper.IsLoaded = true;
			ClearSwitchTagStateMap(TagTextCache.TagTextResolver.StateCache);
			ClearSwitchTagTextMap(TagTextCache.TagTextResolver.LanguageTextCache);
			ClearTStrMap(TagTextCache.TagTextResolver.TStrCache);
			ClearItemSequenceMap(TagTextCache.TagTextResolver.ResultCache);
			// All four TagTextResolver caches are cleared before caching is switched on.
			TagTextCache.TagTextResolver.IsCacheEnabled = true;
			ClearComponentSizeLimitMap(GraphicsBuildDispatch.BuildGraphicsDispatcher.ComponentSizeCache);
			GraphicsBuildDispatch.BuildGraphicsDispatcher.IsCacheReady = true;

			// The current project is fetched again before each group of assignments instead of
			// reusing the earlier value. Each static therefore reflects whatever GetCurrentProject
			// returns at that point.
			project = GetCurrentProject(GetHmiProjectService());
			// LastSource is assigned before IsInitialized is set, so the flag never reports ready
			// without a service in place.
			ComponentAccessors.ComponentConverter.LastSource = project != null ? GetVariableTagLibraryService(GetHmiProjectServices(project)) : null;
			// IdByGuid is cleared between setting LastSource and setting IsInitialized.
			ClearUintMap(ComponentAccessors.ComponentConverter.IdByGuid);
			ComponentAccessors.ComponentConverter.IsInitialized = true;
			ClearUintMap(IndicatorBuilder.IndicatorBuildHelpers.GroupIds);
			IndicatorBuilder.IndicatorBuildHelpers.IsBuildPending = true;

			// This font service comes from GetFontFileService directly. The
			// NewFontWithFontStyleChecker below instead takes GetHmiFontFileService from the
			// project's services.
			FenviDor.GraphicsDesigner.Presentation.Media.TextHelper.fontFileServiceObj = (FenviDor.Services.IFontFileService)GetFontFileService();

			project = GetCurrentProject(GetHmiProjectService());
			// The four AddressData services resolve to null when no project is open. IsBuildStart
			// is set only after all four are assigned.
			FenviDor.Hmi.Models.Address.AddressData.deviceServiceObj = (IDeviceService)(project != null ? GetDeviceService(GetHmiProjectServices(project)) : null);
			project = GetCurrentProject(GetHmiProjectService());
			FenviDor.Hmi.Models.Address.AddressData.deviceTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IDeviceTagLibraryService)(project != null ? GetDeviceTagLibraryService(GetHmiProjectServices(project)) : null);
			project = GetCurrentProject(GetHmiProjectService());
			FenviDor.Hmi.Models.Address.AddressData.addressLabelServiceObj = (FenviDor.Hmi.AddressLabel.IAddressLabelService)(project != null ? GetAddressLabelService(GetHmiProjectServices(project)) : null);
			project = GetCurrentProject(GetHmiProjectService());
			FenviDor.Hmi.Models.Address.AddressData.variableTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IVariableTagLibraryService)(project != null ? GetVariableTagLibraryService(GetHmiProjectServices(project)) : null);
			FenviDor.Hmi.Models.Address.AddressData.IsBuildStart = true;

			// These calls have no null-project guard, unlike the ternary form used around them.
			FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel.deviceServiceObj = (IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
			FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel.addressLabelServiceObj = (FenviDor.Hmi.AddressLabel.IAddressLabelService)GetAddressLabelService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));

			project = GetCurrentProject(GetHmiProjectService());
			FenviDor.Hmi.Models.Font.NewFontWithFontStyleChecker.fontFileServiceObj = (FenviDor.Services.IFontFileService)(project != null ? GetHmiFontFileService(GetHmiProjectServices(project)) : null);
			ClearDeviceMap(FenviDor.Hmi.Address.AddressHelper.deviceListCache);
			// currentProjectObj must be set first, because the next line reads it to find the
			// device tag library service.
			FenviDor.Hmi.Address.AddressHelper.currentProjectObj = (FenviDor.Hmi.Project.IHmiProject)GetCurrentProject(GetHmiProjectService());
			FenviDor.Hmi.Address.AddressHelper.deviceTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IDeviceTagLibraryService)GetDeviceTagLibraryService(GetHmiProjectServices(FenviDor.Hmi.Address.AddressHelper.currentProjectObj));
			FenviDor.Hmi.Address.AddressHelper.variableTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IVariableTagLibraryService)GetVariableTagLibraryService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));

			project = GetCurrentProject(GetHmiProjectService());
			// CachedServices holds the variable tag library service, or null without a project.
			AddressCompiler.RegisterCompiler.CachedServices = project != null ? GetVariableTagLibraryService(GetHmiProjectServices(project)) : null;
			// StaticTextBuilder's text cache is cleared before CacheEnabled is set.
			ClearTStrMap(StaticTextRendering.StaticTextBuilder.TextCache);
			StaticTextRendering.StaticTextBuilder.CacheEnabled = true;

			// DeviceCoreInfoDic is cleared before its helper receives fresh device and address
			// label services.
			ClearDeviceInfoMap(FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.DeviceCoreInfoDic);
			FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.deviceServiceObj = (IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
			FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.addressLabelServiceObj = (FenviDor.Hmi.AddressLabel.IAddressLabelService)GetAddressLabelService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
			// The same device service object is stored here through the IReadonlyDeviceService
			// interface.
			VariableTagBuildLibrary.VariableTagBuildLibraryService.deviceService = (IReadonlyDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));

			project = GetCurrentProject(GetHmiProjectService());
			// StaticTextChecker receives the project's whole services object cast to
			// FsServiceContainer, not a single service.
			FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextChecker.fsServiceContainerObj = (FenviDor.Hmi.Services.FsServiceContainer)(project != null ? GetHmiProjectServices(project) : null);
			FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsDataChecker.hmiProjectObj = (FenviDor.Hmi.Project.IHmiProject)GetCurrentProject(GetHmiProjectService());
			FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsDataChecker.deviceServiceObj = (IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
			FenviDor.Hmi.Models.Components.Text.TextUtils.fontFileServiceObj = (FenviDor.Services.IFontFileService)GetFontFileService();

			project = GetCurrentProject(GetHmiProjectService());
			// The window service is null when no project is open.
			FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardChecker.hmiWindowServiceObj = (FenviDor.Hmi.Window.IHmiWindowService)(project != null ? GetWindowService(GetHmiProjectServices(project)) : null);
			// These text, offset, string table and window segment caches are only cleared here. No
			// flag is set for them in this sequence.
			ClearStringMap(ComponentRendering.AlertEventTextRenderer.TextCache);
			ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic);
			ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic2);
			ClearStringListMap(TextLibraryService.TextLibraryService2.stringTablesByName);
			ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedPrograms);
			ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedWindows);

			// IotPlatformLabelChecker's device and variable tag services are the last statics
			// assigned in the sequence.
			FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._deviceServiceObj = (IDeviceService)GetDeviceService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
			FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._variableTagLibraryServiceObj = (FenviDor.Hmi.DeviceTag.IVariableTagLibraryService)GetVariableTagLibraryService(GetHmiProjectServices(GetCurrentProject(GetHmiProjectService())));
		}
	}
}
