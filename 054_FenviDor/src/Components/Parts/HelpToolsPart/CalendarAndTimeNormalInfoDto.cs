/*
 * Flat data contract carrying the normal-tab settings of a calendar-and-time component: clock type
 * and mode, date and time format flags, font, center point, the hour, minute and second hands,
 * focus behavior, time zone and time source. It has no logic; values round-trip through the data
 * contract serializer under the element names given in each attribute. Colors are kept as strings,
 * not parsed color values. Every member sets EmitDefaultValue to false, so a false flag, a zero
 * number or a null reference is left out of the written XML and reads back as that same default.
 */
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// Element names match the property names exactly, including MouthDay, IsTweenth and
    /// EffactText, so renaming a property without pinning its Name value changes the element name,
    /// and data using the current name would no longer map to it. No member sets Order, so members
    /// are written alphabetically by element name, not in declaration order. For the numeric
    /// members, zero cannot be told apart from absent: a CenterRadius, hand length or width,
    /// NeedleStyle or FocusOrder of 0 is not written and reads back as 0. An empty TimeZoneId or
    /// color string is still written, because only null is the default for strings.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CalendarAndTimeNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class CalendarAndTimeNormalInfoDto
    {
        /// <summary>
        /// 钟表类型
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CalenderClocksType")]
        public CalenderClocksTypeDto CalenderClocksType { get; set; }

        /// <summary>
        /// 允许设置
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "AllowSet")]
        public bool AllowSet { get; set; }

        /// <summary>
        /// 数据显示
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ShowData")]
        public bool ShowData { get; set; }

        /// <summary>
        /// 日历时间格式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CalenderDataType")]
        public CalenderDataTypeDto CalenderDataType { get; set; }

        /// <summary>
        /// 数据分割符
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "DataSeparator")]
        public DateSeparatorDto DataSeparator { get; set; }

        /// <summary>
        /// 四位年
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ShowFourYear")]
        public bool ShowFourYear { get; set; }

        /// <summary>
        /// 月日
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MouthDay")]
        public bool MouthDay { get; set; }

        /// <summary>
        /// 周数
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ShowWeek")]
        public bool ShowWeek { get; set; }

        /// <summary>
        /// 显示时间
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "ShowTime")]
        public bool ShowTime { get; set; }

        /// <summary>
        /// 十二小时制
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsTweenth")]
        public bool IsTweenth { get; set; }

        /// <summary>
        /// 效果文本
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "EffactText")]
        public string EffactText { get; set; }

        /// <summary>
        /// 字体样式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "NumericCharFont")]
        public FontInfoDto NumericCharFont { get; set; }

        /// <summary>
        /// 中心点颜色
        /// 格式如#ffffff
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CenterColor")]
        public string CenterColor { get; set; }

        /// <summary>
        /// 中心点半径
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CenterRadius")]
        public int CenterRadius { get; set; }

        /// <summary>
        /// 时针颜色
        /// 格式如#ffffff
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HourPinColor")]
        public string HourPinColor { get; set; }

        /// <summary>
        /// 时针长度
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HourPinLength")]
        public int HourPinLength { get; set; }

        /// <summary>
        /// 时针粗细
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "HourPinWidth")]
        public int HourPinWidth { get; set; }

        /// <summary>
        /// 分针颜色
        /// 格式如#ffffff
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MinutePinColor")]
        public string MinutePinColor { get; set; }

        /// <summary>
        /// 分针长度
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MinutePinLength")]
        public int MinutePinLength { get; set; }

        /// <summary>
        /// 分针粗细
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "MinutePinWidth")]
        public int MinutePinWidth { get; set; }

        /// <summary>
        /// 是否使用秒针
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "UseSecondPin")]
        public bool UseSecondPin { get; set; }

        /// <summary>
        /// 秒针颜色
        /// 格式如#ffffff
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "SecondPinColor")]
        public string SecondPinColor { get; set; }

        /// <summary>
        /// 秒针长度
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "SecondPinLength")]
        public int SecondPinLength { get; set; }

        /// <summary>
        /// 秒针粗细
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "SecondPinWidth")]
        public int SecondPinWidth { get; set; }

        /// <summary>
        /// 焦点定义顺序，对于非输入类型组件，焦点定义按顺序取1-n的值,对于输入类型组件，0表示不参与焦点定义,对于输入类型组件，取其为0值，
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "FocusOrder")]
        public int FocusOrder { get; set; }

        /// <summary>
        /// 初始化焦点,"1"初始化焦点,"0"不初始化焦点,默认值为："0",
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsFocus")]
        public bool IsFocus { get; set; }

        /// <summary>
        /// 是否显示焦点框,"1"显示焦点框,"0"不显示焦点框,默认值为："0"
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "IsFocusVisible")]
        public bool IsFocusVisible { get; set; }

        /// <summary>
        /// 时钟模式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CalenderTimeType")]
        public CalenderTimeTypeDto CalenderTimeType { get; set; }


        /// <summary>
        /// 指针位置
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "Position")]
        public GraphicsPositionDto Position { get; set; }

        /// <summary>
        /// 指针样式
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "NeedleStyle")]
        public int NeedleStyle { get; set; }

        /// <summary>
        /// 时区
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "TimeZoneId")]
        public string TimeZoneId { get; set; }


        /// <summary>
        /// 时间源选择
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "CalenderTimeSourceSelect")]
        public CalenderTimeSourceTypeDto CalenderTimeSourceSelect { get; set; }

        /// <summary>
        /// 时间源寄存器地址
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Name = "TimeSourceRegisterAddress")]
        public AddressInfoDto TimeSourceRegisterAddress { get; set; }
    }
}
