/*
 * Describes one history data channel for display: its id, data type and address, statistics and
 * calculation options with min, max and average addresses, lower and upper limits each given as a
 * constant or an address, limit flags with their colors, and gain and offset scaling. Several
 * settings come as a trio: a NumericCharValueTypeDto selector, a double constant and an
 * AddressInfoDto. The contract stores all three side by side, each omitted when default. The class
 * holds no logic; it only fixes element names and emit rules.
 */
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Only IsDisplayDataType, IntgerValue and Version carry Order = 1, and they are written after
    /// the rest, which go out alphabetically.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "SimpleHistoryDataChannelInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SimpleHistoryDataChannelInfoDto
    {
        /// <summary>
        /// A ChannelId of 0 is not written and reads back as 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ChannelId")]
        public int ChannelId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DataType")]
        public DataTypeDto DataType { get; set; }

        /// <summary>
        /// Unlike the other addresses here, the channel address is a plain string rather than an
        /// AddressInfoDto; a null string is omitted, but an empty one is written.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ChannelAddress")]
        public string ChannelAddress { get; set; }

        /// <summary>
        /// Independent of UseCalculate below; each flag is omitted when false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "UseStatistics")]
        public bool UseStatistics { get; set; }

        /// <summary>
        /// Selector for the lower limit. It pairs with MinValueConstant and MinValueAddress, and
        /// the Max members mirror this trio for the upper limit.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MinValueType")]
        public NumericCharValueTypeDto MinValueType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MaxValueType")]
        public NumericCharValueTypeDto MaxValueType { get; set; }

        /// <summary>
        /// A limit of 0.0 equals the double default, so it is omitted on write and reading leaves
        /// it at 0.0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MinValueConstant")]
        public double MinValueConstant { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MaxValueConstant")]
        public double MaxValueConstant { get; set; }

        /// <summary>
        /// A null address is left out of the XML and reads back as null, so code reading this
        /// contract must allow for it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MinValueAddress")]
        public AddressInfoDto MinValueAddress { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MaxValueAddress")]
        public AddressInfoDto MaxValueAddress { get; set; }

        /// <summary>
        /// 是否超过最高限值
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsExceedUpperLimit")]
        public bool IsExceedUpperLimit { get; set; }

        /// <summary>
        /// 是否超过最低限值
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsLowerLowerLimit")]
        public bool IsLowerLowerLimit { get; set; }

        /// <summary>
        /// 实际值超过上限的背景颜色
        /// 格式如#ffffff
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "UpperLimitColor")]
        public string UpperLimitColor { get; set; }

        /// <summary>
        /// 实际值超过下限的背景颜色
        /// 格式如#ffffff
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "LowerLimitColor")]
        public string LowerLimitColor { get; set; }

        /// <summary>
        /// These members are distinct from MinValueAddress and MaxValueAddress above, which belong
        /// to the limit trios. This min, max and average set parallels the CalculateMin,
        /// CalculateMax and CalculateAvg flags of HistoryDataQueryInfoDto.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MinAddress")]
        public AddressInfoDto MinAddress { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MaxAddress")]
        public AddressInfoDto MaxAddress { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "AvgAddress")]
        public AddressInfoDto AvgAddress { get; set; }

        /// <summary>
        /// Omitted when false, like every bool in this contract; no member here sets
        /// EmitDefaultValue to true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "UseCalculate")]
        public bool UseCalculate { get; set; }

        /// <summary>
        /// 显示数据类型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DisplayDataType")]
        public NumericCharDataTypeDto DisplayDataType { get; set; }

        /// <summary>
        /// 缩放增益
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ZoomGainValueType")]
        public NumericCharValueTypeDto ZoomGainValueType { get; set; }

        /// <summary>
        /// 增益常数
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ZoomGainConstant")]
        public double ZoomGainConstant { get; set; }

        /// <summary>
        /// 增益地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ZoomGainAddress")]
        public AddressInfoDto ZoomGainAddress { get; set; }

        /// <summary>
        /// 缩放偏移量
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ZoomOffsetValueType")]
        public NumericCharValueTypeDto ZoomOffsetValueType { get; set; }

        /// <summary>
        /// 偏移常数
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ZoomOffsetConstant")]
        public double ZoomOffsetConstant { get; set; }

        /// <summary>
        /// 偏移地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ZoomOffsetAddress")]
        public AddressInfoDto ZoomOffsetAddress { get; set; }

        /// <summary>
        /// 是否显示为数据类型值
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public bool IsDisplayDataType { get; set; }

        /// <summary>
        /// 组件字典关联值
        /// 以及EntityId关联组件数据信息时关联使用
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "IntgerValue", Order = 1)]
        public int IntgerValue { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "Version", Order = 1)]
        public int Version { get; set; }
    }
}
