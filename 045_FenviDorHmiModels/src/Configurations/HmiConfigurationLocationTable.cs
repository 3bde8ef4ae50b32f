using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Configurations.OperationLog;

using FenviDor.Hmi.Models.Configurations.Email;

namespace FenviDor.Hmi.Models.Configurations
{
    /// <summary>
    /// HMI系统配置定位表。
    /// </summary>
    public static class HmiConfigurationLocationTable
    {
        /// <summary>
        /// 全局配置片区。
        /// </summary>
        public static GlobalLocationFrame Global = new GlobalLocationFrame();
        /// <summary>
        /// 扩展属性配置片区。
        /// </summary>
        public static ExtendedPropertyLocationFrame ExtendedProperty = new ExtendedPropertyLocationFrame();
        /// <summary>
        /// 计划任务配置片区。
        /// </summary>
        public static PlanTaskLocationFrame PlanTask = new PlanTaskLocationFrame();
        /// <summary>
        /// 数据采样配置片区。
        /// </summary>
        public static DataSampleLocationFrame DataSample = new DataSampleLocationFrame();
        /// <summary>
        /// PLC
        /// </summary>
        public static PLCControlLocationFrame PLCControl = new PLCControlLocationFrame();
        /// <summary>
        /// 报警和事件配置。
        /// </summary>
        public static AlertAndEventConfigLocationFrame AlertAndEvent = new AlertAndEventConfigLocationFrame();
        /// <summary>
        /// 邮箱配置
        /// </summary>
        public static EmailLocationFrame Email = new EmailLocationFrame();

        /// <summary>
        /// 操作日志。
        /// </summary>
        public static OperationLogFrame OperationLog=new OperationLogFrame();

    }
}
