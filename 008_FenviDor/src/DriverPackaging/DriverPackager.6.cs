/*
 * Returns the packager's shared build state to an idle baseline in one call. Build flags spread
 * across many static classes are set to false, and cached service and project references are set
 * to null. Static collection caches are passed to Clear helpers chosen by their element types.
 * Three further caches are fetched from CacheManager by string key and are cleared only when an
 * entry of the expected type holds a non-null dictionary.
 */
using System.Collections.Generic;
using FenviDor.Cache;
using FenviDor.DBModel;

namespace DriverPackaging
{
	internal partial class DriverPackager
	{
		/// <summary>
		/// NoInlining makes the JIT keep this as a separate method, so it is never folded into a
		/// caller's body.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ResetBuildCaches()
		{
			// Build-progress flags are reset to false here, and more appear further down beside
			// the caches they accompany.
			FenviDor.Project.FsProjectService.IsStartBuildProject = false;
			FenviDor.Hmi.Models.Window.HmiWindowHelper.isBuildTask = false;
			FenviDor.Project.FsProjectService.IsOpenProjectOther = false;
			FenviDor.Project.FsProjectService.IsCheckException = false;
			FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty.NewFontInfoToEditableFontInfoAdapter.isStartBuild = false;
			// Collection fields are passed to a Clear helper instead of being reassigned, so the
			// field keeps pointing at the same instance.
			ClearGuidOptionalIntMap(FenviDor.Project.FsProjectService.PLCIdDicCache);
			FenviDor.Project.FsProjectService.IsStartBuildWindows = false;
			ClearIntList(FenviDor.Hmi.DeviceTag.DeviceTagLibraryService.TagDeviceList);
			ClearIntIntMap(DeviceTags.DeviceTagLibraryService.registeredDeviceIds);
			ClearGraphicPositionMap(FenviDor.Bindings.ModelAccessHelper.GraphicPositionCache);
			FenviDor.Bindings.ModelAccessHelper.IsLoaded = false;
			ClearTagStateModelMap(TagTextCache.TagTextResolver.StateCache);
			ClearTagLanguageTextMap(TagTextCache.TagTextResolver.LanguageTextCache);
			ClearTextStructMap(TagTextCache.TagTextResolver.TStrCache);
			ClearEnumerableLookup(TagTextCache.TagTextResolver.ResultCache);
			// IsCacheEnabled is turned off only after StateCache, LanguageTextCache, TStrCache and
			// ResultCache have gone through their helpers.
			TagTextCache.TagTextResolver.IsCacheEnabled = false;
			ClearComponentSizeLimits(GraphicsBuildDispatch.ComponentSizeLimitCache.ComponentSizeCache);
			GraphicsBuildDispatch.ComponentSizeLimitCache.IsCacheReady = false;
			// LastSource, IdByGuid and IsInitialized form one group for ComponentConverter and are
			// reset together.
			ComponentAccessors.ComponentConverter.LastSource = null;
			ClearUintMap(ComponentAccessors.ComponentConverter.IdByGuid);
			ComponentAccessors.ComponentConverter.IsInitialized = false;
			ClearUintMap(IndicatorBuilder.IndicatorBuildHelpers.GroupIds);
			IndicatorBuilder.IndicatorBuildHelpers.IsBuildPending = false;
			// Setting these static service references to null releases this class's hold on the
			// objects they pointed to.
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
			ClearTextStructMap(StaticTextRendering.StaticTextBuilder.TextCache);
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

			// The `as` cast gives null when the stored entry is not exactly
			// CacheObject<Dictionary<string, WindowsInfo>>, and then the whole step is skipped
			// without an error.
			CacheObject<Dictionary<string, WindowsInfo>> windowCache = CacheManager.Instance.GetCache("BuildSqlWindowAllInfos") as CacheObject<Dictionary<string, WindowsInfo>>;
			// GetCacheObject is null-checked before use because the cache wrapper can exist while
			// holding no dictionary.
			if (windowCache != null && windowCache.GetCacheObject() != null)
			{
				ClearWindowsInfoMap(windowCache.GetCacheObject());
			}

			// "BuildPLCAllInfos" and "BuildPLCCoreInfos" hold the same dictionary type and go
			// through the same ClearOptionalIntTable helper, each guarded in the same way.
			CacheObject<Dictionary<string, int?>> plcAllInfoCache = CacheManager.Instance.GetCache("BuildPLCAllInfos") as CacheObject<Dictionary<string, int?>>;
			if (plcAllInfoCache != null && plcAllInfoCache.GetCacheObject() != null)
			{
				ClearOptionalIntTable(plcAllInfoCache.GetCacheObject());
			}

			CacheObject<Dictionary<string, int?>> plcCoreInfoCache = CacheManager.Instance.GetCache("BuildPLCCoreInfos") as CacheObject<Dictionary<string, int?>>;
			if (plcCoreInfoCache != null && plcCoreInfoCache.GetCacheObject() != null)
			{
				ClearOptionalIntTable(plcCoreInfoCache.GetCacheObject());
			}

			// The remaining text, offset, string-table and window-segment caches use plain field
			// access, with no CacheManager lookup or type check.
			ClearStringMap(AlertEventRendering.AlertEventTextRenderer.TextCache);
			ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic);
			ClearUintMap(FenviDor.Build.Common.UsefulExtension.OffsetValueDic2);
			ClearStringListMap(TextLibraryService.TextLibraryService2.stringTablesByName);
			ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedPrograms);
			ClearWndPrmMap(WindowBuild.WindowSegmentBuilder.CachedWindows);
			// The two IotPlatformLabelChecker references are the last ones set to null, and
			// nothing in this method runs after them.
			FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._deviceServiceObj = null;
			FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker._variableTagLibraryServiceObj = null;
		}
	}
}
