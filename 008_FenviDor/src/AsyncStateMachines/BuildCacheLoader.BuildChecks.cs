/*
 * Runs the project's build checks in a fixed order: address map, device, formula, address labels,
 * watch address table, configuration, IoT platform labels, and then macros unless isHmiGimped is
 * true. Each check receives the shared ruleContext. The location-aware checks get their location
 * from one root Location, combined with a per-section RootLocationTable entry. Each check is timed
 * by a matching PerfLog start/end pair, and the progress monitor advances in fixed steps up to 1.
 * Any exception is logged and rethrown to Build.
 */
using System;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.IotPlatformLabel;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Utility;
using BuildPipeline;
using ErrorReporting;

namespace AsyncStateMachines
{
    internal partial class BuildCacheLoader
    {
        /// <summary>
        /// Checks for build
        /// </summary>
        /// <param name="progressMonitor">ProgressMonitor</param>
        /// <returns>Task</returns>
        private async Task GenerateDeviceModelsAsync(ProjectBuildContext buildContext, IProgressMonitor progressMonitor, RuleContext ruleContext, bool isHmiGimped)
        {
            try
            {
                // One root Location is shared by every section. The address map check takes it
                // directly, and the later sections pass it to AppendNewLocation together with
                // their own RootLocationTable entry.
                var location = new Location();

                #region アドレスマップ

                // CurrentItemKind is set before a section's check runs, so the build context names
                // the section in progress while that check executes.
                buildContext.CurrentItemKind = BuildItemType.AddrMap;

                // Start and end calls are paired by the same key string, so renaming a key means
                // changing it in both calls.
                PerfLog.StartPerfLog("AddrMapService().Check_3_1", 1);

                // アドレスマップのチェック
                new AddrMapService().Check(ruleContext, location);

                PerfLog.EndPerfLog("AddrMapService().Check_3_1");
                // Progress rises by 0.1 after each of the first seven sections, reaching 0.7 after
                // the IoT label check.
                progressMonitor.Progress = 0.1;

                #endregion

                #region 装置

                buildContext.CurrentItemKind = BuildItemType.ConnectInfo;

                PerfLog.StartPerfLog("DeviceService.Check_3_2", 1);

                // 装置のチェック
                ((DeviceHosting.IDeviceModelService)CheckRulesStateMachine.GetRelatedLocation(CheckRulesStateMachine.GetContextServices(buildContext))).Check(ruleContext);

                PerfLog.EndPerfLog("DeviceService.Check_3_2");
                progressMonitor.Progress = 0.2;

                #endregion

                #region フォーミュラ

                buildContext.CurrentItemKind = BuildItemType.Formula;

                PerfLog.StartPerfLog("FormulaService.Check_3_3", 1);

                // The formula check receives the current location from the context services and a
                // location appended under the shared root for RootLocationTable.Formula.
                CheckRulesStateMachine.CheckLocationRule(CheckRulesStateMachine.GetCurrentLocation(CheckRulesStateMachine.GetContextServices(buildContext)), ruleContext,
                    CheckRulesStateMachine.AppendNewLocation(location, RootLocationTable.Formula));

                PerfLog.EndPerfLog("FormulaService.Check_3_3");
                progressMonitor.Progress = 0.3;

                #endregion

                #region WatchAddressTable関連

                buildContext.CurrentItemKind = BuildItemType.AddressLabelConfig;

                PerfLog.StartPerfLog("AddressLabelService.Check_3_4", 1);

                // The address label service is reached through the current project rather than the
                // build context, unlike the other sections.
                CheckRulesStateMachine.CheckAddressLabels(
                    CheckRulesStateMachine.GetAddressLabelService(CheckRulesStateMachine.GetProjectServices(CheckRulesStateMachine.GetCurrentProject(CheckRulesStateMachine.GetProjectService()))),
                    ruleContext, CheckRulesStateMachine.AppendNewLocation(location, RootLocationTable.AddressLabelLibrary));

                PerfLog.EndPerfLog("AddressLabelService.Check_3_4");
                progressMonitor.Progress = 0.4;

                buildContext.CurrentItemKind = BuildItemType.WatchAddressTableService;

                PerfLog.StartPerfLog("WatchAddressTableService.Check_3_5", 1);

                CheckRulesStateMachine.CheckWatchAddressTable(CheckRulesStateMachine.GetRegisteredNames(CheckRulesStateMachine.GetContextServices(buildContext)), ruleContext,
                    CheckRulesStateMachine.AppendNewLocation(location, RootLocationTable.WatchAddressTable));

                PerfLog.EndPerfLog("WatchAddressTableService.Check_3_5");
                progressMonitor.Progress = 0.5;

                #endregion

                #region コンフィグレーション

                PerfLog.StartPerfLog("ConfigurationsService.Check_3_6", 1);

                // コンフィグレーションのチェック
                ((ConfigRules.IConfigRules)CheckRulesStateMachine.GetActiveItems(CheckRulesStateMachine.GetContextServices(buildContext))).Check(ruleContext);

                PerfLog.EndPerfLog("ConfigurationsService.Check_3_6");
                progressMonitor.Progress = 0.6;

                #endregion

                PerfLog.StartPerfLog("IotPlatformLabelLib.Check_3_4", 1);

                // A new IotPlatformLabelChecker is created for this one call.
                CheckRulesStateMachine.CheckIotPlatformLabel(new IotPlatformLabelChecker(), ruleContext,
                    CheckRulesStateMachine.AppendNewLocation(location, RootLocationTable.IotPlatformLabelLib));

                PerfLog.EndPerfLog("IotPlatformLabelLib.Check_3_4");
                progressMonitor.Progress = 0.7;

                // Progress jumps to 0.9 before the macro step, so the macro check alone covers the
                // last tenth. When it is skipped, progress goes straight from 0.9 to 1.
                progressMonitor.Progress = 0.9;

                // With isHmiGimped true, the whole macro section is skipped, including setting
                // ruleContext.OutputDir.
                if (!isHmiGimped)
                {
                    // Unlike the earlier synchronous checks, the macro check returns a task and is
                    // awaited. The method therefore completes only after the macros have been
                    // checked.
                    buildContext.CurrentItemKind = BuildItemType.Marco;

                    PerfLog.StartPerfLog("MacroService.Check_3_8", 1);

                    // The main pass compiles into the project's macro folder, which the simulator and the
                    // package read (the sub-CPU pass sets its own folder).
                    ruleContext.OutputDir = (string)PathUtilities.PathProvider.MacroDirectory((string)buildContext.GetProjectDirectory());

                    // マクロのチェック
                    await ((Macros.IMacroService)CheckRulesStateMachine.GetPendingItems(CheckRulesStateMachine.GetContextServices(buildContext)))
                        .Check(ruleContext, (Location)CheckRulesStateMachine.AppendNewLocation(location, RootLocationTable.Macro), false, false);

                    PerfLog.EndPerfLog("MacroService.Check_3_8");
                }

                // Reached only when no check has thrown. Findings left in ruleContext are
                // inspected by Build afterwards.
                progressMonitor.Progress = 1;
            }
            catch (Exception e)
            {
                CheckRulesStateMachine.LogError(this.logger, "Build check failed.", e);
                // A bare throw keeps the original stack trace. The exception then passes through
                // Build's awaits, so Build neither reports HasErrors nor returns a value.
                throw;
            }
        }
    }
}
