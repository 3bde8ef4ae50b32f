namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 监控点和内部变量类型
    /// </summary>
    public enum MonitorInternalType
    {
        /// <summary>
        /// Monitor is 0 and Internal is 1 by position, so inserting members shifts stored values.
        /// </summary>
        [System.ComponentModel.Description("监控点")]
        Monitor,
        [System.ComponentModel.Description("内部变量")]
        Internal,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        TextMonitor
    }
}
