namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// OEM以太网PLC配置策略
    /// </summary>
    public interface IEthernetPlcConfigStratrgy
    {
        /// <summary>
        /// 通讯设备类型
        /// </summary>
        string TopmostPlc { get; }
    }
}
