/*
 * Holds a set of HMI configuration models and validates them by running a section checker over
 * seven of them. Configure takes the models, rejects any null argument, and keeps them in
 * properties that outside code can read but not set. Check then builds one checker per section and
 * runs them in a fixed sequence. Each section checker gets the same rule context and the caller's
 * location extended with that section's entry from the location table. Configure must be called
 * before Check, because Check passes the stored properties straight to the section checkers.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.Email;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using HmiConfigurationLocationTable = FenviDor.Hmi.Models.Configurations.HmiConfigurationLocationTable;

namespace HmiConfigurationChecks
{
    /// <summary>
    /// Implements the rule engine's checker contract; the instance keeps state, so Check inspects
    /// the models stored by the latest successful Configure call.
    /// </summary>
    internal class HmiConfigurationChecker : FenviDor.Hmi.Models.Rule.IChecker
    {
        /// <summary>
        /// Assigned only inside Configure; it stays null until Configure completes without
        /// throwing.
        /// </summary>
        public GlobalConfigModel GlobalConfig { get; private set; }

        public ExtendedPropertyModel ExtendedProperty { get; private set; }

        public PLCControlConfigModel PlcControlConfig { get; private set; }

        public AlertAndEventConfigModel AlertAndEventConfig { get; private set; }

        public PlanTaskConfigModel PlanTaskConfig { get; private set; }

        public UserLevelConfigModel UserLevel { get; private set; }

        public UserPermissionConfigModel UserPermission { get; private set; }

        public EmailConfigModel EmailConfig { get; private set; }

        public DataSampleConfigModel DataSampleConfig { get; private set; }

        /// <param name="globalConfigModel">全局配置</param>
        /// <param name="extendedProperty">扩展属性配置</param>
        /// <param name="alertAndEvent">报警事件配置</param>
        /// <param name="plcControl">PLC控件配置</param>
        /// <param name="planTask">计划任务配置</param>
        /// <param name="userLevel">用户等级配置</param>
        /// <param name="userPermission">用户权限配置</param>
        /// <param name="dataSample">数据采集配置</param>
        /// <param name="emailConfig">邮箱配置</param>
        public void Configure(
            [NotNull] GlobalConfigModel globalConfigModel,
            [NotNull] ExtendedPropertyModel extendedProperty,
            [NotNull] AlertAndEventConfigModel alertAndEvent,
            [NotNull] PLCControlConfigModel plcControl,
            [NotNull] PlanTaskConfigModel planTask,
            [NotNull] UserLevelConfigModel userLevel,
            [NotNull] UserPermissionConfigModel userPermission,
            [NotNull] DataSampleConfigModel dataSample,
            [NotNull] EmailConfigModel emailConfig
            )
        {
            // Every argument is tested before any property is assigned, so a null argument throws
            // and leaves the previously configured models in place rather than half-replaced.
            if (globalConfigModel == null)
                throw new ArgumentNullException(nameof(globalConfigModel));
            if (extendedProperty == null)
                throw new ArgumentNullException(nameof(extendedProperty));
            if (alertAndEvent == null)
                throw new ArgumentNullException(nameof(alertAndEvent));
            if (plcControl == null)
                throw new ArgumentNullException(nameof(plcControl));
            if (planTask == null)
                throw new ArgumentNullException(nameof(planTask));
            if (userLevel == null)
                throw new ArgumentNullException(nameof(userLevel));
            if (userPermission == null)
                throw new ArgumentNullException(nameof(userPermission));
            if (dataSample == null)
                throw new ArgumentNullException(nameof(dataSample));
            if (emailConfig == null)
                throw new ArgumentNullException(nameof(emailConfig));

            // Stores the references as given, so Check later reads these same model objects,
            // including any changes made to them after Configure returns.
            GlobalConfig = globalConfigModel;
            ExtendedProperty = extendedProperty;
            AlertAndEventConfig = alertAndEvent;
            PlcControlConfig = plcControl;
            PlanTaskConfig = planTask;
            UserLevel = userLevel;
            UserPermission = userPermission;
            DataSampleConfig = dataSample;
            EmailConfig = emailConfig;
        }
        /// <summary>
        /// Builds fresh section checkers on every call, so nothing carries over between runs; the
        /// order is global, extended property, plan task, data sample, PLC control, alert and
        /// event, then email.
        /// </summary>
        public void Check(IRuleContext context, Location location)
        {
            // The incoming location is the parent for all sections; here the global checker works
            // under that parent followed by the Global entry, and each later line does the same
            // with its own entry.
            new GlobalConfigChecker(GlobalConfig).Check(context, location.AppendNew(HmiConfigurationLocationTable.Global));
            new ExtendedPropertyChecker(ExtendedProperty).Check(context, location.AppendNew(HmiConfigurationLocationTable.ExtendedProperty));
            new PlanTaskConfigChecker(PlanTaskConfig).Check(context, location.AppendNew(HmiConfigurationLocationTable.PlanTask));
            new DataSampleConfigChecker(DataSampleConfig).Check(context, location.AppendNew(HmiConfigurationLocationTable.DataSample));
            new PLCControlConfigChecker(PlcControlConfig).Check(context, location.AppendNew(HmiConfigurationLocationTable.PLCControl));
            new AlertAndEventConfigChecker(AlertAndEventConfig).Check(context, location.AppendNew(HmiConfigurationLocationTable.AlertAndEvent));
            new EmailConfigChecker(EmailConfig).Check(context, location.AppendNew(HmiConfigurationLocationTable.Email));
        }
    }
}
