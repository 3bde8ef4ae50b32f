namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Plain data holder for an address combination type; no validation happens here.
    /// </summary>
    public class AddressCombinationTypeInfo
    {
        public bool IsSelected { get; set; }
        /// <summary>
        /// AddressCombinationType主键
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// AddressCombinationType的设备标识
        /// </summary>
        public int ConnId { get; set; }
        /// <summary>
        /// 是否为系统自带的AdressCombinationType
        /// </summary>
        public bool IsSystem { get; set; }
        /// <summary>
        /// 别名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 格式
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Describe { get; set; }
    }
}
