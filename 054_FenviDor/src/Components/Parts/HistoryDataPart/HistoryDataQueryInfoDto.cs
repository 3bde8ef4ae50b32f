/*
 * Holds the search and export settings of a history data component: whether querying is enabled,
 * its type, the register addresses involved, the CSV and PDF export settings, and flags for
 * keyword use and for max, min and average calculation. The class has no logic of its own; it only
 * maps these values to serialized elements.
 */
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// The first seven members have no Order and are written alphabetically. SearchChannelAddress
    /// and Version share Order 1, IsKeywordEffective is Order 2, and the three Calculate flags are
    /// Order 3, written as CalculateAvg, CalculateMax, CalculateMin. Any flag left false and any
    /// null address or export group is omitted. A document missing them deserializes with false and
    /// null, so code reading this contract must handle a null ExportCSVInfo, ExportPDFInfo or
    /// address. Version is omitted when 0.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistoryDataQueryInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class HistoryDataQueryInfoDto
    {
        /// <summary>
        /// 启用查询
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "EnableSearch")]
        public bool EnableSearch { get; set; }

        /// <summary>
        /// 查询类型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "SearchType")]
        public SearchTypeDto SearchType { get; set; }

        /// <summary>
        /// 寄存器地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "RegisterAddress")]
        public AddressInfoDto RegisterAddress { get; set; }

        /// <summary>
        /// 查询地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "SearchTriggerAddress")]
        public AddressInfoDto SearchTriggerAddress { get; set; }

        /// <summary>
        /// 查询寄存器地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "SearchRegisterAddress")]
        public AddressInfoDto SearchRegisterAddress { get; set; }

        /// <summary>
        /// 导出CSV信息
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ExportCSVInfo")]
        public ExportCSVInfoDto ExportCSVInfo { get; set; }

        /// <summary>
        /// 导出PDF信息
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ExportPDFInfo")]
        public ExportPDFInfoDto ExportPDFInfo { get; set; }

        /// <summary>
        /// 查询通道地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "SearchChannelAddress", Order = 1)]
        public AddressInfoDto SearchChannelAddress { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "Version", Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 使关键字有效：通过写寄存器中的值为1，使寄存器中给的关键字搜索有效(该关键字将在导出结果中显示)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 2)]
        public bool IsKeywordEffective { get; set; }

        /// <summary>
        /// 需要计算最大值存储地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 3)]
        public bool CalculateMax { get; set; }

        /// <summary>
        /// 需要计算最小值存储地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 3)]
        public bool CalculateMin { get; set; }

        /// <summary>
        /// 需要计算平均值存储地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 3)]
        public bool CalculateAvg { get; set; }
    }
}
