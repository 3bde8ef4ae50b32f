/*
 * Describes one entry of a history data table: whether it is used, its table type, title text
 * reference, font color, data type and number format, word count, channel, label flag, default
 * string, per-language titles, column width and identifiers. The list HistoryDataTableCollection
 * in HistoryDataNormalInfoDto holds these entries. The class has no behavior beyond its
 * serialization mapping.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// The ColumnWidth property is written under the element name ColumWidth, so the property and
    /// element names differ, and changing the attribute's Name changes which element maps onto
    /// ColumnWidth. Unordered members come first alphabetically, then the Order = 1 group:
    /// ColumWidth, HistoryDataId, Version. Zero Integer or Decimal digit counts, a zero WordCount
    /// or ChannelId, and Guid.Empty in TitleTxtLibId or HistoryDataId are omitted and read back as
    /// the same defaults, so 0 cannot be told apart from unset. TitleDescribeCollection maps an int
    /// language key to a title string and is omitted when null.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistoryDataTableInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class HistoryDataTableInfoDto
    {
        /// <summary>
        /// 是否使用
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUse")]
        public bool IsUse { get; set; }

        /// <summary>
        /// 历史数据表类型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataTableType")]
        public HistoryDataTableTypesDto HistoryDataTableType { get; set; }

        /// <summary>
        /// 标题ID
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "TitleTxtLibId")]
        public Guid TitleTxtLibId { get; set; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "FontColor")]
        public string FontColor { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DataType")]
        public DataTypeDto DataType { get; set; }

        /// <summary>
        /// 整数位
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "Integer")]
        public int Integer { get; set; }

        /// <summary>
        /// 小数位
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "Decimal")]
        public int Decimal { get; set; }

        /// <summary>
        /// 是否使用前导0
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUseLeadZero")]
        public bool IsUseLeadZero { get; set; }

        /// <summary>
        /// 字数
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "WordCount")]
        public int WordCount { get; set; }

        /// <summary>
        /// 通道ID
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ChannelId")]
        public int ChannelId { get; set; }

        /// <summary>
        /// 是否使用标签
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUseLabel")]
        public bool IsUseLabel { get; set; }

        /// <summary>
        /// 默认管道字符串
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DefaultChannelString")]
        public string DefaultChannelString { get; set; }

        /// <summary>
        /// 标题描述集合key:语言类型 value:标题描述
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "TitleDescribeCollection")]
        public Dictionary<int, String> TitleDescribeCollection { get; set; }

        /// <summary>
        /// 列宽
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ColumWidth", Order = 1)]
        public int ColumnWidth { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "Version", Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 历史数据表格Id
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "HistoryDataId", Order = 1)]
        public Guid HistoryDataId { get; set; }
    }
}
