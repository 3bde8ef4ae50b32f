using System.Runtime.Serialization;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.Components.Common.BrowseMode;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警和提示物理组件的基本设置详细信息
    /// Normal detail info about AlertAndEvent.
    /// </summary>
    [DataContract(Name = "AlertAndEventNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventNormalInfoDto
    {
        /// <summary>
        /// 报警类别
        /// AlarmCategory.
        /// </summary>
        [DataMember(Name = "AlarmCategory", EmitDefaultValue = false)]
        public AlarmCategoryDto AlarmCategory
        {
            // Members without an explicit Order are written first in alphabetical order by data
            // member name, so renaming the Name string changes both the position and the key of
            // saved data.
            get;
            set;
        }

        /// <summary>
        /// 是否为标题柠条显示滚动条功能
        /// Whether to use scrollBar for TitleDescription.
        /// </summary>
        [DataMember(Name = "UseScrollBar", EmitDefaultValue = false)]
        public bool UseScrollBar
        {
            get;
            set;
        }

        /// <summary>
        /// 标题柠条滚动条的宽度
        /// Width of scrollbar for TitleDescription.
        /// </summary>
        [DataMember(Name = "ScrollBarWidth", EmitDefaultValue = false)]
        public int ScrollBarWidth
        {
            // Zero is not written and loads back as zero, so zero cannot be told apart from an
            // older file that lacks this member.
            get;
            set;
        }

        /// <summary>
        /// 是否使用触摸滚动功能
        /// Use touch scrolling.
        /// </summary>
        [DataMember(Name = "UseTouchGesture", EmitDefaultValue = false)]
        public bool UseTouchGesture
        {
            get;
            set;
        }

        /// <summary>
        /// 履历柠条报警显示模式
        /// Marquee display mode.
        /// </summary>
        [DataMember(Name = "MarqueeShowTitle", EmitDefaultValue = false)]
        public bool MarqueeShowTitle
        {
            get;
            set;
        }

        /// <summary>
        /// 履历报警显示模式
        /// History event display mode.
        /// </summary>
        [DataMember(Name = "HistoryShowTitle", EmitDefaultValue = false)]
        public bool HistoryShowTitle
        {
            get;
            set;
        }

        /// <summary>
        /// 最新信息显示模式
        /// Latest event display mode.
        /// </summary>
        [DataMember(Name = "LatestShowTitle", EmitDefaultValue = false)]
        public bool LatestShowTitle
        {
            get;
            set;
        }

        #region Version10 extension

        /// <summary>
        /// 柠条排序键
        /// Sort keys.
        /// </summary>
        [DataMember(Name = "SortKey", EmitDefaultValue = false)]
        public SortKeysDto SortKey
        {
            // An enum whose value is zero is not written either, so the zero member of each enum
            // here is what a file without the member loads as.
            get;
            set;
        }

        /// <summary>
        /// 柠条排序类型
        /// Sort direction.
        /// </summary>
        [DataMember(Name = "SortDirection", EmitDefaultValue = false)]
        public SortDirectionDto SortDirection
        {
            get;
            set;
        }

        /// <summary>
        /// 柠条动态调整柠条宽度
        /// Dynamic adjust column Width
        /// </summary>
        [DataMember(Name = "DynamicAdjustColumnWidth", EmitDefaultValue = false)]
        public bool DynamicAdjustColumnWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 用户标签属性
        /// UserLabel
        /// </summary>
        [DataMember(Name = "UseLabel", EmitDefaultValue = false)]
        public bool UseLabel
        {
            get;
            set;
        }

        /// <summary>
        /// 一览字体是否同Title字体
        /// is list font same as title
        /// </summary>
        [DataMember(Name = "IsListFontSameAsTitle", EmitDefaultValue = false)]
        public bool IsListFontSameAsTitle
        {
            get;
            set;
        }

        /// <summary>
        /// 显示信息组设置的开始序号
        /// Display group begin number
        /// </summary>
        [DataMember(Name = "DisplayGroupBegin", EmitDefaultValue = false)]
        public int DisplayGroupBegin
        {
            // Paired with DisplayGroupEnd; both are stored as plain ints with no check that begin
            // is not above end.
            get;
            set;
        }

        /// <summary>
        /// 显示信息组设置的结束序号
        /// Display group end number
        /// </summary>
        [DataMember(Name = "DisplayGroupEnd", EmitDefaultValue = false)]
        public int DisplayGroupEnd
        {
            get;
            set;
        }

        /// <summary>
        /// 使用的显示语言
        /// Using display language number
        /// </summary>
        [DataMember(Name = "DisplayLanguage", EmitDefaultValue = false)]
        public int DisplayLanguage
        {
            // Also used as the key of the per-language dictionaries in this record, such as
            // TitleFont and AlarmStateTriggerText.
            get;
            set;
        }

        /// <summary>
        /// 确认方法
        /// Confirm method number
        /// </summary>
        [DataMember(Name = "ConfirmMethod", EmitDefaultValue = false)]
        public ConfirmMethodsDto ConfirmMethod
        {
            get;
            set;
        }

        /// <summary>
        /// 报警和事件柠条的突出显示颜色(执行滚动显示时有效)
        /// Highlight color of the AlarmEvent component(available when use scroll display)
        /// </summary>
        [DataMember(Name = "HighlightColor", EmitDefaultValue = false)]
        public string HighlightColor
        {
            // Colors are kept as strings; a null color is not written and loads as null, so
            // readers must allow for it.
            get;
            set;
        }

        /// <summary>
        /// 内容溢出时的动作
        /// Content overflow action
        /// </summary>
        [DataMember(Name = "ContentOverflowAction", EmitDefaultValue = false)]
        public ContentOverflowActionsDto ContentOverflowAction
        {
            get;
            set;
        }

        /// <summary>
        /// 内容溢出时滚动步长
        /// Content overflow scroll step
        /// </summary>
        [DataMember(Name = "ContentOverflowScrollStep", EmitDefaultValue = false)]
        public int ContentOverflowScrollStep
        {
            get;
            set;
        }

        /// <summary>
        /// 内容溢出时滚动速度
        /// Content overflow scroll speed
        /// </summary>
        [DataMember(Name = "ContentOverflowScrollSpeed", EmitDefaultValue = false)]
        public int ContentOverflowScrollSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// 日期格式
        /// Date Format
        /// </summary>
        [DataMember(Name = "DateFormat", EmitDefaultValue = false)]
        public DateFormatDto DateFormat
        {
            get;
            set;
        }

        /// <summary>
        /// 日期分隔符
        /// DateSeparator
        /// </summary>
        [DataMember(Name = "DateSeparator", EmitDefaultValue = false)]
        public DateSeparatorDto DateSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// 时间格式
        /// Time Format
        /// </summary>
        [DataMember(Name = "TimeFormat", EmitDefaultValue = false)]
        public TimeFormatDto TimeFormat
        {
            get;
            set;
        }

        /// <summary>
        /// YYYYの表示
        /// </summary>
        [DataMember(Name = "DisplayFourDigitYear", EmitDefaultValue = false)]
        public bool DisplayFourDigitYear
        {
            get;
            set;
        }

        /// <summary>
        /// 行间间隔
        /// Row spacing
        /// </summary>
        [DataMember(Name = "RowSpacing", EmitDefaultValue = false)]
        public int RowSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// 列间间隔
        /// Column spacing
        /// </summary>
        [DataMember(Name = "ColumnSpacing", EmitDefaultValue = false)]
        public int ColumnSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// 触发柠条状态的文本ID
        /// Trriger柠条状态的文本ID
        /// </summary>
        [DataMember(Name = "AlarmStateTriggerTextId", EmitDefaultValue = false)]
        public System.Guid AlarmStateTriggerTextId
        {
            get;
            set;
        }

        /// <summary>
        /// 触发柠条状态的文本颜色
        /// Trriger文本颜色
        /// </summary>
        [DataMember(Name = "AlarmStateTriggerColor", EmitDefaultValue = false)]
        public string AlarmStateTriggerColor
        {
            get;
            set;
        }

        /// <summary>
        /// 确认柠条状态的文本ID
        /// </summary>
        [DataMember(Name = "AlarmStateConfirmTextId", EmitDefaultValue = false)]
        public System.Guid AlarmStateConfirmTextId
        {
            get;
            set;
        }

        /// <summary>
        /// 确认柠条状态的文本颜色
        /// </summary>
        [DataMember(Name = "AlarmStateConfirmColor", EmitDefaultValue = false)]
        public string AlarmStateConfirmColor
        {
            get;
            set;
        }

        /// <summary>
        /// 解除柠条状态的文本ID
        /// </summary>
        [DataMember(Name = "AlarmStateResumeTextId", EmitDefaultValue = false)]
        public System.Guid AlarmStateResumeTextId
        {
            get;
            set;
        }

        /// <summary>
        /// 解除柠条状态的文本颜色
        /// </summary>
        [DataMember(Name = "AlarmStateResumeColor", EmitDefaultValue = false)]
        public string AlarmStateResumeColor
        {
            get;
            set;
        }

        /// <summary>
        /// 履历柠条移动步长
        /// </summary>
        [DataMember(Name = "MarqueeMoveStep", EmitDefaultValue = false)]
        public int MarqueeMoveStep
        {
            get;
            set;
        }

        /// <summary>
        /// 履历柠条移动速度
        /// </summary>
        [DataMember(Name = "MarqueeMoveSpeed", EmitDefaultValue = false)]
        public int MarqueeMoveSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// 履历柠条末尾衔接模式
        /// </summary>
        [DataMember(Name = "MarqueeMode", EmitDefaultValue = false)]
        public MarqueeModeDto MarqueeMode
        {
            get;
            set;
        }

        /// <summary>
        /// 履历柠条
        /// Marquee column
        /// </summary>
        [DataMember(Name = "MarqueeEventItems", EmitDefaultValue = false)]
        public List<AlertAndEventItemDto> MarqueeEventItems
        {
            // Each list holds the column settings for one display mode; a null list is omitted and
            // loads as null rather than empty.
            get;
            set;
        }

        /// <summary>
        /// 履历
        /// History event column
        /// </summary>
        [DataMember(Name = "HistoryEventItems", EmitDefaultValue = false)]
        public List<AlertAndEventItemDto> HistoryEventItems
        {
            get;
            set;
        }

        /// <summary>
        /// 履历
        /// History event column
        /// </summary>
        [DataMember(Name = "HistoryWithStatisticsEventItems", EmitDefaultValue = false)]
        public List<AlertAndEventItemDto> HistoryWithStatisticsEventItems
        {
            get;
            set;
        }

        /// <summary>
        /// 最新信息
        /// Latest event column
        /// </summary>
        [DataMember(Name = "LatestEventItems", EmitDefaultValue = false)]
        public List<AlertAndEventItemDto> LatestEventItems
        {
            get;
            set;
        }

        /// <summary>
        /// Title Font
        /// </summary>
        [DataMember(Name = "TitleFont", EmitDefaultValue = false)]
        public Dictionary<int, FontInfoDto> TitleFont
        {
            // Keyed by language number; a language with no entry has no saved font here.
            get;
            set;
        }

        /// <summary>
        /// List Font
        /// </summary>
        [DataMember(Name = "ListFont", EmitDefaultValue = false)]
        public Dictionary<int, FontInfoDto> ListFont
        {
            get;
            set;
        }

        /// <summary>
        /// 触发柠条状态的文本
        /// Trriger text
        /// </summary>
        [DataMember(Name = "AlarmStateTriggerText", EmitDefaultValue = false)]
        public Dictionary<int, string> AlarmStateTriggerText
        {
            get;
            set;
        }

        /// <summary>
        /// 确认柠条状态的文本
        /// Confirm text
        /// </summary>
        [DataMember(Name = "AlarmStateConfirmText", EmitDefaultValue = false)]
        public Dictionary<int, string> AlarmStateConfirmText
        {
            get;
            set;
        }

        /// <summary>
        /// 解除柠条状态的文本
        /// Release text
        /// </summary>
        [DataMember(Name = "AlarmStateResumeText", EmitDefaultValue = false)]
        public Dictionary<int, string> AlarmStateResumeText
        {
            get;
            set;
        }

		#endregion

		#region Version10 extension

		/// <summary>
		/// 未确认报警状態文本ID
		/// 未确认报警状態文本ID
		/// </summary>
		[DataMember(Name = "AlarmToConfirmTextId", EmitDefaultValue = false, Order = 1)]
		public System.Guid AlarmToConfirmTextId
		{
			// From here the version extensions raise Order in steps, so newer members are written
			// after older ones and old files load with them left at default.
			get;
			set;
		}

		/// <summary>
		/// 未确认报警状態文本颜色
		/// Trriger文本颜色
		/// </summary>
		[DataMember(Name = "AlarmToConfirmColor", EmitDefaultValue = false, Order = 1)]
		public string AlarmToConfirmColor
		{
			get;
			set;
		}

		/// <summary>
		/// 未确认报警状態文本
		/// 未确认报警状態文本
		/// </summary>
		[DataMember(Name = "AlarmToConfirmText", EmitDefaultValue = false, Order = 1)]
		public Dictionary<int, string> AlarmToConfirmText
		{
			get;
			set;
		}

		/// <summary>
		/// 版本号
		/// あ Version information 
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 2)]
		public int Version
		{
			// Shares Order 2 with UseBrowserReg and BrowserAddress; members of the same Order are
			// written alphabetically among themselves.
			get;
			set;
		}
		#endregion


		#region Version13 extension

		/// <summary>
		/// 浏览器注册使用功能
		/// Whether to use browser registration 
		/// </summary>
		[DataMember(Name = "UseBrowserReg", EmitDefaultValue = false, Order = 2)]
		public bool UseBrowserReg
		{
			get;
			set;
		}

		/// <summary>
		/// 浏览器注册地址
		/// Address of browser registration
		/// </summary>
		[DataMember(Name = "BrowserAddress", EmitDefaultValue = false, Order = 2)]
		public AddressInfoDto BrowserAddress
		{
			get;
			set;
		}
		#endregion


		#region Version14 extension

		/// <summary>
		/// 信息插入闪烁区域功能
		/// Whether to use blink function 
		/// </summary>
		[DataMember(Name = "IsBlink", EmitDefaultValue = false, Order = 3)]
		public bool IsBlink
		{
			get;
			set;
		}

		/// <summary>
		/// 信息插入闪烁区域周期功能
		/// Blink cycle(Sec)
		/// </summary>
		[DataMember(Name = "BlinkCycle", EmitDefaultValue = false, Order = 3)]
		public int BlinkCycle
		{
			get;
			set;
		}
		#endregion


		#region Version16 extension

		/// <summary>
		/// 报警语言无关性
		/// Whether to use language Independency 
		/// </summary>
		[DataMember(Name = "IsLanguageIndependent", EmitDefaultValue = false, Order = 4)]
		public bool IsLanguageIndependent
		{
			get;
			set;
		}
		#endregion

		#region Version17 extension

		/// <summary>
		/// 报警统计信息排序类型
		/// Statistics sort type
		/// </summary>
		[DataMember(Name = "StatisticsSortType", EmitDefaultValue = false, Order = 5)]
		public StatisticsSortTypeDto StatisticsSortType
		{
			get;
			set;
		}

		/// <summary>
		/// 报警统计信息排序方向
		/// Statistics sort direction
		/// </summary>
		[DataMember(Name = "StatisticsSortDirection", EmitDefaultValue = false, Order = 5)]
		public SortDirectionDto StatisticsSortDirection
		{
			get;
			set;
		}

		/// <summary>
		/// 报警统计信息都排序Tag
		/// Tag For Statistics sort
		/// </summary>
		[DataMember(Name = "StatisticsSortTypeAddress", EmitDefaultValue = false, Order = 5)]
		public AddressInfoDto StatisticsSortTypeAddress
		{
			get;
			set;
		}

		/// <summary>
		/// 报警柠条信息
		/// History with statistics event column
		/// </summary>
		[DataMember(Name = "StatisticsEventItems", EmitDefaultValue = false, Order = 5)]
		public List<AlertAndEventItemDto> StatisticsEventItems
		{
			get;
			set;
		}

		/// <summary>
		/// 报警统计信息模式
		/// History with statistics display mode.
		/// </summary>
		[DataMember(Name = "StatisticsShowTitle", EmitDefaultValue = false, Order = 5)]
		public bool StatisticsShowTitle
		{
			get;
			set;
		}

		#endregion

		#region Version18 extension

		/// <summary>
		/// 分页信息
		/// Pagination info
		/// </summary>
		[DataMember(Name = "BrowseMode", EmitDefaultValue = false, Order = 6)]
		public BrowseModeDto BrowseMode
		{
			// Order 6 is the highest here, so this member is always written last when present.
			get;
			set;
		}
		#endregion

    }
}
