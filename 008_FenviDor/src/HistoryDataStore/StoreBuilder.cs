using System;
using AddressCompiler;
using BuildContexts;
using CustomFileBuilding;
using Db2CsvExportSettings;
using Torvoto;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;

namespace HistoryDataStore
{
    /// <summary>
    /// 历史存储转换
    /// </summary>
    internal static class StoreBuilder
    {
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="model"></param>
        /// <param name="context"></param>
        /// <param name="isDeWindow"></param>
        /// <returns></returns>
        public static TExStore BuildHistoryStore(this HistoryDataSaveModel model, IBuildContext context, bool isDeWindow = false)
        {
            TExStore store = new TExStore();

            uint flag = 0;

            if (model.DbOperationData.UseDbOpeartion)
            {
                // 1048576 is bit 20. The import and export descriptors are built only while this
                // bit is set.
                flag |= 1048576u;
                store._dbImport = ImportBinding.ImportFileBuilder.BuildImportFile(model.DbOperationData.GuiImport, context);
                store._dbExport = ExportSettingsBuilder.BuildCsvExport(model.DbOperationData.GuiExport, context);
            }

            if (model.FileManagerData.UseFileManager)
            {
                BitHelper.SetBitOn(ref flag, 22);
                store._custom = CustomFileBuilder.BuildCustomFile(model.FileManagerData, context);
            }

            // HasValidTarget and SetTargetFlag must agree on the targets they accept. Both throw
            // InvalidOperationException for an unknown target, so such a model never produces a
            // store.
            bool bEnableSubDir = HasValidTarget(model);

            SetTargetFlag(model, ref flag);

            // An UnSave target returns here with only bit 8 (256) added, plus bit 12 (4096) for
            // auto-suspend unless isDeWindow is set. The DB and file-manager bits set above are
            // kept, but the subfolder, registers, free-space limit, time limit and CSV bit are
            // never filled.
            if (model.Target == HistoryDataSaveTarget.UnSave)
            {
                store._flag = flag;
                store._flag |= 256u;
                if (!isDeWindow && model.IsAutoSuspend)
                {
                    store._flag |= 4096u;
                }
                store._maxStore = (uint)model.MaxMemory;
                return store;
            }

            HistoryDataCacheAction cache = model.CacheAction;
            if (cache == HistoryDataCacheAction.DeleteOldRecord)
            {
                // The auto-delete bit 11 (2048) applies only to overwrite caching with an enabled
                // target.
                if (bEnableSubDir && model.IsAutoDelete)
                {
                    flag |= 2048u;
                }
            }
            else if (cache == HistoryDataCacheAction.Discard)
            {
                // Suspend caching sets bit 12 (4096), the same bit auto-suspend sets on an UnSave
                // target.
                flag |= 4096u;
            }
            store._flag = flag;

            // A zero _minFree is written whenever the free-space limit is off.
            store._minFree = model.IsLeavingsLimit && bEnableSubDir ? model.LeavingsLimit : 0u;
            // Saving by days stores the day limit MaxLimit (storage mode 0, one file a day). The
            // other limit types store MaxItems, cast to uint, in the same field, so a negative
            // count would wrap.
            store._maxStore = bEnableSubDir
                ? (model.HistoryDataSaveLimitType == HistoryDataSaveLimitType.Days ? model.MaxLimit : (uint)model.MaxItems)
                : (uint)model.MaxMemory;

            // Saving by items is storage mode 1 (a single file), bit 8 (256), the same bit the
            // UnSave branch sets.
            if (bEnableSubDir && model.HistoryDataSaveLimitType == HistoryDataSaveLimitType.Items)
            {
                store._flag |= 256u;
                if (model.DeleteType != GroupDeleteType.AllDelete)
                {
                    // Bit 21 (2097152) tells the panel to read _limit. _limit is built only when items are
                    // not deleted across all groups.
                    store._flag |= 2097152u;
                    store._limit = GetStoreLimitParams(model);
                }
            }

            store._subDir = bEnableSubDir
                ? VarFactory.StringToVar(model.SubDirectoryName, false, false)
                : null;

            // The warning register is compiled only together with the free-space limit. Otherwise
            // _notify stays null.
            store._notify = model.IsLeavingsLimit && bEnableSubDir
                ? RegisterCompiler.BuildAddressValue(
                    model.WarningRegister,
                    context.Services.RegisterTableService(),
                    context.Services.HmiProjectService(),
                    context.Services.AddressLabelService(),
                    context.Services.DeviceTagLibraryService(),
                    context.Services.SessionCache())
                : null;

            store._clear = model.IsCleanRegister && bEnableSubDir
                ? RegisterCompiler.BuildAddressValue(
                    model.CleanRegister,
                    context.Services.RegisterTableService(),
                    context.Services.HmiProjectService(),
                    context.Services.AddressLabelService(),
                    context.Services.DeviceTagLibraryService(),
                    context.Services.SessionCache())
                : null;

            // The CSV bit 4 (value 16) is set only when the current project's local device has a
            // configuration whose Limfun is false. A missing project or configuration leaves the
            // bit clear. The lookup uses HmiServices.ProjectService, not context.
            if (model.IsSaveAsCsv)
            {
                IHmiProject project = HmiServices.ProjectService.CurrentProject;
                int? id = project?.Services.DeviceService.GetLocalDevice().TryGetConfiguration()?.Id;
                if (id.HasValue && !HMIConfigCollection.Instance.GetHmiConfig(id.Value).Limfun)
                {
                    BitHelper.SetBitOn(ref store._flag, 4);
                }
            }

            return store;
        }

        private static uint SetTargetFlag(HistoryDataSaveModel model, ref uint flag)
        {
            switch (model.Target)
            {
                case HistoryDataSaveTarget.UnSave:
                    break;
                // The medium in bits 0-3, as the image reader names it: 1 HMI, 2 SD card, 3 USB1,
                // 4 USB2. USB3 has no code, so it is reported as unknown.
                case HistoryDataSaveTarget.HMI:
                    flag |= 1u;
                    break;
                case HistoryDataSaveTarget.SD:
                    flag |= 2u;
                    break;
                case HistoryDataSaveTarget.USB1:
                    flag |= 3u;
                    break;
                case HistoryDataSaveTarget.USB2:
                    flag |= 4u;
                    break;
                default:
                    throw new InvalidOperationException("未知的Target类型:" + model.Target.ToString());
            }

            return flag;
        }

        private static bool HasValidTarget(HistoryDataSaveModel model)
        {
            switch (model.Target)
            {
                case HistoryDataSaveTarget.UnSave:
                    return false;
                case HistoryDataSaveTarget.HMI:
                case HistoryDataSaveTarget.SD:
                case HistoryDataSaveTarget.USB1:
                case HistoryDataSaveTarget.USB2:
                    return true;
                default:
                    throw new InvalidOperationException("未知的Target类型:" + model.Target.ToString());
            }
        }

        private static StoreLimitPrm GetStoreLimitParams(HistoryDataSaveModel model)
        {
            StoreLimitPrm result = new StoreLimitPrm();
            // The type in bits 0-7, as the image reader names it: deleting by group (event
            // group) sets 1 and single deletion (event number) sets 2. Any other delete type
            // leaves the flag at 0.
            if (model.DeleteType == GroupDeleteType.GroupDelete)
            {
                result._flag |= 1u;
            }
            else if (model.DeleteType == GroupDeleteType.SingleDelete)
            {
                result._flag |= 2u;
            }

            return result;
        }
    }
}
