namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// OEM串口PLC配置策略
    /// </summary>
    public interface ISerialPlcConfigStratrgy
    {
        /// <summary>
        /// 通讯设备类型
        /// </summary>
        string TopmostPlc { get; }
    }
}
