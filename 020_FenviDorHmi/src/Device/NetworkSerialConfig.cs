namespace FenviDor.Hmi.Device
{
    using System.Collections.Generic;

    /// <summary>
    /// 网口与串口模组的配置
    /// </summary>
    public static class NetworkSerialConfig
    {
        /// <summary>
        /// 以太网配置
        /// Key:linkNo
        /// Val:gySlaveNo
        /// </summary>
        public static Dictionary<int, int> NetworConfig { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// 串口配置
        /// Key:linkNo
        /// Val:gySlaveNo
        /// </summary>
        public static Dictionary<int, int> SerialConfig { get; set; } = new Dictionary<int, int>();
    }
}
