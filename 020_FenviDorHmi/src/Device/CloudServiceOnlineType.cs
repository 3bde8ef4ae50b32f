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
        Disable
    }
}
