using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;

// ReSharper disable once CheckNamespace
namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 替换设备接口
    /// </summary>
    public interface IPlcReplacer
    {
        /// <summary>
        /// 不使用替换向导替换设备，替换子设备，变量，变量标签
        /// </summary>
        /// <param name="projectContext"></param>
        /// <param name="oldDevice">被替换的设备在工程中的Guid</param>
        /// <param name="newDevice">新设备的Guid</param>
        /// <param name="oldPlc">被替换的设备在基础库中的PLC配置</param>
        /// <param name="newPlc">新设备在基础库中的PLC配置</param>
        /// <param name="mappings"></param>
        void Replace([NotNull] IHmiProject projectContext,
            Guid oldDevice, Guid newDevice,
            [NotNull] SerialPLCConfig oldPlc, [NotNull] SerialPLCConfig newPlc, [NotNull] IList<RegisterMapping> mappings);
    }
}
