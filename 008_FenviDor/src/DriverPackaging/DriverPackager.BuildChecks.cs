/*
 * Runs a fixed sequence of project checks that share one RuleContext, then reports whether the
 * build may finish. RunBuildAsync runs the sequence through FenviDor.TaskExtensions.Run and, once
 * it completes, reads ruleContext.HasErrors. On errors it writes a localized not-finished line to
 * the build output and brings the error pad to the front. BuildProgressAsync runs the checks in
 * order, bracketing each with PerfLog start and end markers and raising the progress monitor in
 * tenths. Any exception is logged and rethrown.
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
using ConfigRules;
using ErrorReporting;
using Macros;

namespace DriverPackaging
{
    internal partial class DriverPackager
    {
        /// <summary>
        /// Returns false when any check left an error in ruleContext, and true otherwise.
        /// </summary>
        internal async Task<bool> RunBuildAsync(ProjectBuildContext buildContext, IProgressMonitor progressMonitor, RuleContext ruleContext, bool isHmiGimped)
        {
            await FenviDor.TaskExtensions.Run<Task>(async () => await BuildProgressAsync(buildContext, progressMonitor, ruleContext, isHmiGimped));

            // This is read only after the whole sequence has been awaited, so errors from every
            // check, including the macro check, are counted.
            if (ruleContext.HasErrors)
            {
                ((IBuildMessageService)buildMessageService).AppendLine(buildOptions.Parse("${res:Build.Output.NotFinish}"));
                errorPad.BringToFront();
                return false;
            }
            return true;
        }

        private async Task BuildProgressAsync(ProjectBuildContext buildContext, IProgressMonitor progressMonitor, RuleContext ruleContext, bool isHmiGimped)
        {
            try
            {
                // One root Location is shared by the checks. Each check receives
                // AppendNewLocation(location, …) with its own RootLocationTable section.
                var location = new Location();

                // CurrentItemKind marks the section being checked. It is not reassigned before the
                // configuration and IoT label checks, so during them it still holds
                // WatchAddressTableService.
                buildContext.CurrentItemKind = BuildItemType.AddrMap;
                PerfLog.StartPerfLog("AddrMapService().Check_3_1", 1);
                new AddrMapService().Check(ruleContext, location);
                PerfLog.EndPerfLog("AddrMapService().Check_3_1");
                progressMonitor.Progress = 0.1;

                buildContext.CurrentItemKind = BuildItemType.ConnectInfo;
                PerfLog.StartPerfLog("DeviceService.Check_3_2", 1);
                buildContext.Services.HmiProjectService().Check(ruleContext);
                PerfLog.EndPerfLog("DeviceService.Check_3_2");
                progressMonitor.Progress = 0.2;

                buildContext.CurrentItemKind = BuildItemType.Formula;
                PerfLog.StartPerfLog("FormulaService.Check_3_3", 1);
                BuildChecksStateMachine.CheckRuleForLocation(BuildChecksStateMachine.InvokeBuildSource(buildContext.Services), ruleContext, BuildChecksStateMachine.AppendNewLocation(location, RootLocationTable.Formula));
                PerfLog.EndPerfLog("FormulaService.Check_3_3");
                progressMonitor.Progress = 0.3;

                buildContext.CurrentItemKind = BuildItemType.AddressLabelConfig;
                PerfLog.StartPerfLog("AddressLabelService.Check_3_4", 1);
                // The address label service is reached through a chain: project service, then
                // current project, then its services.
                BuildChecksStateMachine.CheckAddressLabel(BuildChecksStateMachine.GetAddressLabelService(BuildChecksStateMachine.GetProjectServices(BuildChecksStateMachine.GetCurrentProject(BuildChecksStateMachine.GetProjectService()))), ruleContext, BuildChecksStateMachine.AppendNewLocation(location, RootLocationTable.AddressLabelLibrary));
                PerfLog.EndPerfLog("AddressLabelService.Check_3_4");
                progressMonitor.Progress = 0.4;

                buildContext.CurrentItemKind = BuildItemType.WatchAddressTableService;
                PerfLog.StartPerfLog("WatchAddressTableService.Check_3_5", 1);
                BuildChecksStateMachine.CheckWatchAddressTableBuild(BuildChecksStateMachine.GetSourceItems(buildContext.Services), ruleContext, BuildChecksStateMachine.AppendNewLocation(location, RootLocationTable.WatchAddressTable));
                PerfLog.EndPerfLog("WatchAddressTableService.Check_3_5");
                progressMonitor.Progress = 0.5;

                // No CurrentItemKind is set for this step.
                PerfLog.StartPerfLog("ConfigurationsService.Check_3_6", 1);
                ((IConfigRules)BuildChecksStateMachine.GetSourceTag(buildContext.Services)).Check(ruleContext);
                PerfLog.EndPerfLog("ConfigurationsService.Check_3_6");
                progressMonitor.Progress = 0.6;

                PerfLog.StartPerfLog("IotPlatformLabelLib.Check_3_4", 1);
                BuildChecksStateMachine.CheckIotPlatformLabel(new IotPlatformLabelChecker(), ruleContext, BuildChecksStateMachine.AppendNewLocation(location, RootLocationTable.IotPlatformLabelLib));
                PerfLog.EndPerfLog("IotPlatformLabelLib.Check_3_4");
                progressMonitor.Progress = 0.7;

                // Progress jumps from 0.7 to 0.9 with no work in between.
                progressMonitor.Progress = 0.9;

                // The macro check runs only when isHmiGimped is false, and it is the only check
                // that is awaited. Progress still ends at 1 in both cases.
                if (!isHmiGimped)
                {
                    buildContext.CurrentItemKind = BuildItemType.Marco;
                    PerfLog.StartPerfLog("MacroService.Check_3_8", 1);
                    await ((IMacroService)BuildChecksStateMachine.GetMacroPasswordService(buildContext.Services)).Check(ruleContext, (Location)BuildChecksStateMachine.AppendNewLocation(location, RootLocationTable.Macro), false, false);
                    PerfLog.EndPerfLog("MacroService.Check_3_8");
                }

                progressMonitor.Progress = 1d;
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace. The failing step's PerfLog end
                // marker is never written, and RunBuildAsync does not reach its HasErrors check.
                BuildChecksStateMachine.LogError(logger, "Build check failed.", ex);
                throw;
            }
        }
    }
}
