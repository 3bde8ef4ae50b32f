/*
 * Turns a HistoryDataSaveModel into a HistorySaveOptions by packing its settings into a uint bit
 * mask, along with limits, a sub-directory and register bindings. CreateSaveOptions first adds
 * bits for the database and file-manager sections. It then asks HasValidSaveTarget and
 * ApplyTargetFlags about model.Target; both use the same cases, so an unknown Target throws from
 * either. If the mask is still zero, it returns early with a memory-based count. Otherwise it adds
 * the cache action, limits and custom delete options from GetDeleteOptions, and sets the CSV bit
 * last only when a device configuration is found.
 */
using System;
using DeleteSupport;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using GuiExportSupport;

namespace HistorySave
{
    internal static class HistoryDataSaveHelper
    {
        public static HistorySaveOptions CreateSaveOptions(this HistoryDataSaveModel model, ServiceHost host, bool skipAutoSuspend = false)
        {
            var options = new HistorySaveOptions();
            uint flags = 0u;

            if (model.DbOperationData.UseDbOpeartion)
            {
                // Database operation contributes 0x100000 and both merged import/export configs.
                flags |= 0x100000u;
                options.ImportConfig = GuiImportMerger.Merge(model.DbOperationData.GuiImport, host);
                options.ExportConfig = ExportConfigBuilder.ToExportConfig(model.DbOperationData.GuiExport, host);
            }

            if (model.FileManagerData.UseFileManager)
            {
                BitHelper.SetBitOn(ref flags, 22);
                options.FileManagerConfig = FileManagerMerger.Merge(model.FileManagerData, host);
            }

            // The result gates every later limit, sub-directory and register setting, so it is
            // taken once up front.
            bool hasTarget = HasValidSaveTarget(model);
            flags = ApplyTargetFlags(model, flags);

            // Zero here means the database branch did not run, Target is Default and the
            // file-manager step added nothing.
            if (flags == 0u)
            {
                // Flags ends as 256, or 256 | 4096 = 4352 when auto-suspend applies and is not
                // skipped.
                options.Flags = flags;
                options.Flags |= 256u;
                if (!skipAutoSuspend && model.IsAutoSuspend)
                {
                    options.Flags |= 4096u;
                }
                options.MaxCount = (uint)model.MaxMemory;
                return options;
            }

            var cacheAction = model.CacheAction;
            if (cacheAction == HistoryDataCacheAction.Delete)
            {
                // Delete adds 2048 only with a real target and IsAutoDelete, while Suspend adds
                // 4096 unconditionally.
                if (hasTarget && model.IsAutoDelete)
                {
                    flags |= 2048u;
                }
            }
            else if (cacheAction == HistoryDataCacheAction.Suspend)
            {
                flags |= 4096u;
            }

            options.Flags = flags;
            // Non-short-circuit & on two bools: LeavingsLimit stays 0 unless both IsLeavingsLimit
            // and hasTarget hold.
            options.LeavingsLimit = (uint)(model.IsLeavingsLimit & hasTarget ? (int)model.LeavingsLimit : 0);
            // With a target, Default limit type uses MaxLimit and any other type uses MaxItems;
            // without one, MaxMemory is used.
            options.MaxCount = (uint)(hasTarget
                ? model.HistoryDataSaveLimitType == HistoryDataSaveLimitType.Default ? (int)model.MaxLimit : model.MaxItems
                : model.MaxMemory);

            if (hasTarget && model.HistoryDataSaveLimitType == HistoryDataSaveLimitType.Custom)
            {
                options.Flags |= 256u;
                // Delete options are attached, with 0x200000, only for a Custom limit and a
                // non-Default DeleteType.
                if (model.DeleteType != GroupDeleteType.Default)
                {
                    options.Flags |= 0x200000u;
                    options.DeleteOptions = GetDeleteOptions(model);
                }
            }

            options.SubDirectory = hasTarget ? SubDirectoryResolver.Resolve(model.SubDirectoryName, false, false) : null;
            // Both register bindings use the same four host service values and exist only with a
            // target.
            options.WarningRegisterEntry = model.IsLeavingsLimit & hasTarget
                ? BindingFactory.Create(model.WarningRegister, host.Services.SourceValue, host.Services.SecondaryValue, host.Services.ThirdValue, host.Services.FourthValue)
                : null;
            options.CleanRegisterEntry = model.IsCleanRegister & hasTarget
                ? BindingFactory.Create(model.CleanRegister, host.Services.SourceValue, host.Services.SecondaryValue, host.Services.ThirdValue, host.Services.FourthValue)
                : null;

            // Each missing link below (no project, no configuration, no config, or Limfun set)
            // returns without the CSV bit.
            if (!model.IsSaveAsCsv)
            {
                return options;
            }

            var project = HmiServices.ProjectService.CurrentProject;
            IHmiConfiguration configuration = null;
            if (project != null)
            {
                configuration = (IHmiConfiguration)project.Services.DeviceService.GetLocalDevice().TryGetConfiguration();
            }
            if (configuration == null)
            {
                return options;
            }

            var config = (HMIConfig)HMIConfigCollection.Instance.GetHmiConfigByUniqueKey(configuration.UniqueKey, configuration.Id);
            if (config == null || config.Limfun)
            {
                return options;
            }

            // Passing options.Flags by ref works only because Flags is a field, not a property.
            BitHelper.SetBitOn(ref options.Flags, 4);
            return options;
        }

        /// <summary>
        /// Target bits are ORed onto earlier bits, e.g. 0x100000 with FileAndDatabase gives
        /// 0x100003; Default leaves flags untouched.
        /// </summary>
        internal static uint ApplyTargetFlags(HistoryDataSaveModel model, uint flags)
        {
            switch (model.Target)
            {
                case HistoryDataSaveTarget.Default:
                    return flags;
                case HistoryDataSaveTarget.File:
                    flags |= 1u;
                    break;
                case HistoryDataSaveTarget.Database:
                    flags |= 2u;
                    break;
                case HistoryDataSaveTarget.FileAndDatabase:
                    flags |= 3u;
                    break;
                case HistoryDataSaveTarget.Specified:
                    flags |= 4u;
                    break;
                default:
                    throw new InvalidOperationException("未知的Target类型:" + model.Target.ToString());
            }
            return flags;
        }

        /// <summary>
        /// Every named target except Default counts as valid; unlisted values throw with the same
        /// message as ApplyTargetFlags.
        /// </summary>
        internal static bool HasValidSaveTarget(HistoryDataSaveModel model)
        {
            var target = model.Target;
            switch (target)
            {
                case HistoryDataSaveTarget.Default:
                    return false;
                case HistoryDataSaveTarget.File:
                case HistoryDataSaveTarget.Database:
                case HistoryDataSaveTarget.FileAndDatabase:
                case HistoryDataSaveTarget.Specified:
                    return true;
                default:
                    throw new InvalidOperationException("未知的Target类型:" + model.Target.ToString());
            }
        }

        /// <summary>
        /// TrailingCount gets 1 for ValueChangeWhenProgramStart, 2 for WhenIsSave, and otherwise
        /// keeps the new record's value.
        /// </summary>
        internal static ExtendedRecord GetDeleteOptions(HistoryDataSaveModel model)
        {
            var record = new ExtendedRecord();
            if (model.DeleteType == GroupDeleteType.ValueChangeWhenProgramStart)
            {
                record.TrailingCount |= 1u;
            }
            else if (model.DeleteType == GroupDeleteType.WhenIsSave)
            {
                record.TrailingCount |= 2u;
            }
            return record;
        }
    }
}
