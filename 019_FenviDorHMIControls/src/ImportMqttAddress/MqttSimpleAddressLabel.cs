using FenviDor.HMIWizard.Configurations;

namespace FenviDor.HMI.Controls.ImportMqttAddress
{
    /// <summary>
    /// Flat label record in which every field, including flags and numbers, is held as a string, so
    /// any parsing or range checks happen where it is consumed.
    /// </summary>
    public class MqttSimpleAddressLabel
    {
        /// <summary>
        /// 地址标签唯一id
        /// </summary>
        public string TagId { get; set; }

        /// <summary>
        /// 地址标签名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 地址类型LOC还是INT
        /// </summary>
        public string AddressType { get; set; }
        /// <summary>
        /// 设备别名
        /// </summary>
        public string DeviceAlias { get; set; }
        /// <summary>
        /// 寄存器名称
        /// </summary>
        public string RegName { get; set; }
        /// <summary>
        /// 寄存器类型
        /// </summary>
        public string RegisterTypes { get; set; }
        /// <summary>
        /// 站号
        /// </summary>
        public string StationNo { get; set; }
        /// <summary>
        /// 是否使用站号的数组下标
        /// False",整型
        /// </summary>
        public string IsUseStationNoIndex { get; set; }
       
        /// <summary>
        /// 主地址
        /// </summary>
        public string MainAddress { get; set; }

        /// <summary>
        /// 子地址
        /// </summary>
        public string SubAddress { get; set; }

        /// <summary>
        /// 地址块
        /// </summary>
        public string BlockAddress { get; set; }

        /// <summary>
        /// 是否使用地址块的数组下标
        /// False",整型
        /// </summary>
        public string IsUseBlockAddressIndex { get; set; }

        /// <summary>
        /// 是否使用位地址
        /// False",整型
        /// </summary>
        public string UseWordAsBit { get; set; }
        /// <summary>
        /// 站号设备别名
        /// </summary>
        public string StationAddressDeviceAlias { get; set; }

        /// <summary>
        /// 站号寄存器名称
        /// </summary>
        public string StationAddressRegName { get; set; }
        /// <summary>
        /// 站号寄存器类型
        /// </summary>
        public string StationAddressRegisterTypes { get; set; }
        /// <summary>
        /// 站号站号
        /// </summary>
        public string StationAddressStationNo { get; set; }
        /// <summary>
        /// 站号主地址
        /// </summary>
        public string StationAddressMainAddress { get; set; }

        /// <summary>
        /// 站号地址块
        /// </summary>
        public string StationAddressBlockAddress { get; set; }

        /// <summary>
        /// 地址块设备别名
        /// </summary>
        public string BlockAddressDeviceAlias { get; set; }

        /// <summary>
        /// 地址块寄存器名称
        /// </summary>
        public string BlockAddressRegName { get; set; }
        /// <summary>
        /// 地址块寄存器类型
        /// </summary>
        public string BlockAddressRegisterTypes { get; set; }
        /// <summary>
        /// 地址块站号
        /// </summary>
        public string BlockAddressStationNo { get; set; }
        /// <summary>
        /// 地址块主地址
        /// </summary>
        public string BlockAddressMainAddress { get; set; }

        /// <summary>
        /// 地址块地址块
        /// </summary>
        public string BlockAddressBlockAddress { get; set; }

        /// <summary>
        /// plcId
        /// </summary>
        public string PlcId { get; set; }
        /// <summary>
        /// 站号plcId
        /// </summary>
        public string StationAddressPlcId { get; set; }

        /// <summary>
        /// 地址块地址plcId
        /// </summary>
        public string BlockAddressPlcId { get; set; }
        /// <summary>
        /// 地址的数据类型(枚举)
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 小数位数
        /// </summary>
        public string DecimalPlace { get; set; }

        /// <summary>
        /// 整数位数
        /// </summary>
        public string IntergerPlace { get; set; }

        /// <summary>
        /// 当为"字符串"时: 字符串长度
        /// </summary>
        public string StringLength { get; set; }

        /// <summary>
        /// 当为"字符串"时: 编码方式
        /// </summary>
        public string Encode { get; set; }

        /// <summary>
        /// 是否考虑高低位翻转
        /// </summary>
        public string IsPossibleHighLow { get; set; }
        /// <summary>
        /// 读写类型
        /// </summary>
        public string ReadWriteType { get; set; }

        #region 转换公式参数
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 设备给出的位置
        /// </summary>
        public string Conversion { get; set; }

        /// <summary>
        /// 设备给出的最小值
        /// </summary>
        public string MinValue { get; set; }

        /// <summary>
        /// 设备给出的最大值
        /// </summary>
        public string MaxValue { get; set; }

        /// <summary>
        /// 实际给出的最小值
        /// </summary>
        public string MinProportion { get; set; }

        /// <summary>
        /// 实际给出的最大值
        /// </summary>
        public string MaxProportion { get; set; }

        /// <summary>
        /// 增益值
        /// </summary>
        public string GainValue { get; set; }

        /// <summary>
        /// 偏移值
        /// </summary>
        public string OffsetValue { get; set; }

        /// <summary>
        /// 死区
        /// </summary>
        public string DeadZone { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName { get; set; }
        #endregion

    }

}
