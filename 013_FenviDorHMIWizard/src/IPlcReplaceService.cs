using System;
using System.Collections.Generic;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;
using Torvoto.Annotations;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 更换设备服务
    /// </summary>
    public interface IPlcReplaceService
    {
        /// <summary>
        /// 替换设备
        /// </summary>
        /// <param name="project"></param>
        /// <param name="oldDevice">被替换的设备在工程中的Guid</param>
        /// <param name="newDevice">新设备的Guid</param>
        /// <param name="oldPlc">被替换的设备在基础库中的PLC配置</param>
        /// <param name="newPlc">新设备在基础库中的PLC配置</param>
        /// <param name="mappings"></param>
        void Replace([NotNull] IHmiProject project,
            Guid oldDevice,
            Guid newDevice,
            [NotNull] SerialPLCConfig oldPlc,
            [NotNull] SerialPLCConfig newPlc,
            [NotNull] IList<RegisterMapping> mappings);

        /// <summary>
        /// 新的替换方式，批量替换采集地址
        /// </summary>
        /// <param name="mappings"></param>
        /// <param name="sourceDevice"></param>
        /// <param name="targetDevice"></param>
        void ReplacePlcNew(IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice);

        /// <summary>
        /// 打开设备替换页面
        /// </summary>
        /// <param name="defaultDevice">HMI设备序号</param>
        void OpenPlcReplaceView(IDevice defaultDevice);
    }
}
