/*
 * Gives each graphics item kind a fixed numeric code. The codes mostly cluster by high byte: 0x1xx
 * holds shapes, pictures and similar items, 0x2xx switches and movement, 0x4xx bars, meters and
 * tables, and 0x7xx trends and charts. The members are not declared in numeric order, so any
 * ordering must use their values. Casting an unlisted number yields an unnamed enum value, not an
 * error.
 */
using System;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    public enum GraphicsType
    {
        PolyLineOrLine = 0x101,
        Rectangle = 0x102,
        Polygon = 0x103,
        Ellipse = 0x104,
        Arc = 0x105,
        SectorOrSectorRing = 0x106,
        Scale = 0x10A,
        StaticText = 0x10d,
        StaticPicture = 0x10E,
        DynamicPicture = 0x010F,
        Switch = 0x201,
        SwitchChangeWord = 0x202,
        Move = 0x203,
        Locus = 0x204,
        SwitchChangeBit = 0x205,
        Menu = 0x206,     // 多行文本状态自动切换
        Char = 0x301,
        Numeric = 0x302,
        Bar = 0x401,
        Meter = 0x402,
        Table = 0x403,
        Slide = 0x404,
        PieChartNormal = 0x405,
        PopupWindow = 0x501,
        AlertAndEvent = 0x601,
        HistoryData = 0x602,
        OperateLog = 0x603,
        UserPermision = 0x604,
        Trend = 0x701,
        XYChart = 0x702,
        DataBlock = 0x703,
        Timer = 0x801,

        FileBrowser = 0x605,

        CanvasComponent = 0x110,

        TouchSource = 0x901,

        Pipeline = 0x111,

        CalendarAndTime = 0x303,

        Disc = 0x704,

        QRCode = 0x112,   //二维码

        PDF = 0xA01,

        RecipeDisplay = 0x606,

        MediaPlayer = 0xA02,
        VNCClient = 0xA03,

        /// <summary>
        /// PieChart uses 0xF02, outside the 0x4xx group where PieChartNormal sits.
        /// </summary>
        PieChart = 0xf02,

        Rcp = 0xf03,  //插入图行为（Recipe config）

        GCodeEditor = 0xa04,   //数控程序编辑器

        WebCamera = 0xa05, //网络摄像头
    }
}
