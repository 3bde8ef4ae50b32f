/*
 * Checks each section of the project's HMI configuration and, for alerts and events, also builds
 * and stores event segments. The section getters cast the objects held by the shared
 * ProjectConfigStore singleton to their model types. Each Check method tags the primary build
 * container with a build item kind, wraps one section checker in a matching pair of perf-log
 * calls, and gives it a location under Configurations. Check runs the sections in a fixed order
 * with the alert-and-event check not forced, while ApplyEventSegment forces that check and builds
 * segments only if no errors were reported. SetSegment has to be called before
 * SetVariableTagCount, which writes into the segment it stores.
 */
using System;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Configurations;
using BufferPools;
using FenviDor.Build.Common.Structs;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.Email;
using AlertAndEventBuild;
using Torvoto;
using FenviDor.Build;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.UserPermission;
using BuildContexts;
using ModelHosting;
using ConfigurationLoading;
using BuildCache;

namespace HmiConfigurationRules
{
    class ConfigurationRuleChecker : ModelHolder
    {
        /// <summary>
        /// Holds the segment given to SetSegment. SetVariableTagCount changes its flag and tag
        /// count fields, so it relies on SetSegment having run first.
        /// </summary>
        private SysSeg _segment;

        public GlobalConfigModel Global
        {
            get
            {
                // Each getter reads the singleton store on every call, so it never caches a value.
                // A cast throws InvalidCastException if the store holds an object of another type.
                return (GlobalConfigModel)ProjectConfigStore.Instance().Global;
            }
        }

        public ExtendedPropertyModel GetExtendedPropertyConfig()
        {
            return (ExtendedPropertyModel)ProjectConfigStore.Instance().GetExtendedPropertyConfig();
        }

        public PLCControlConfigModel GetPlcControlConfig()
        {
            return (PLCControlConfigModel)ProjectConfigStore.Instance().GetPlcControlConfig();
        }

        public AlertAndEventConfigModel GetAlertAndEventConfig()
        {
            return (AlertAndEventConfigModel)ProjectConfigStore.Instance().GetAlertAndEventConfig();
        }

        public PlanTaskConfigModel GetPlanTaskConfig()
        {
            return (PlanTaskConfigModel)ProjectConfigStore.Instance().GetPlanTaskConfig();
        }

        public FenviDor.Hmi.Models.UserLevelConfigModel GetUserLevelConfig()
        {
            return (FenviDor.Hmi.Models.UserLevelConfigModel)ProjectConfigStore.Instance().GetUserLevelConfig();
        }

        public FenviDor.Hmi.Models.UserPermissionConfigModel GetUserPermissionConfig()
        {
            return (FenviDor.Hmi.Models.UserPermissionConfigModel)ProjectConfigStore.Instance().GetUserPermissionConfig();
        }

        public EmailConfigModel GetEmailConfig()
        {
            return (EmailConfigModel)ProjectConfigStore.Instance().GetEmailConfig();
        }

        public DataSampleConfigModel GetDataSampleConfig()
        {
            return (DataSampleConfigModel)ProjectConfigStore.Instance().GetDataSampleConfig();
        }

        /// <summary>
        /// The sections are checked in this fixed order. Passing false for alerts and events means
        /// the flag given to that checker comes only from BuildCacheChecker.NeedsRebuild.
        /// </summary>
        public void Check(IRuleContext context)
        {
            CheckGlobal(context);
            CheckExtendedProperty(context);
            CheckPlanTask(context);
            CheckDataSample(context);
            CheckPlcControl(context);
            CheckAlertAndEvent(context, false);
            CheckEmail(context);
        }

        public void CheckGlobal(IRuleContext context)
        {
            // Each Check method sets its own build item kind on the primary container before its
            // checker runs.
            BuildService.Instance.GetPrimaryContainer().SetBuildItemKind(BuildItemType.CheckGlobal);
            // The tag string and the level 2 are repeated in every Check method. The tag passed to
            // EndPerfLog below has to match this one exactly.
            FenviDor.Utility.PerfLog.StartPerfLog("GlobalConfigChecker.Check_3_6_1", 2);
            // The checker is given the location Configurations followed by Global.
            // GetConfigurationsLocation builds a new root each time, so no location is shared
            // between sections.
            new GlobalConfigChecker(Global).Check(context, GetConfigurationsLocation().AppendNew(HmiConfigurationLocationTable.Global));
            FenviDor.Utility.PerfLog.EndPerfLog("GlobalConfigChecker.Check_3_6_1");
        }

        public void CheckExtendedProperty(IRuleContext context)
        {
            BuildService.Instance.GetPrimaryContainer().SetBuildItemKind(BuildItemType.CheckExtended);
            FenviDor.Utility.PerfLog.StartPerfLog("ExtendedPropertyChecker.Check_3_6_2", 2);
            new ExtendedPropertyChecker(GetExtendedPropertyConfig()).Check(context, GetConfigurationsLocation().AppendNew(HmiConfigurationLocationTable.ExtendedProperty));
            FenviDor.Utility.PerfLog.EndPerfLog("ExtendedPropertyChecker.Check_3_6_2");
        }

        public void CheckPlanTask(IRuleContext context)
        {
            BuildService.Instance.GetPrimaryContainer().SetBuildItemKind(BuildItemType.CheckPlan);
            FenviDor.Utility.PerfLog.StartPerfLog("PlanTaskConfigChecker.Check_3_6_3", 2);
            new PlanTaskConfigChecker(GetPlanTaskConfig()).Check(context, GetConfigurationsLocation().AppendNew(HmiConfigurationLocationTable.PlanTask));
            FenviDor.Utility.PerfLog.EndPerfLog("PlanTaskConfigChecker.Check_3_6_3");
        }

        public void CheckDataSample(IRuleContext context)
        {
            BuildService.Instance.GetPrimaryContainer().SetBuildItemKind(BuildItemType.CheckDataSample);
            FenviDor.Utility.PerfLog.StartPerfLog("DataSampleConfigChecker.Check_3_6_4", 2);
            new DataSampleConfigChecker(GetDataSampleConfig()).Check(context, GetConfigurationsLocation().AppendNew(HmiConfigurationLocationTable.DataSample));
            FenviDor.Utility.PerfLog.EndPerfLog("DataSampleConfigChecker.Check_3_6_4");
        }

        public void CheckPlcControl(IRuleContext context)
        {
            BuildService.Instance.GetPrimaryContainer().SetBuildItemKind(BuildItemType.PLCControl);
            FenviDor.Utility.PerfLog.StartPerfLog("PLCControlConfigChecker.Check_3_6_5", 2);
            new PLCControlConfigChecker(GetPlcControlConfig()).Check(context, GetConfigurationsLocation().AppendNew(HmiConfigurationLocationTable.PLCControl));
            FenviDor.Utility.PerfLog.EndPerfLog("PLCControlConfigChecker.Check_3_6_5");
        }

        /// <summary>
        /// Runs the alert-and-event check with force on. It then builds the main event segment from
        /// context and, if subContext is given, a second segment for the sub CPU.
        /// </summary>
        public void ApplyEventSegment(BuildContext context, BuildContext subContext, IRuleContext ruleContext)
        {
            CheckAlertAndEvent(ruleContext, true);
            // If the check reported any errors, no segment is built or stored.
            if (ruleContext.HasErrors)
            {
                return;
            }
            EvtSeg mainSegment = IoC.Resolve<AlertAndEventBuilder>().Build(context);
            // The false argument marks the main segment, and the sub segment below is stored with
            // true.
            AudioRegistry.Instance().StoreSegment(mainSegment, false);
            // When subContext is null, only the main segment is built.
            if (subContext != null)
            {
                // The flag is set only while the sub segment is built. The finally block clears it
                // even if Build or StoreSegment throws.
                BuildService.Instance.IsBuildingForSubCPU = true;
                try
                {
                    EvtSeg subSegment = IoC.Resolve<AlertAndEventBuilder>().Build(subContext);
                    AudioRegistry.Instance().StoreSegment(subSegment, true);
                }
                finally
                {
                    BuildService.Instance.IsBuildingForSubCPU = false;
                }
            }
        }

        public void CheckEmail(IRuleContext context)
        {
            BuildService.Instance.GetPrimaryContainer().SetBuildItemKind(BuildItemType.CheckEmail);
            FenviDor.Utility.PerfLog.StartPerfLog("EmailConfigChecker.Check_3_6_7", 2);
            new EmailConfigChecker(GetEmailConfig()).Check(context, GetConfigurationsLocation().AppendNew(HmiConfigurationLocationTable.Email));
            FenviDor.Utility.PerfLog.EndPerfLog("EmailConfigChecker.Check_3_6_7");
        }

        private void CheckAlertAndEvent(IRuleContext context, bool force)
        {
            BuildService.Instance.GetPrimaryContainer().SetBuildItemKind(BuildItemType.AlertAndEvent);
            FenviDor.Utility.PerfLog.StartPerfLog("AlertAndEventConfigChecker.Check_3_6_6", 2);
            // Because || short-circuits, NeedsRebuild is not called when force is true. Otherwise
            // the checker gets its result for the current alert-and-event items, and
            // GetAlertAndEventConfig reads the store a second time to get them.
            new AlertAndEventConfigChecker(GetAlertAndEventConfig()).Check(context, GetConfigurationsLocation().AppendNew(HmiConfigurationLocationTable.AlertAndEvent), force || BuildCacheChecker.NeedsRebuild(GetAlertAndEventConfig().AlertAndEventItems));
            FenviDor.Utility.PerfLog.EndPerfLog("AlertAndEventConfigChecker.Check_3_6_6");
        }


        /// <summary>
        /// Returns a new location rooted at Configurations on every call, which each section then
        /// extends with its own entry.
        /// </summary>
        private Location GetConfigurationsLocation()
        {
            return new Location().AppendNew(RootLocationTable.Configurations);
        }

        public void SetSegment(SysSeg segment)
        {
            _segment = segment;
            // Turns on bit 24 of _flag2 in the stored segment, not in the caller's argument.
            Torvoto.BitHelper.SetBitOn(ref _segment._flag2, 24);
        }

        public void SetVariableTagCount(int count)
        {
            // Bit 24 is set again whatever the count is.
            Torvoto.BitHelper.SetBitOn(ref _segment._flag2, 24);
            // A count of zero or less leaves _variableTagCount as it was. For example, a count of
            // 0 keeps the earlier value, while a count of 12 stores 12u. Since only positive
            // counts reach the conversion, Convert.ToUInt32 cannot overflow here.
            if (count > 0)
            {
                _segment._variableTagCount = System.Convert.ToUInt32(count);
            }
        }
    }
}
