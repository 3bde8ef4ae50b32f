namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 简单标签的信息
    /// </summary>
    public class SimpleTagItemInfo
    {
        /// <summary>
        /// Gets or sets 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets 数据类型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// Gets or sets 站号
        /// </summary>
        public string StationNo { get; set; }

        /// <summary>
        /// Gets or sets 版本
        /// </summary>
        public string Version { get; set; }
    }
}
