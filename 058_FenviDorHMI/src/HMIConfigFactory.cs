/*
 * Static registry of the HMI configuration entries, exposed through a service named GetHMIConfigs.
 */
using System.Collections.Generic;

using FenviDor.Hmi.Configurations.UserLevel;
using FenviDor.Hmi.Configurations.UserPermission;

namespace FenviDor.HMI
{
    public static class HMIConfigFactory
    {
        /// <summary>
        /// The same LanguageConfig instance is also placed in Configs, so code using this field and
        /// code enumerating the list share one object.
        /// </summary>
        public static LanguageConfig LanguageConfig = new LanguageConfig();

        /// <summary>
        /// The order of this list is the order in which callers of GetHMIConfigs see the entries.
        /// </summary>
        public static IEnumerable<IHMIConfig> Configs = new List<IHMIConfig>
        {
            new GlobalConfig(),
            new ExtendedPropertyConfig(),
            new OperationRecordConfig(),
            LanguageConfig,
            new FontTemplateConfig(),
            new UserLevelConfig(),
            new UserPermissionConfig(),
            new PlanTaskConfig(),
            new DataSampleConfig(),
            new PLCControlConfig(),
            new AlertAndEventConfig(),
            new EmailConfig(),
            new PaymentConfig(),
            new VideoOutputConfig(),
        };
        static HMIConfigFactory()
        {
        }

        /// <summary>
        /// 获取全部的HMI配置项
        /// </summary>
        /// <returns></returns>
        [Torvoto.Core.Service("GetHMIConfigs")]
        public static IEnumerable<IHMIConfig> GetHMIConfigs()
        {
            // Returns the static list itself, not a copy.
            return Configs;
        }
    }
}
