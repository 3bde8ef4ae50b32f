namespace FenviDor.Components.Parts.IOT.MQTT.Common
{
    /// <summary>
    /// 功能类型
    /// </summary>
    public enum FunctionType
    {
        /// <summary>
        /// Labels are Chinese text; numeric values follow declaration order, starting at 0.
        /// </summary>
        [System.ComponentModel.Description("发布监控点数据")]
        Publishmonitorin,
        [System.ComponentModel.Description("写监控点数据")]
        WriteMonitorin,
        // Read by 027's MQTT dialog (other versions' names with no plain pairing).
        MonitorPoint,
        InternalVariable
    }
}
