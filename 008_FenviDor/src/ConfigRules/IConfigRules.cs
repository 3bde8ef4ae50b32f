using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Rule;

namespace ConfigRules
{
    /// <summary>
    /// The project's system settings as the build reads and checks them, and the system segment's
    /// flags that depend on them.
    /// </summary>
    internal interface IConfigRules
    {
        GlobalConfigModel Global { get; }

        ExtendedPropertyModel ExtendedPropertyConfig { get; }

        AlertAndEventConfigModel AlertAndEventConfig { get; }

        UserPermissionConfigModel UserPermissionConfig { get; }

        UserLevelConfigModel UserLevelConfig { get; }

        PlanTaskConfigModel PlanTaskConfig { get; }

        PLCControlConfigModel PlcControlConfig { get; }

        void Check(IRuleContext context);

        void CheckSystemSegment(SysSeg segment);

        void ValidateCpuIndex(int tagCount);
    }
}
