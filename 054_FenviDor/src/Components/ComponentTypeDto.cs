using System.Runtime.Serialization;

namespace FenviDor.Components
{
    /// <summary>
    /// 图形类型
    /// </summary>
    [DataContract(Name = "ComponentType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ComponentTypeDto
    {
        /// <summary>
        /// 直线
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Line")]
        Line,
        /// <summary>
        /// 折线
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "PolyLine")]
        PolyLine,
        /// <summary>
        /// 矩形
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Rectangle")]
        Rectangle,
        /// <summary>
        /// 多边形
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Polygon")]
        Polygon,
        /// <summary>
        /// 椭圆
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Ellipse")]
        Ellipse,
        /// <summary>
        /// 圆弧
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Arc")]
        Arc,
        /// <summary>
        /// 扇形
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Sector")]
        Sector,
        /// <summary>
        /// 扇环
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SectorRing")]
        SectorRing,
        /// <summary>
        /// 静态图片
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "StaticPicture")]
        StaticPicture,
        /// <summary>
        /// 滑块
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Slider")]
        Slider,
        /// <summary>
        /// 静态文本
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "StaticText")]
        StaticText,
        /// <summary>
        /// 开关
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Switch")]
        Switch,
        /// <summary>
        /// 数值字符
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "NumericChar")]
        NumericChar,
        /// <summary>
        /// 开关切换
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "SwitchChange")]
        SwitchChange,
        /// <summary>
        /// 棒图
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Bar")]
        Bar,
        /// <summary>
        /// 仪表
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Meter")]
        Meter,
        /// <summary>
        /// 滑动
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Sliding")]
        Sliding,
        /// <summary>
        /// 触摸源
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TouchSource")]
        TouchSource,
        /// <summary>
        /// 画布
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Canvas")]
        Canvas,
        /// <summary>
        /// 日历和时间
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "CalendarAndTime")]
        CalendarAndTime,
        /// <summary>
        /// 二维码
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "QRCode")]
        QRCode,
        /// <summary>
        /// 管道
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Pipeline")]
        Pipeline,
        /// <summary>
        /// 弯头
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Elbow")]
        Elbow,
        /// <summary>
        /// PDF
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "PDF")]
        PDF,
        /// <summary>
        /// 饼图
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "PieChart")]
        PieChart,
    }
}
