/*
 * Converts a history-data save model and its build context into a TExStore record by packing
 * options into a uint flag word and filling limit, register and sub-file fields. BuildStore drives
 * the work: it adds the database-operation and file-manager parts, then asks
 * IsValidSaveTargetModel and AddTargetFlags about the save target. A None target returns early
 * with only memory-limit fields set. Other targets add cache-action bits, storage limits, the
 * sub-directory and the warning and clean register variables. CSV output reads the current
 * project's local device configuration through HmiServices.
 */
using System;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.HMIWizard.Configurations;
using BuildContexts;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using FileManagerData = FenviDor.Hmi.Models.Components.Parts.CustomFileManager.FileManagerData;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Services;
using FileManagement;
using Db2CsvExportSettings;
using ImportBinding;
using VariableFactories;
using VarConversion;
using DeviceHosting;


namespace HistoryDataConversion
{
    internal static class HistoryDataStoreBuilder
    {
        /// <summary>
        /// Extension method on object that casts a to HistoryDataSaveModel and b to BuildContext,
        /// so other argument types throw InvalidCastException; c only matters for a None target,
        /// where setting it suppresses the auto-suspend bit.
        /// </summary>
        public static TExStore BuildStore(this object a, object b, bool c = false)
        {
            HistoryDataSaveModel model = (HistoryDataSaveModel)a;
            BuildContext context = (BuildContext)b;
            uint f = 0;
            TExStore d = new TExStore();

            DbOperationData dbOperation = model.DbOperationData;
            // The import and export pieces are built only when database operation is enabled;
            // otherwise _dbImport and _dbExport keep their defaults.
            if (dbOperation.UseDbOpeartion)
            {
                f |= 1048576;
                d._dbImport = (InputFile)InputFileFactory.BuildInputFile(dbOperation.GuiImport, context);
                d._dbExport = (Db2Csv)GuiExportMapper.BuildCsvConfigFromContext(dbOperation.GuiExport, context);
            }

            FileManagerData fileManager = model.FileManagerData;
            if (fileManager.UseFileManager)
            {
                BitHelper.SetBitOn(ref f, 22);
                d._custom = (CustomFile)CustomFileBuilder.BuildCustomFile(fileManager, context);
            }

            bool isValidTarget = IsValidSaveTargetModel(model);
            // The flag is updated through the ref parameter; the returned copy is not used here,
            // and an unknown Target throws before any store is returned.
            AddTargetFlags(model, ref f);

            // A None target returns here with bit 256 always set, 4096 only when c is false and
            // auto-suspend is on, and _maxStore taken from MaxMemory; _minFree, _limit, _subDir,
            // _notify and _clear keep their defaults.
            if (model.Target == HistoryDataSaveTarget.None)
            {
                d._flag = f;
                d._flag |= 256;
                if (!c && model.IsAutoSuspend)
                {
                    d._flag |= 4096;
                }
                d._maxStore = (uint)model.MaxMemory;
                return d;
            }

            HistoryDataCacheAction cacheAction = model.CacheAction;
            // StopSaving adds 2048 only when auto-delete is on, ReplaceCachedData always adds
            // 4096, and any other action adds nothing.
            if (cacheAction == HistoryDataCacheAction.StopSaving)
            {
                if (isValidTarget && model.IsAutoDelete)
                {
                    f |= 2048;
                }
            }
            else if (cacheAction == HistoryDataCacheAction.ReplaceCachedData)
            {
                f |= 4096;
            }
            d._flag = f;

            // Past the early return every known target is valid, so these ternaries pick the valid
            // branch: with Capacity limits _maxStore is MaxLimit, and with ItemNumber limits it is
            // MaxItems, for example 500 items gives 500.
            d._minFree = ((model.IsLeavingsLimit && isValidTarget) ? model.LeavingsLimit : 0u);
            d._maxStore = (isValidTarget ? ((model.HistoryDataSaveLimitType == HistoryDataSaveLimitType.Capacity) ? model.MaxLimit : (uint)model.MaxItems) : (uint)model.MaxMemory);

            // Item-count limits reuse bit 256 and, unless DeleteType is None, also set 2097152 and
            // attach delete parameters from GetLimitParams.
            if (isValidTarget && model.HistoryDataSaveLimitType == HistoryDataSaveLimitType.ItemNumber)
            {
                d._flag |= 256;
                if (model.DeleteType != GroupDeleteType.None)
                {
                    d._flag |= 2097152;
                    d._limit = GetLimitParams(model);
                }
            }

            d._subDir = (isValidTarget ? (Var)ValueConverter2.ToVarFromText(model.SubDirectoryName, false, false) : null);
            d._notify = ((model.IsLeavingsLimit && isValidTarget) ? BuildRegisterVar(model.WarningRegister, context) : null);
            d._clear = ((model.IsCleanRegister && isValidTarget) ? BuildRegisterVar(model.CleanRegister, context) : null);

            // The CSV bit is set only when a current project and local configuration exist and
            // that configuration's Limfun is false; a null project or configuration skips it.
            if (model.IsSaveAsCsv)
            {
                int? configurationId = GetConfigurationId();
                if (configurationId.HasValue && !HMIConfigCollection.Instance.GetHmiConfig(configurationId.Value).Limfun)
                {
                    BitHelper.SetBitOn(ref d._flag, 4);
                }
            }
            return d;
        }

        private static uint AddTargetFlags(HistoryDataSaveModel model, ref uint flag)
        {
            switch (model.Target)
            {
                case HistoryDataSaveTarget.None:
                    break;
                case HistoryDataSaveTarget.Database:
                    flag |= 1;
                    break;
                case HistoryDataSaveTarget.CustomFile:
                    flag |= 2;
                    break;
                case HistoryDataSaveTarget.All:
                    flag |= 3;
                    break;
                case HistoryDataSaveTarget.Cloud:
                    flag |= 4;
                    break;
                default:
                    throw new InvalidOperationException("未知的Target类型:" + model.Target.ToString());
            }
            return flag;
        }

        private static bool IsValidSaveTargetModel(HistoryDataSaveModel model)
        {
            switch (model.Target)
            {
                case HistoryDataSaveTarget.None:
                    return false;
                case HistoryDataSaveTarget.Database:
                case HistoryDataSaveTarget.CustomFile:
                case HistoryDataSaveTarget.All:
                case HistoryDataSaveTarget.Cloud:
                    return true;
                default:
                    throw new InvalidOperationException("未知的Target类型:" + model.Target.ToString());
            }
        }

        /// <summary>
        /// Maps DeleteOldestItems to flag 1 and AllItems to flag 2; any other DeleteType leaves the
        /// new parameter's flag at its default.
        /// </summary>
        private static StoreLimitPrm GetLimitParams(HistoryDataSaveModel model)
        {
            StoreLimitPrm c = new StoreLimitPrm();
            if (model.DeleteType == GroupDeleteType.DeleteOldestItems)
            {
                c._flag |= 1;
            }
            else if (model.DeleteType == GroupDeleteType.AllItems)
            {
                c._flag |= 2;
            }
            return c;
        }

        /// <summary>
        /// Resolves a register value into a Var by passing the context's temp store, project
        /// builder, label service, device source and tag-library updater to RegisterAddressBuilder.
        /// </summary>
        private static Var BuildRegisterVar(object register, BuildContext context)
        {
            var services = context.Services;
            return (Var)RegisterAddressBuilder.CombineVars(register, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDeviceSourceChild(), services.GetTagLibraryUpdater());
        }

        /// <summary>
        /// Returns null instead of throwing when no project is open or the local device has no
        /// configuration, so BuildStore can skip the CSV bit.
        /// </summary>
        private static int? GetConfigurationId()
        {
            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
            {
                return null;
            }
            var configuration = project.Services.DeviceService.GetLocalDevice().TryGetConfiguration();
            if (configuration == null)
            {
                return null;
            }
            return configuration.Id;
        }
    }
}
