/*
 * Holds one chart channel's display settings as dependency properties and packs them into a
 * ChnDspPrm record through GetChnDspPrm. That method is the only logic in the class. It sets the
 * low bits of a flag word from the boolean options, puts the dot shape code in bits 8 to 11 and
 * the dot size in the bits from 16 up. It fills the marker colour and the line pen only when the
 * matching drawing option is on. IsUsed, the bound strings and their number types are not read by
 * GetChnDspPrm; they are only stored.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 代表曲线图形的类
    /// </summary>
    public class Channel : ItemBase
    {
        #region Dependency Properties

        /// <summary>
        /// Not consulted by GetChnDspPrm. A disabled channel still produces a full record if that
        /// method is called.
        /// </summary>
        public static readonly DependencyProperty IsUsedProperty = DependencyProperty.Register(
            "IsUsed", typeof(bool), typeof(Channel), new FrameworkPropertyMetadata(Boxes.True));

        /// <summary>
        /// 是否启用此笔曲线
        /// </summary>
        public bool IsUsed
        {
            get { return (bool)GetValue(IsUsedProperty); }
            set { SetValue(IsUsedProperty, value); }
        }

        public static readonly DependencyProperty IsDrawDotProperty = DependencyProperty.Register(
            "IsDrawDot", typeof(bool), typeof(Channel), new FrameworkPropertyMetadata(Boxes.True));

        /// <summary>
        /// 是否绘制标记点
        /// </summary>
        public bool IsDrawDot
        {
            get { return (bool)GetValue(IsDrawDotProperty); }
            set { SetValue(IsDrawDotProperty, value); }
        }

        public static readonly DependencyProperty IsDrawLineProperty = DependencyProperty.Register(
            "IsDrawLine", typeof(bool), typeof(Channel), new FrameworkPropertyMetadata(Boxes.True));

        /// <summary>
        /// 是否绘制连接线
        /// </summary>
        public bool IsDrawLine
        {
            get { return (bool)GetValue(IsDrawLineProperty); }
            set { SetValue(IsDrawLineProperty, value); }
        }

        /// <summary>
        /// Becomes bit 2 of the flag word, or bit 4 when GetChnDspPrm is told the curve is a disk
        /// curve.
        /// </summary>
        public static readonly DependencyProperty IsXAxisProjectionProperty = DependencyProperty.Register(
            "IsXAxisProjection", typeof(bool), typeof(Channel), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 是否在横坐标上投影标记点
        /// </summary>
        public bool IsXAxisProjection
        {
            get { return (bool)GetValue(IsXAxisProjectionProperty); }
            set { SetValue(IsXAxisProjectionProperty, value); }
        }

        /// <summary>
        /// Becomes bit 3 of the flag word, whatever the curve kind.
        /// </summary>
        public static readonly DependencyProperty IsYAxisProjectionProperty = DependencyProperty.Register(
            "IsYAxisProjection", typeof(bool), typeof(Channel), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 是否在竖坐标上投影标记点
        /// </summary>
        public bool IsYAxisProjection
        {
            get { return (bool)GetValue(IsYAxisProjectionProperty); }
            set { SetValue(IsYAxisProjectionProperty, value); }
        }

        /// <summary>
        /// Defaults to Round, which is the zero code in the flag word.
        /// </summary>
        public static readonly DependencyProperty DotTypeProperty = DependencyProperty.Register(
            "DotType", typeof(PointType), typeof(Channel), new FrameworkPropertyMetadata(PointType.Round));

        /// <summary>
        /// 标记点的类型
        /// </summary>
        public PointType DotType
        {
            get { return (PointType)GetValue(DotTypeProperty); }
            set { SetValue(DotTypeProperty, value); }
        }

        /// <summary>
        /// Stored as a double, but GetChnDspPrm converts it with Convert.ToUInt32. That call rounds
        /// to the nearest whole number, with ties going to the even value, so 10.5 becomes 10. It
        /// throws OverflowException for negative values or values too large for uint.
        /// </summary>
        public static readonly DependencyProperty DotSizeProperty = DependencyProperty.Register(
            "DotSize", typeof(double), typeof(Channel), new FrameworkPropertyMetadata(10.0));

        /// <summary>
        /// 标记点的大小
        /// </summary>
        public double DotSize
        {
            get { return (double)GetValue(DotSizeProperty); }
            set { SetValue(DotSizeProperty, value); }
        }

        /// <summary>
        /// Copied into ChnDspPrm._iCh through Convert.ToUInt32, so a negative Id makes GetChnDspPrm
        /// throw OverflowException. Defaults to 0.
        /// </summary>
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register(
            "Id", typeof(int), typeof(Channel), new FrameworkPropertyMetadata(0));

        public int Id
        {
            get { return (int)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public static readonly DependencyProperty DotColorProperty = DependencyProperty.Register(
            "DotColor", typeof(Color), typeof(Channel), new FrameworkPropertyMetadata(Colors.Blue));

        /// <summary>
        /// 标记点的颜色
        /// </summary>
        public Color DotColor
        {
            get { return (Color)GetValue(DotColorProperty); }
            set { SetValue(DotColorProperty, value); }
        }

        /// <summary>
        /// Turned into a pen flag through ToFlag only when IsDrawLine is true.
        /// </summary>
        public static readonly DependencyProperty LineTypeProperty = DependencyProperty.Register(
            "LineType", typeof(DashStyleType), typeof(Channel), new FrameworkPropertyMetadata(DashStyleType.Solid));

        /// <summary>
        /// 连接线样式
        /// </summary>
        public DashStyleType LineType
        {
            get { return (DashStyleType)GetValue(LineTypeProperty); }
            set { SetValue(LineTypeProperty, value); }
        }

        /// <summary>
        /// Passed unchanged as the pen width when the line is drawn. Defaults to 1.
        /// </summary>
        public static readonly DependencyProperty LineWidthProperty = DependencyProperty.Register(
            "LineWidth", typeof(int), typeof(Channel), new FrameworkPropertyMetadata(1));

        /// <summary>
        /// 连接线宽度
        /// </summary>
        public int LineWidth
        {
            get { return (int)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        public static readonly DependencyProperty LineColorProperty = DependencyProperty.Register(
            "LineColor", typeof(Color), typeof(Channel), new FrameworkPropertyMetadata(Colors.Blue));

        /// <summary>
        /// 连接线的颜色
        /// </summary>
        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        /// <summary>
        /// 对象的最小值
        /// </summary>
        public string Minimun
        {
            get { return (string)GetValue(MinimunProperty); }
            set { SetValue(MinimunProperty, value); }
        }

        /// <summary>
        /// Kept as a string rather than a number, with "0" as the default. AffectsRender makes a
        /// change invalidate rendering.
        /// </summary>
        public static readonly DependencyProperty MinimunProperty
            = DependencyProperty.Register("Minimun", typeof(string), typeof(Channel),
                                      new FrameworkPropertyMetadata("0", FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 数据类型
        /// </summary>
        public NumberType MinimunType
        {
            get { return (NumberType)GetValue(MinimunTypeProperty); }
            set { SetValue(MinimunTypeProperty, value); }
        }

        /// <summary>
        /// Both bounds default to NumberType.Variable. Neither the bound strings nor these types
        /// are read by GetChnDspPrm.
        /// </summary>
        public static readonly DependencyProperty MinimunTypeProperty =
            DependencyProperty.Register("MinimunType", typeof(NumberType), typeof(Channel),
                                            new FrameworkPropertyMetadata(NumberType.Variable,
                                                                          FrameworkPropertyMetadataOptions.
                                                                              AffectsRender));

        /// <summary>
        /// 对象的最大值
        /// </summary>
        public string Maximun
        {
            get { return (string)GetValue(MaximunProperty); }
            set { SetValue(MaximunProperty, value); }
        }

        /// <summary>
        /// Kept as a string like the minimum, with "100" as the default.
        /// </summary>
        public static readonly DependencyProperty MaximunProperty
            = DependencyProperty.Register("Maximun", typeof(string), typeof(Channel),
                                      new FrameworkPropertyMetadata("100", FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 数据类型
        /// </summary>
        public NumberType MaximunType
        {
            get { return (NumberType)GetValue(MaximunTypeProperty); }
            set { SetValue(MaximunTypeProperty, value); }
        }

        public static readonly DependencyProperty MaximunTypeProperty =
            DependencyProperty.Register("MaximunType", typeof(NumberType), typeof(Channel),
                                            new FrameworkPropertyMetadata(NumberType.Variable,
                                                                          FrameworkPropertyMetadataOptions.
                                                                              AffectsRender));

        #endregion

        #region Methods
        /// <summary>
        /// 获取曲线参数信息
        /// </summary>
        public ChnDspPrm GetChnDspPrm(int colorBits, bool isDiskCurve = false)
        {
            // The record starts with only the channel index set. Each other field is written below
            // only when an option calls for it; otherwise it keeps whatever the ChnDspPrm
            // initializer left.
            ChnDspPrm refChnDspPrm = new ChnDspPrm()
                                         {
                                             _iCh = Convert.ToUInt32(Id)
                                         };

            // Bits 0, 1 and 3 come straight from the dot, line and Y projection options. Each one
            // is OR-ed in, so bits already set are kept.
            refChnDspPrm._flag |= (uint)(IsDrawDot ? 0x1 : 0); //标记点
            refChnDspPrm._flag |= (uint)((IsDrawLine ? 0x1 : 0) << 1); //绘制连接线
            refChnDspPrm._flag |= (uint)((IsYAxisProjection ? 0x1 : 0) << 3); //在竖上投影
            // X projection sets bit 2 for an ordinary curve but bit 4 when isDiskCurve is true, so
            // this method never sets both bits together.
            if (IsXAxisProjection)
            {
                if (!isDiskCurve)
                {
                    refChnDspPrm._flag |= 0x1 << 2; //在横上投影
                }
                else
                {
                    refChnDspPrm._flag |= 0x1 << 4; //在横上投影[圆盘]
                }
            }
            //设置标记点类型
            if (IsDrawDot)
            {
                // Each shape maps to one code in the second byte of the flag word, from 0x0000 to
                // 0x0C00. Round is code zero, so a round dot leaves those bits clear.
                switch (this.DotType)
                {
                    case PointType.Triangle:
                        refChnDspPrm._flag |= 0x0100;
                        break;
                    case PointType.空心五边形:
                        refChnDspPrm._flag |= 0x0500;
                        break;
                    case PointType.Rectangle:
                        refChnDspPrm._flag |= 0x0200;
                        break;
                    case PointType.Round:
                        refChnDspPrm._flag |= 0x0000;
                        break;
                    case PointType.空心星形:
                        refChnDspPrm._flag |= 0x0600;
                        break;
                    case PointType.空心六边形:
                        refChnDspPrm._flag |= 0x0400;
                        break;
                    case PointType.SolidTriangle:
                        refChnDspPrm._flag |= 0x0300;
                        break;
                    case PointType.实心醒目三角形:
                        refChnDspPrm._flag |= 0x0900;
                        break;
                    case PointType.实心醒目圆形:
                        refChnDspPrm._flag |= 0x0A00;
                        break;
                    case PointType.实心醒目星形:
                        refChnDspPrm._flag |= 0x0B00;
                        break;
                    case PointType.实心醒目五边:
                        refChnDspPrm._flag |= 0x0C00;
                        break;
                    case PointType.实心时钟指针:
                        refChnDspPrm._flag |= 0x0700;
                        break;
                    case PointType.实心醒目六边:
                        refChnDspPrm._flag |= 0x0800;
                        break;
                    // Any PointType value not listed above throws, including an integer cast to
                    // PointType that has no named member. This can only happen when IsDrawDot is
                    // true, because the switch is skipped otherwise.
                    default:
                        throw new InvalidOperationException("未知的标记点类型" + DotType);
                }
                // The dot size goes into the bits from 16 up. Example: with dot and line on,
                // Triangle and DotSize 10, the flag is 0x1 | 0x2 | 0x0100 | (10 << 16) =
                // 0x000A0103. Size bits above the 16th are shifted out of the 32-bit word.
                refChnDspPrm._flag |= Convert.ToUInt32(DotSize) << 16;
                // The marker colour is converted using the caller's colorBits and is written only
                // when dots are drawn.
                refChnDspPrm._pat = DotColor.ToColor(colorBits, false); //标记笔
            }

            //连接线笔
            if (IsDrawLine)
            {
                // The pen is built from the dash style flag, the width, the colour and colorBits.
                // When IsDrawLine is false, _pen keeps the value the initializer gave it.
                refChnDspPrm._pen = new TPen(LineType.ToFlag(), LineWidth, LineColor, colorBits);
            }
            return refChnDspPrm;
        }
        #endregion
    }
}
