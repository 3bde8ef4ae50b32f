using System;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.HMI;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    /// <summary>
    ///  磁盘走纸曲线刻度信息
    /// </summary>
    [DataContract(Name = "DiskCurveScaleInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class DiskCurveScaleInfoDto
    {
        /// <summary>
        /// 是否使用背景颜色
        /// </summary>
        [DataMember(Name = "IsBackgroundColor", EmitDefaultValue = false)]
        public bool IsBackgroundColor { get; set; }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [DataMember(Name = "BackgroundColor", EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// 开启刻度区域背景色
        /// </summary>
        [DataMember(Name = "IsScaleAeraColor", EmitDefaultValue = false)]
        public bool IsScaleAeraColor { get; set; }

        /// <summary>
        /// 刻度区域颜色
        /// </summary>
        [DataMember(Name = "ScaleAeraColor", EmitDefaultValue = false)]
        public string ScaleAeraColor { get; set; }

        /// <summary>
        /// 开启Y轴刻度显示
        /// </summary>
        [DataMember(Name = "IsScaleY", EmitDefaultValue = false)]
        public bool IsScaleY { get; set; }

        /// <summary>
        /// Y轴主刻度等分
        /// </summary>
        [DataMember(Name = "MainScaleBisectionY", EmitDefaultValue = false)]
        public int MainScaleBisectionY { get; set; }

        /// <summary>
        /// Y轴主刻度长度
        /// </summary>
        [DataMember(Name = "MainScaleLengthY", EmitDefaultValue = false)]
        public int MainScaleLengthY { get; set; }
        
        /// <summary>
        /// Y轴刻度颜色
        /// </summary>
        [DataMember(Name = "ScaleYColor", EmitDefaultValue = false)]
        public string ScaleYColor { get; set; }

        /// <summary>
        /// 时间刻度值颜色
        /// </summary>
        [DataMember(Name = "ScaleTimeColor", EmitDefaultValue = false)]
        public string ScaleTimeColor { get; set; }

        /// <summary>
        /// Y轴子刻度启用
        /// </summary>
        [DataMember(Name = "IsUseSubScaleY", EmitDefaultValue = false)]
        public bool IsUseSubScaleY { get; set; }

        /// <summary>
        /// Y轴子刻度等分
        /// </summary>
        [DataMember(Name = "SubScaleBitsectionY", EmitDefaultValue = false)]
        public int SubScaleBitsectionY { get; set; }

        /// <summary>
        /// Y轴子刻度长度
        /// </summary>
        [DataMember(Name = "SubScaleLengthY", EmitDefaultValue = false)]
        public int SubScaleLengthY { get; set; }

        /// <summary>
        /// Y轴显示网格线
        /// </summary>
        [DataMember(Name = "IsYShowGrid", EmitDefaultValue = false)]
        public bool IsYShowGrid { get; set; }

        /// <summary>
        /// Y轴网格线颜色
        /// </summary>
        [DataMember(Name = "YGridColor", EmitDefaultValue = false)]
        public string YGridColor { get; set; }

        /// <summary>
        /// Y轴网格线宽度
        /// </summary>
        [DataMember(Name = "YGridWidth", EmitDefaultValue = false)]
        public double YGridWidth { get; set; }

        /// <summary>
        /// Y轴网格线类型
        /// </summary>
        [DataMember(Name = "YGridType", EmitDefaultValue = false)]
        public DashStyleTypeDto YGridType { get; set; }

        /// <summary>
        /// Y轴显示小数点后的位数
        /// </summary>
        [DataMember(Name = "IsUseFlagY", EmitDefaultValue = false)]
        public bool IsUseFlagY { get; set; }

        /// <summary>
        /// 整数
        /// </summary>
        [DataMember(Name = "Interge", EmitDefaultValue = false)]
        public int Interge { get; set; }

        /// <summary>
        /// 小数
        /// </summary>
        [DataMember(Name = "Decimal", EmitDefaultValue = false)]
        public int Decimal { get; set; }

        /// <summary>
        /// Y轴刻度字体
        /// </summary>
        [DataMember(Name = "FontInfoY", EmitDefaultValue = false)]
        public FontInfoDto FontInfoY { get; set; }

        /// <summary>
        /// Y轴刻度显示
        /// </summary>
        [DataMember(Name = "YScaleValueType", EmitDefaultValue = false)]
        public TrendChartYScaleValueTypeDto YScaleValueType { get; set; }

        /// <summary>
        /// 开启时间刻度
        /// </summary>
        [DataMember(Name = "UseTimeScale", EmitDefaultValue = false)]
        public bool UseTimeScale { get; set; }

        /// <summary>
        /// 时间刻度字体
        /// </summary>
        [DataMember(Name = "FontInfoTime", EmitDefaultValue = false)]
        public FontInfoDto FontInfoTime { get; set; }

        /// <summary>
        /// 时间刻度显示颜色
        /// </summary>
        [DataMember(Name = "TimeScaleColor", EmitDefaultValue = false)]
        public string TimeScaleColor { get; set; }

        /// <summary>
        /// 开启时间日期格式
        /// </summary>
        [DataMember(Name = "UseFormats", EmitDefaultValue = false)]
        public bool UseFormats { get; set; }

        /// <summary>
        /// 启用时间格式
        /// </summary>
        [DataMember(Name = "UseTimeFormat", EmitDefaultValue = false)]
        public bool UseTimeFormat { get; set; }

        /// <summary>
        /// 时间格式
        /// </summary>
        [DataMember(Name = "TimeFormat", EmitDefaultValue = false)]
        public TimeFormatDto TimeFormat { get; set; }

        /// <summary>
        /// 时间显示颜色
        /// </summary>
        [DataMember(Name = "TimeFormatColor", EmitDefaultValue = false)]
        public string TimeFormatColor { get; set; }

        /// <summary>
        /// 启用日期格式
        /// </summary>
        [DataMember(Name = "UseDateFormat", EmitDefaultValue = false)]
        public bool UseDateFormat { get; set; }

        /// <summary>
        /// 日期格式
        /// </summary>
        [DataMember(Name = "DateFormat", EmitDefaultValue = false)]
        public DateFormatDto DateFormat { get; set; }
        
        /// <summary>
        /// 日期显示颜色
        /// </summary>
        [DataMember(Name = "DateFormatColor", EmitDefaultValue = false)]
        public string DateFormatColor { get; set; }

        /// <summary>
        /// X轴显示小数点后的位数
        /// </summary>
        [DataMember(Name = "IsUseFlagX", EmitDefaultValue = false)]
        public bool IsUseFlagX { get; set; }

        #region Extended

        /// <summary>
        /// X轴主刻度
        /// </summary>
        [DataMember(Name = "TimeMainScale", Order = 1, EmitDefaultValue = false)]
        public int TimeMainScale { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// 是否显示实时状态
        /// </summary>
        [DataMember(Name = "IsLive", Order = 2, EmitDefaultValue = false)]
        public bool IsLive { get; set; }

        /// <summary>
        /// 实时状态字体
        /// </summary>
        [DataMember(Name = "LiveFontInfo", Order = 2, EmitDefaultValue = false)]
        public FontInfoDto LiveFontInfo { get; set; }

        /// <summary>
        /// 实时状态显示日期
        /// </summary>
        [DataMember(Name = "LiveShowDate", Order = 2, EmitDefaultValue = false)]
        public bool LiveShowDate { get; set; }

        /// <summary>
        /// 实时状态日期格式
        /// </summary>
        [DataMember(Name = "LiveDateFormat", Order = 2, EmitDefaultValue = false)]
        public DateFormatTypeDto LiveDateFormat { get; set; }

        /// <summary>
        /// 实时状态日期格式分隔符
        /// </summary>
        [DataMember(Name = "LiveDateSeparator", Order = 2, EmitDefaultValue = false)]
        public DateSeparatorDto LiveDateSeparator { get; set; }

        /// <summary>
        /// 实时状态显示时间
        /// </summary>
        [DataMember(Name = "LiveShowTime", Order = 2, EmitDefaultValue = false)]
        public bool LiveShowTime { get; set; }

        /// <summary>
        /// 实时状态时间格式
        /// </summary>
        [DataMember(Name = "LiveTimeFormat", Order = 2, EmitDefaultValue = false)]
        public TrendChartTimeFormatDto LiveTimeFormat { get; set; }

        /// <summary>
        /// X轴子刻度启用
        /// </summary>
        [DataMember(Name = "IsUseSubScaleX", Order = 3, EmitDefaultValue = false)]
        public bool IsUseSubScaleX { get; set; }

        /// <summary>
        /// X轴子刻度等分
        /// </summary>
        [DataMember(Name = "SubScaleBitsectionX", Order = 3, EmitDefaultValue = false)]
        public int SubScaleBitsectionX { get; set; }

        /// <summary>
        /// X轴子刻度长度
        /// </summary>
        [DataMember(Name = "SubScaleLengthX", Order = 3, EmitDefaultValue = false)]
        public int SubScaleLengthX { get; set; }

        /// <summary>
        /// 启用时间日期格式
        /// </summary>
        [DataMember(Name = "DateFormatType", Order = 3, EmitDefaultValue = false)]
        public DateFormatTypeDto DateFormatType { get; set; }

        /// <summary>
        /// 日期分隔符
        /// </summary>
        [DataMember(Name = "DateSeparator", Order = 3, EmitDefaultValue = false)]
        public DateSeparatorDto DateSeparator { get; set; }

        #endregion Extended
    }
}
