/*
 * Carries the general settings of a history data component: the data source to show, scrolling and
 * screen splitting, the pause, browse and column-hiding register addresses, per-language fonts,
 * date and time formatting, spacing, byte-order options, refresh and auto-return timing, and the
 * list of table entries. Each item of HistoryDataTableCollection is a HistoryDataTableInfoDto with
 * its own type, number format and column width. TitleFontCollection and TableFontCollection map an
 * int language key to a FontInfoDto. The class has no logic; it only defines how these values are
 * named and ordered when serialized.
 */
using FenviDor.Components.Common.BrowseMode;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Members are grouped by Order. The unordered ones are written first in alphabetical order,
    /// then Order 1 (BrowserAddress, UseBrowserReg, Version), Order 2 (the hiding members), Order 3
    /// (AutoRecoverTime, IsRefresh), then 4, 5, 6 and 7, each group alphabetical. A document
    /// lacking a group reads it back as defaults. IsRefresh alone sets EmitDefaultValue to true, so
    /// it is written even when false. Every other false, 0, null or Guid.Empty value, such as an
    /// unset DataSourceId, is left out. Null lists and dictionaries are omitted, while empty ones
    /// are written.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistoryDataNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class HistoryDataNormalInfoDto
    {
        /// <summary>
        /// 数据源ID
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DataSourceId")]
        public Guid DataSourceId { get; set; }

        /// <summary>
        /// 是否使用滚动条
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUseScrollBar")]
        public bool IsUseScrollBar { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ScrollBarWidth")]
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 是否使用分隔屏
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUseDelimitScreen")]
        public bool IsUseDelimitScreen { get; set; }

        /// <summary>
        /// 暂停地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "PauseAddress")]
        public AddressInfoDto PauseAddress { get; set; }

        /// <summary>
        /// 选中默认语言类型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DisplayLanguage")]
        public int DisplayLanguage { get; set; }

        /// <summary>
        /// 是否使用表头标题
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUseDisplayTitle")]
        public bool IsUseDisplayTitle { get; set; }

        /// <summary>
        /// 是否使用标签
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUseLable")]
        public bool IsUseLable { get; set; }

        /// <summary>
        /// 是否使用字体自适应
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUseFontFit")]
        public bool IsUseFontFit { get; set; }

        /// <summary>
        /// 历史数据排序方式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataSortOrder")]
        public HistoryDataSortOrderDto HistoryDataSortOrder { get; set; }

        /// <summary>
        /// 单个管道集合
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataTableCollection")]
        public List<HistoryDataTableInfoDto> HistoryDataTableCollection { get; set; }

        /// <summary>
        /// 日期格式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataDateFormat")]
        public HistoryDataDateFormatDto HistoryDataDateFormat { get; set; }

        /// <summary>
        /// 日期时间分隔符
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataDateTimeSplit")]
        public HistoryDataDateTimeSplitDto HistoryDataDateTimeSplit { get; set; }

        /// <summary>
        /// 时间格式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HistoryDataTimeFormat")]
        public HistoryDataTimeFormatDto HistoryDataTimeFormat { get; set; }

        /// <summary>
        /// 显示四位年
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DisplayFourDigitYear")]
        public bool DisplayFourDigitYear { get; set; }

        /// <summary>
        /// 行间距
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "RowSpace")]
        public int RowSpace { get; set; }

        /// <summary>
        /// 列间距
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ColumnSpace")]
        public int ColumnSpace { get; set; }

        /// <summary>
        /// 是否Unicode
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsUnicode")]
        public bool IsUnicode { get; set; }

        /// <summary>
        /// 高低时是否交换
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsHighLowChange")]
        public bool IsHighLowChange { get; set; }

        /// <summary>
        /// 标题字型集合key:语言类型 value:字型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "TitleFontCollection")]
        public Dictionary<int, FontInfoDto> TitleFontCollection { get; set; }

        /// <summary>
        /// 历史数据表字型集合key:语言类型 value:字型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "TableFontCollection")]
        public Dictionary<int, FontInfoDto> TableFontCollection { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Name = "Version", Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// 是否启用浏览寄存器
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 1)]
        public bool UseBrowserReg { get; set; }

        /// <summary>
        /// 浏览地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 1)]
        public AddressInfoDto BrowserAddress { get; set; }

        /// <summary>
        /// 是否启用动态隐藏寄存器
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 2)]
        public bool UseHiddenReg { get; set; }

        /// <summary>
        /// 列隐藏地址。是否隐藏列，位为1显示，位为0隐藏。最高支持64列。
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto ColumnHiddenAddress { get; set; }

        /// <summary>
        /// 是否启用刷新
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = true, Order = 3)]
        public bool IsRefresh { get; set; }

        /// <summary>
        /// 自动返还画面时间
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 3)]
        public int AutoRecoverTime { get; set; }

        /// <summary>
        /// 同宽度：启动后，画面上的历史数据框中所有通道的宽度均等。若开启此功能，则动态隐藏、动态滚动统一失效
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 4)]
        public bool UseCommonWidth { get; set; }

        /// <summary>
        /// 单管道条数：一次读取的管道条数（整数类型）
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 5)]
        public int EachPipeNum { get; set; }

        /// <summary>
        /// 固定位数时高低位交换：使某项数据在管道里固定几个字，其他项无关
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 6)]
        public bool IsGbExchangedHighAndLowBit { get; set; }

        /// <summary>
        /// 浏览模式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false, EmitDefaultValue = false, Order = 7)]
        public BrowseModeDto BrowseMode { get; set; }
    }
}
