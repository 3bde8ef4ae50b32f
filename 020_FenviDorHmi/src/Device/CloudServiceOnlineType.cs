namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// 云服务通讯类型
    /// </summary>
    public enum CloudServiceOnlineType
    {
        /// <summary>
        /// Network used by the cloud service; Disable turns it off.
        /// </summary>
        FourG,
        WIFI,
        Ethernet,
        Disable,

        /// <summary>
        /// Cloud online plans of Flink2 panels (HMIProjectInfo stores each as a FlexLINK type).
        /// </summary>
        NoOnline,
        BasicOnline,
        AdvancedOnline,
        FBoxCooperate
    }
}
