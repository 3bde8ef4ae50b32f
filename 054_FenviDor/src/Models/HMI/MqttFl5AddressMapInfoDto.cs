using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{

    /// <summary>
    /// mqtt地址结果
    /// </summary>
    [DataContract]
    public class MqttFl5AddressMapInfoDto
    {
        /// <summary>
        ///     变量ID
        /// </summary>
        [DataMember(Name = "TagId")]
        public string TagId { get; set; }

        /// <summary>
        ///     地址类型
        /// </summary>
        [DataMember(Name = "AddressType")]
        public string AddressType { get; set; }

        /// <summary>
        ///     数据类型
        /// </summary>
        [DataMember(Name = "DataType")]
        public string DataType { get; set; }

        /// <summary>
        ///     触摸屏的地址
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        ///     触摸屏的地址 类型
        /// </summary>
        [DataMember(Name = "type")]
        public string Type { get; set; }

        /// <summary>
        ///     设备的起始地址485用
        /// </summary>
        [DataMember(Name = "modbusStartAddr")]
        public string ModbusStartAddr { get; set; }

        /// <summary>
        ///     设备的 之后的位数485用
        /// </summary>
        [DataMember(Name = "modbusQuantity")]
        public int ModbusQuantity { get; set; }

        /// <summary>
        ///     站点ID485用
        /// </summary>
        [DataMember(Name = "stationId")]
        public int StationId { get; set; }

        /// <summary>
        ///     位偏移量，网口MODBUS使用
        /// </summary>
        [DataMember(Name = "offset")]
        public int Offset { get; set; }

        /// <summary>
        ///     小数位数
        /// </summary>
        [DataMember(Name = "DecimalPlace")]
        public int DecimalPlace { get; set; }

        /// <summary>
        ///     整数位数
        /// </summary>
        [DataMember(Name = "IntergerPlace")]
        public int IntergerPlace { get; set; }

        /// <summary>
        ///     字符串型的字符长度
        /// </summary>
        [DataMember(Name = "StringLength")]
        public int StringLength { get; set; }

        /// <summary>
        ///     字符串的编码方式
        /// </summary>
        [DataMember(Name = "Encode")]
        public string Encode { get; set; }

        /// <summary>
        ///     是否可上下限
        /// </summary>
        [DataMember(Name = "IsPossibleHighLow")]
        public bool IsPossibleHighLow { get; set; }

        /// <summary>
        ///     读写类型
        /// </summary>
        [DataMember(Name = "ReadWriteType")]
        public int ReadWriteType { get; set; }

        /// <summary>
        ///     单位
        /// </summary>
        [DataMember(Name = "Unit")]
        public string Unit { get; set; }
    }
}
