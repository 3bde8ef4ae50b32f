/*
 * Runs the project's configuration checks one section at a time. Each section's model is read from
 * the ProjectConfigCache singleton. Every check method follows the same pattern: it tags the
 * shared HMI build context with the section's item kind, wraps a section checker in a PerfLog
 * start/end pair, and hands it a Location made of the Configurations root plus that section's
 * entry. Check runs six of these in a fixed order. CheckContexts reruns the alert-and-event check
 * with forced generation and then, only if no errors were recorded, builds and saves event data
 * for the main context and an optional sub context. CheckSystemSegment stores a segment that
 * ValidateCpuIndex later updates, so it must be called first.
 */
using Torvoto;
using Torvoto.Infrastructure;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Utility;
using HmiConfigurationLocationTable = FenviDor.Hmi.Models.Configurations.HmiConfigurationLocationTable;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Configurations.Email;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using AlertEventBuild;
using BuildContexts;
using BuildMetadataChanges;
using ConfigRules;
using ConfigurationCache;
using WindowMetadata;
using System;

namespace HmiConfigurationChecks
{
    /// <summary>
    /// 对工程配置进行检查的类
    /// </summary>
    internal class ConfigurationRuleChecker : IConfigRules
    {
        /// <summary>
        /// Holds the segment passed to CheckSystemSegment; ValidateCpuIndex works on this field and
        /// needs it to have been set.
        /// </summary>
        private SysSeg _systemSegment;

        /// <summary>
        /// Each of these properties goes back to ProjectConfigCache.GetInstance() on every read, so
        /// nothing is held here between calls.
        /// </summary>
        public GlobalConfigModel Global => ProjectConfigCache.GetInstance().Global;

        public ExtendedPropertyModel ExtendedPropertyConfig => ProjectConfigCache.GetInstance().GetExtendedPropertyConfig();

        public PLCControlConfigModel PlcControlConfig => ProjectConfigCache.GetInstance().GetPlcControlConfig();

        public AlertAndEventConfigModel AlertAndEventConfig => ProjectConfigCache.GetInstance().GetAlertAndEventConfig();

        public PlanTaskConfigModel PlanTaskConfig => ProjectConfigCache.GetInstance().GetPlanTaskConfig();

        public UserLevelConfigModel UserLevelConfig => ProjectConfigCache.GetInstance().GetUserLevelConfig();

        public UserPermissionConfigModel UserPermissionConfig => ProjectConfigCache.GetInstance().GetUserPermissionConfig();

        public EmailConfigModel EmailConfig => ProjectConfigCache.GetInstance().GetEmailConfig();

        public DataSampleConfigModel DataSampleConfig => ProjectConfigCache.GetInstance().GetDataSampleConfig();

        /// <summary>
        /// 依次检查工程的各项配置
        /// </summary>
        /// <param name="context"></param>
        public void Check(IRuleContext context)
        {
            // The order is fixed, and each step overwrites CurrentItemKind. Errors from every step
            // gather in the same context.
            CheckLayout(context);
            CheckAlarm(context);
            CheckScript(context);
            CheckFormula(context);
            CheckCommunication(context);
            // Passing false means alarm config generation happens only when change detection
            // reports alert changes.
            CheckAlertAndEventConfig(context, false);
            CheckMacros(context);
        }

        /// <summary>
        /// 检查全局配置
        /// </summary>
        /// <param name="context"></param>
        public void CheckLayout(IRuleContext context)
        {
            var build = BuildService.Instance;
            // The shared build context is tagged with the section's kind before its checker runs,
            // and the tag stays set until the next check replaces it.
            build.GetHmiContext().CurrentItemKind = BuildItemType.Global;
            PerfLog.StartPerfLog("GlobalConfigChecker.Check_3_6_1", 2);
            var checker = new GlobalConfigChecker(Global);
            // The location passed in is the Configurations root with the Global entry appended.
            checker.Check(context, GetConfigurationsRoot().AppendNew(HmiConfigurationLocationTable.Global));
            PerfLog.EndPerfLog("GlobalConfigChecker.Check_3_6_1");
        }

        /// <summary>
        /// 检查全局扩展属性配置
        /// </summary>
        /// <param name="context"></param>
        public void CheckAlarm(IRuleContext context)
        {
            var build = BuildService.Instance;
            build.GetHmiContext().CurrentItemKind = BuildItemType.ExtendedProperty;
            PerfLog.StartPerfLog("ExtendedPropertyChecker.Check_3_6_2", 2);
            var checker = new ExtendedPropertyChecker(ExtendedPropertyConfig);
            // The location passed in is the Configurations root plus the ExtendedProperty entry.
            checker.Check(context, GetConfigurationsRoot().AppendNew(HmiConfigurationLocationTable.ExtendedProperty));
            PerfLog.EndPerfLog("ExtendedPropertyChecker.Check_3_6_2");
        }

        /// <summary>
        /// 检查计划任务相关配置
        /// </summary>
        /// <param name="context"></param>
        public void CheckScript(IRuleContext context)
        {
            var build = BuildService.Instance;
            build.GetHmiContext().CurrentItemKind = BuildItemType.PlanTask;
            PerfLog.StartPerfLog("PlanTaskConfigChecker.Check_3_6_3", 2);
            var checker = new PlanTaskConfigChecker(PlanTaskConfig);
            // The location passed in is the Configurations root plus the PlanTask entry.
            checker.Check(context, GetConfigurationsRoot().AppendNew(HmiConfigurationLocationTable.PlanTask));
            PerfLog.EndPerfLog("PlanTaskConfigChecker.Check_3_6_3");
        }

        /// <summary>
        /// 检查采样配置
        /// </summary>
        /// <param name="context"></param>
        public void CheckFormula(IRuleContext context)
        {
            var build = BuildService.Instance;
            build.GetHmiContext().CurrentItemKind = BuildItemType.DataSample;
            PerfLog.StartPerfLog("DataSampleConfigChecker.Check_3_6_4", 2);
            var checker = new DataSampleConfigChecker(DataSampleConfig);
            // The location passed in is the Configurations root plus the DataSample entry.
            checker.Check(context, GetConfigurationsRoot().AppendNew(HmiConfigurationLocationTable.DataSample));
            PerfLog.EndPerfLog("DataSampleConfigChecker.Check_3_6_4");
        }

        /// <summary>
        /// 检查PLC控制配置
        /// </summary>
        /// <param name="context"></param>
        public void CheckCommunication(IRuleContext context)
        {
            var build = BuildService.Instance;
            build.GetHmiContext().CurrentItemKind = BuildItemType.PlcControl;
            PerfLog.StartPerfLog("PLCControlConfigChecker.Check_3_6_5", 2);
            var checker = new PLCControlConfigChecker(PlcControlConfig);
            // The location passed in is the Configurations root plus the PLCControl entry.
            checker.Check(context, GetConfigurationsRoot().AppendNew(HmiConfigurationLocationTable.PLCControl));
            PerfLog.EndPerfLog("PLCControlConfigChecker.Check_3_6_5");
        }

        /// <summary>
        /// 检查报警与事件配置，并生成主CPU及子CPU的事件数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="subContext"></param>
        /// <param name="ruleContext"></param>
        public void CheckContexts(IBuildContext context, IBuildContext subContext, IRuleContext ruleContext)
        {
            // Forcing generation means the alarm config is produced whether or not alert changes
            // were detected.
            CheckAlertAndEventConfig(ruleContext, true);
            // HasErrors covers every error already in ruleContext, including errors from earlier
            // checks, so any recorded error stops all event data from being built.
            if (ruleContext.HasErrors)
                return;
            {
                // Builds the main context's event segment and saves it with false, which marks it
                // as the main rather than the sub set.
                EvtSeg dest = IoC.Resolve<AlertEventBuilder>().Build(context);
                WindowMetadataManager.GetInstance().SaveEvtSet(dest, false);
            }
            // A null subContext means only the main event set is produced.
            if (subContext != null)
            {
                // IsBuildingForSubCPU stays set while the sub context is built, and the finally
                // block clears it even if Build or SaveEvtSet throws. This keeps later work from
                // running in sub-CPU mode.
                BuildService.Instance.IsBuildingForSubCPU = true;
                try
                {
                    EvtSeg dest = IoC.Resolve<AlertEventBuilder>().Build(subContext);
                    // Saved with true, which is the flag the sub context uses in place of the main
                    // set's false.
                    WindowMetadataManager.GetInstance().SaveEvtSet(dest, true);
                }
                finally
                {
                    BuildService.Instance.IsBuildingForSubCPU = false;
                }
            }
        }

        #region 检查邮件配置
        public void CheckMacros(IRuleContext context)
        {
            var build = BuildService.Instance;
            build.GetHmiContext().CurrentItemKind = BuildItemType.EmailConfigModel;
            PerfLog.StartPerfLog("EmailConfigChecker.Check_3_6_7", 2);
            // The email checker receives the Configurations root plus the Email entry.
            var checker = new EmailConfigChecker(EmailConfig);
            checker.Check(context, GetConfigurationsRoot().AppendNew(HmiConfigurationLocationTable.Email));
            PerfLog.EndPerfLog("EmailConfigChecker.Check_3_6_7");
        }
        #endregion
        #region 检查报警与事件相关配置
        /// <summary>
        /// forceGenerate is true when called from CheckContexts and false when called from Check.
        /// </summary>
        private void CheckAlertAndEventConfig(IRuleContext context, bool forceGenerate)
        {
            var build = BuildService.Instance;
            build.GetHmiContext().CurrentItemKind = BuildItemType.AlertAndEvent;
            PerfLog.StartPerfLog("AlertAndEventConfigChecker.Check_3_6_6", 2);
            var checker = new AlertAndEventConfigChecker(AlertAndEventConfig);
            var location = GetConfigurationsRoot().AppendNew(HmiConfigurationLocationTable.AlertAndEvent);
            // The || short-circuits, so HasAlertChanges is called only when forceGenerate is
            // false. The model is fetched from the cache again here, separately from the fetch
            // above.
            var isNeedGenerateAlarmConfigFile = forceGenerate || ProjectChangeDetector.HasAlertChanges(AlertAndEventConfig.AlertAndEventItems);
            checker.Check(context, location, isNeedGenerateAlarmConfigFile);
            PerfLog.EndPerfLog("AlertAndEventConfigChecker.Check_3_6_6");
        }
        #endregion

        /// <summary>
        /// A new Location is made on each call, so each section's path starts from its own
        /// Configurations root.
        /// </summary>
        private Location GetConfigurationsRoot()
        {
            return new Location().AppendNew(RootLocationTable.Configurations);
        }

        public void CheckSystemSegment(SysSeg segment)
        {
            _systemSegment = segment;
            // Sets bit 24 of _flag2 on the stored segment as soon as it is recorded.
            BitHelper.SetBitOn(ref _systemSegment._flag2, 24);
        }

        public void ValidateCpuIndex(int tagCount)
        {
            // The same bit is set again, so it is on whatever the tag count is.
            BitHelper.SetBitOn(ref _systemSegment._flag2, 24);
            // The count is written only for positive values; for example, 5 becomes 5u, while 0 or
            // a negative count leaves the earlier value in place.
            if (tagCount > 0)
            {
                _systemSegment._variableTagCount = Convert.ToUInt32(tagCount);
            }
        }
    }
}
