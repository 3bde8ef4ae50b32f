#region Using directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;
using FenviDor.Components.Common.BrowseMode;

#endregion

namespace FenviDor.Components.Parts.OperateLogPart
{
    /// <summary>
    /// 操作日志常规接口
    /// </summary>
    [DataContract(Name = Consts.FSSchema.OperateLogNormalInfo, Namespace = DataContractConstants.Namespace)]
    public class OperateLogNormalInfoDto
    {
        #region Public Properties

        /// <summary>
        /// 是否具有滚动条
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseScrollBar, EmitDefaultValue = false)]
        public bool IsUseScrollBar { get; set; }

        /// <summary>
        /// 是否指动态翻页区
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseDelimitScreen, EmitDefaultValue = false)]
        public bool IsUseDelimitScreen { get; set; }

        /// <summary>
        /// 操作日志显示语言
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DisplayLanguage, EmitDefaultValue = false)]
        public int DisplayLanguage { get; set; }

        /// <summary>
        /// 是否指定显示表头
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseDisplayTitle, EmitDefaultValue = false)]
        public bool IsUseDisplayTitle { get; set; }

        /// <summary>
        /// 是否使用分割线
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseLable, EmitDefaultValue = false)]
        public bool IsUseLable { get; set; }
        /// <summary>
        /// 是否指定字体自动缩放
        /// </summary>
        [DataMember(Name = Consts.FSSchema.IsUseFontFit, EmitDefaultValue = false)]
        public bool IsUseFontFit { get; set; }

        /// <summary>
        /// 排序模式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.SortOrder, EmitDefaultValue = false)]
        public SortOrderDto SortOrder { get; set; }
        
        /// <summary>
        /// 列宽动态调整
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DynamicAdjustColumnWidth, EmitDefaultValue = false)]
        public bool DynamicAdjustColumnWidth { get; set; }        

        /// <summary>
        /// 操作日志表格集合
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TableCollection, EmitDefaultValue = false)]
        public List<OperateLogTableInfoDto> TableCollection { get; set; }

        /// <summary>
        /// 日期格式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DateFormat, EmitDefaultValue = false)]
        public DateFormatDto DateFormat { get; set; }

        /// <summary>
        /// 日和时间之间的分割方式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DateTimeSplit, EmitDefaultValue = false)]
        public DateTimeSplitDto DateTimeSplit { get; set; }

        /// <summary>
        /// 时间格式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TimeFormat, EmitDefaultValue = false)]
        public TimeFormatDto TimeFormat { get; set; }

        /// <summary>
        /// 四位数显示
        /// </summary>
        [DataMember(Name = Consts.FSSchema.DisplayFourDigitYear, EmitDefaultValue = false)]
        public bool DisplayFourDigitYear { get; set; }

        /// <summary>
        /// 行间隔
        /// </summary>
        [DataMember(Name = Consts.FSSchema.RowSpace, EmitDefaultValue = false)]
        public int RowSpace { get; set; }

        /// <summary>
        /// 列之间间隔象素
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ColumnSpace, EmitDefaultValue = false)]
        public int ColumnSpace { get; set; }

        /// <summary>
        /// 表格字体集合
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TableFontCollection, EmitDefaultValue = false)]
        public Dictionary<int,FontInfoDto> TableFontCollection { get; set; }

        /// <summary>
        /// 表头字体集合
        /// </summary>
        [DataMember(Name = Consts.FSSchema.TitleFontCollection, EmitDefaultValue = false)]
        public Dictionary<int, FontInfoDto> TitleFontCollection { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        [DataMember(Name = Consts.FSSchema.ScrollBarWidth, EmitDefaultValue = false, Order = 1)]
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 版本标识
        /// </summary>
        [DataMember(Name = Consts.FSSchema.Version, EmitDefaultValue = false, Order = 2)]
        public int Version { get; set; }

        /// <summary>
        /// 是否使用浏览寄存器
        /// </summary>
        [DataMember(Name = Consts.FSSchema.UseBrowserReg, EmitDefaultValue = false, Order = 2)]
        public bool UseBrowserReg { get; set; }

        /// <summary>
        /// 浏览寄存器
        /// </summary>
        [DataMember(Name = Consts.FSSchema.BrowserAddress, EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto BrowserAddress { get; set; }

        /// <summary>
        /// 浏览模式
        /// </summary>
        [DataMember(Name = Consts.FSSchema.BrowseMode, EmitDefaultValue = false, Order = 3)]
        public BrowseModeDto BrowseMode { get; set; }
        #endregion
    }
}
