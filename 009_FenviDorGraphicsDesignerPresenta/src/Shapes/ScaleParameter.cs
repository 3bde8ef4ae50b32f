/*
 * Holds the settings of a ruler-like scale as dependency properties, reports their changes and
 * packs them into the structures the native drawing functions take. When a property owned by this
 * class or by EllipseGraphicsBase changes, OnPropertyChanged first raises PropertyChanged with the
 * property's name. It then raises RequestInvalidateVisual only if the change can alter the drawing
 * under the current switches (DisplayMark, DisplaySlaveScale, ShowGrid, ScaleType, LabelType and
 * the value types). GetScalePrm, GetArc and GetLmt read the current values on each call and build
 * a ScalePrm, a TArc and a two-element limit array. The private Get* helpers turn enum values into
 * small codes that GetScalePrm shifts into its flag word.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi.Configurations;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Derives from DependencyObject so its values live in the WPF property system, and also
    /// implements INotifyPropertyChanged so listeners that only subscribe to PropertyChanged still
    /// see every change.
    /// </summary>
    public class ScaleParameter : DependencyObject, System.ComponentModel.INotifyPropertyChanged
    {
        #region Dependency Properties

        /// <summary>
        /// 整数型还是浮点型
        /// </summary>
        public bool IsFloat
        {
            get { return (bool)GetValue(IsFloatProperty); }
            set { SetValue(IsFloatProperty, value); }
        }
        /// <summary>
        /// IsFloat is in none of the special cases in OnPropertyChanged, so changing it always
        /// requests a redraw. GetLmt reads it: when false, a constant limit is divided by
        /// 10^MarkDecimalLength.
        /// </summary>
        public static readonly DependencyProperty IsFloatProperty = DependencyProperty.Register
            (nameof(IsFloat), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 直尺类型
        /// </summary>
        public ScaleType ScaleType
        {
            get { return (ScaleType)GetValue(ScaleTypeProperty); }
            set { SetValue(ScaleTypeProperty, value); }
        }
        public static readonly DependencyProperty ScaleTypeProperty = DependencyProperty.Register
            (nameof(ScaleType), typeof(ScaleType), typeof(ScaleParameter), new FrameworkPropertyMetadata(ScaleType.LeftUp));

        /// <summary>
        /// 刻度位置类型
        /// </summary>
        public ScalePositionType ScalePositionType
        {
            get { return (ScalePositionType)GetValue(ScalePositionTypeProperty); }
            set { SetValue(ScalePositionTypeProperty, value); }
        }
        public static readonly DependencyProperty ScalePositionTypeProperty = DependencyProperty.Register
            (nameof(ScalePositionType), typeof(ScalePositionType), typeof(ScaleParameter), new FrameworkPropertyMetadata(ScalePositionType.Inside));

        /// <summary>
        /// 刻度颜色
        /// </summary>
        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }
        public static readonly DependencyProperty LineColorProperty = DependencyProperty.Register
            (nameof(LineColor), typeof(Color), typeof(ScaleParameter), new FrameworkPropertyMetadata(Colors.Black));

        /// <summary>
        /// 刻度线粗细
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }
        public static readonly DependencyProperty LineThicknessProperty = DependencyProperty.Register
            (nameof(LineThickness), typeof(double), typeof(ScaleParameter), new FrameworkPropertyMetadata(1.0));

        /// <summary>
        /// 刻度线线型
        /// </summary>
        public DashStyleType DashStyle
        {
            get { return (DashStyleType)GetValue(DashStyleProperty); }
            set { SetValue(DashStyleProperty, value); }
        }
        public static readonly DependencyProperty DashStyleProperty = DependencyProperty.Register
            (nameof(DashStyle), typeof(DashStyleType), typeof(ScaleParameter), new FrameworkPropertyMetadata(DashStyleType.Solid));

        /// <summary>
        /// 弧线的起始角度
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }
        /// <summary>
        /// AddOwner reuses EllipseGraphicsBase's property instance, so its OwnerType stays
        /// EllipseGraphicsBase; that is why OnPropertyChanged admits that owner type as well as
        /// this one.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = EllipseGraphicsBase.StartAngleProperty.AddOwner(typeof(ScaleParameter));

        /// <summary>
        /// 弧线的结束角度
        /// </summary>
        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }
        public static readonly DependencyProperty EndAngleProperty = EllipseGraphicsBase.EndAngleProperty.AddOwner(typeof(ScaleParameter));

        /// <summary>
        /// 主刻度线总份数-1
        /// </summary>
        public int MasterScaleScores
        {
            get { return (int)GetValue(MasterScaleScoresProperty); }
            set { SetValue(MasterScaleScoresProperty, value); }
        }
        /// <summary>
        /// Copied into ScalePrm._nDivs1 as a uint; the default of 10 is the main tick count minus
        /// one.
        /// </summary>
        public static readonly DependencyProperty MasterScaleScoresProperty = DependencyProperty.Register
            (nameof(MasterScaleScores), typeof(int), typeof(ScaleParameter), new FrameworkPropertyMetadata(10));

        /// <summary>
        /// 主刻度线长度百分比
        /// </summary>
        public double MasterScaleLength
        {
            get { return (double)GetValue(MasterScaleLengthProperty); }
            set { SetValue(MasterScaleLengthProperty, value); }
        }
        /// <summary>
        /// Cast to uint in GetScalePrm, which truncates toward zero, so 10.7 reaches native code as
        /// 10.
        /// </summary>
        public static readonly DependencyProperty MasterScaleLengthProperty = DependencyProperty.Register
            (nameof(MasterScaleLength), typeof(double), typeof(ScaleParameter), new FrameworkPropertyMetadata(10.0));

        /// <summary>
        /// 显示从刻度线
        /// </summary>
        public bool DisplaySlaveScale
        {
            get { return (bool)GetValue(DisplaySlaveScaleProperty); }
            set { SetValue(DisplaySlaveScaleProperty, value); }
        }
        public static readonly DependencyProperty DisplaySlaveScaleProperty = DependencyProperty.Register
            (nameof(DisplaySlaveScale), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.True));

        /// <summary>
        /// 从刻度线总份数-1
        /// </summary>
        public int SlaveScaleScores
        {
            get { return (int)GetValue(SlaveScaleScoresProperty); }
            set { SetValue(SlaveScaleScoresProperty, value); }
        }
        /// <summary>
        /// Default 3, copied into _nDivs2. A change only triggers a redraw while DisplaySlaveScale
        /// is true.
        /// </summary>
        public static readonly DependencyProperty SlaveScaleScoresProperty = DependencyProperty.Register
            (nameof(SlaveScaleScores), typeof(int), typeof(ScaleParameter), new FrameworkPropertyMetadata(3));

        /// <summary>
        /// 从刻度线长度百分比
        /// </summary>
        public double SlaveScaleLength
        {
            get { return (double)GetValue(SlaveScaleLengthProperty); }
            set { SetValue(SlaveScaleLengthProperty, value); }
        }
        public static readonly DependencyProperty SlaveScaleLengthProperty = DependencyProperty.Register
            (nameof(SlaveScaleLength), typeof(double), typeof(ScaleParameter), new FrameworkPropertyMetadata(5.0));

        /// <summary>
        /// 直尺零位线，是否显示
        /// </summary>
        public bool DisplayAxis
        {
            get { return (bool)GetValue(DisplayAxisProperty); }
            set { SetValue(DisplayAxisProperty, value); }
        }
        public static readonly DependencyProperty DisplayAxisProperty = DependencyProperty.Register
            (nameof(DisplayAxis), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.True));

        /// <summary>
        /// 数字：
        /// 显示刻度标记
        /// </summary>
        public bool DisplayMark
        {
            get { return (bool)GetValue(DisplayMarkProperty); }
            set { SetValue(DisplayMarkProperty, value); }
        }
        /// <summary>
        /// Defaults to false. While false, changes to the label, font and limit properties raise
        /// PropertyChanged but no redraw request.
        /// </summary>
        public static readonly DependencyProperty DisplayMarkProperty = DependencyProperty.Register
            (nameof(DisplayMark), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 刻度值显示长度，该属性仅 标尺控件 和 矩形控件 有效
        /// 而且该属性 仅在 直尺为 左上型(水平)/右下型(水平)/上左型(垂直)/下右型(垂直)的情况下有意义
        /// </summary>
        public int MarkIntegerLength
        {
            get { return (int)GetValue(MarkIntegerLengthProperty); }
            set { SetValue(MarkIntegerLengthProperty, value); }
        }
        /// <summary>
        /// Copied into _nInts. With IsFloat false, MarkDecimalLength also sets the divisor GetLmt
        /// applies to constant limits.
        /// </summary>
        public static readonly DependencyProperty MarkIntegerLengthProperty = DependencyProperty.Register
            (nameof(MarkIntegerLength), typeof(int), typeof(ScaleParameter), new FrameworkPropertyMetadata(2));

        /// <summary>
        /// 刻度值显示小数位数，该属性仅 标尺控件 和 矩形控件 有效
        /// </summary>
        public int MarkDecimalLength
        {
            get { return (int)GetValue(MarkDecimalLengthProperty); }
            set { SetValue(MarkDecimalLengthProperty, value); }
        }
        public static readonly DependencyProperty MarkDecimalLengthProperty = DependencyProperty.Register
            (nameof(MarkDecimalLength), typeof(int), typeof(ScaleParameter), new FrameworkPropertyMetadata(0));

        /// <summary>
        /// 刻度值字体大小
        /// </summary>
        public double MarkFontSize
        {
            get { return (double)GetValue(MarkFontSizeProperty); }
            set { SetValue(MarkFontSizeProperty, value); }
        }
        public static readonly DependencyProperty MarkFontSizeProperty = DependencyProperty.Register
            (nameof(MarkFontSize), typeof(double), typeof(ScaleParameter), new FrameworkPropertyMetadata(8.0));

        /// <summary>
        /// 刻度值字体，仅刻度线控件有效
        /// </summary>
        public FontFamily MarkFontFamily
        {
            get { return (FontFamily)GetValue(MarkFontFamilyProperty); }
            set { SetValue(MarkFontFamilyProperty, value); }
        }
        /// <summary>
        /// GetScalePrm reads MarkFontFamily.Source, so this value must not be null by the time a
        /// ScalePrm is built.
        /// </summary>
        public static readonly DependencyProperty MarkFontFamilyProperty = DependencyProperty.Register
            (nameof(MarkFontFamily), typeof(FontFamily), typeof(ScaleParameter), new FrameworkPropertyMetadata(TextBlock.FontFamilyProperty.DefaultMetadata.DefaultValue));

        /// <summary>
        /// 刻度值字体颜色
        /// </summary>
        public Color MarkFontColor
        {
            get { return (Color)GetValue(MarkFontColorProperty); }
            set { SetValue(MarkFontColorProperty, value); }
        }
        public static readonly DependencyProperty MarkFontColorProperty = DependencyProperty.Register
            (nameof(MarkFontColor), typeof(Color), typeof(ScaleParameter), new FrameworkPropertyMetadata(Colors.Transparent));

        /// <summary>
        /// 刻度值最大值
        /// </summary>
        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        /// <summary>
        /// Takes effect only while MaxValueType is Constant. Otherwise GetLmt returns 0 for the
        /// upper limit, and a change to MaxValue does not request a redraw.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register
            (nameof(MaxValue), typeof(double), typeof(ScaleParameter), new FrameworkPropertyMetadata(10.0));

        /// <summary>
        /// 刻度值最大值类型
        /// </summary>
        public ScaleValueType MaxValueType
        {
            get { return (ScaleValueType)GetValue(MaxValueTypeProperty); }
            set { SetValue(MaxValueTypeProperty, value); }
        }
        public static readonly DependencyProperty MaxValueTypeProperty = DependencyProperty.Register
            (nameof(MaxValueType), typeof(ScaleValueType), typeof(ScaleParameter), new FrameworkPropertyMetadata(ScaleValueType.Constant));

        /// <summary>
        /// 刻度值最小值
        /// </summary>
        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register
            (nameof(MinValue), typeof(double), typeof(ScaleParameter), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// 刻度值最小值类型
        /// </summary>
        public ScaleValueType MinValueType
        {
            get { return (ScaleValueType)GetValue(MinValueTypeProperty); }
            set { SetValue(MinValueTypeProperty, value); }
        }
        public static readonly DependencyProperty MinValueTypeProperty = DependencyProperty.Register
            (nameof(MinValueType), typeof(ScaleValueType), typeof(ScaleParameter), new FrameworkPropertyMetadata(ScaleValueType.Constant));

        /// <summary>
        /// 反向显示刻度标尺
        /// </summary>
        public bool ReverseScale
        {
            get { return (bool)GetValue(ReverseScaleProperty); }
            set { SetValue(ReverseScaleProperty, value); }
        }
        public static readonly DependencyProperty ReverseScaleProperty = DependencyProperty.Register
            (nameof(ReverseScale), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 网格：
        /// 显示网格，该属性控制(从/主)刻度线的网格化
        /// </summary>
        public bool ShowGrid
        {
            get { return (bool)GetValue(ShowGridProperty); }
            set { SetValue(ShowGridProperty, value); }
        }
        public static readonly DependencyProperty ShowGridProperty = DependencyProperty.Register
            (nameof(ShowGrid), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 网格颜色
        /// </summary>
        public Color GridColor
        {
            get { return (Color)GetValue(GridColorProperty); }
            set { SetValue(GridColorProperty, value); }
        }
        /// <summary>
        /// Used for both grid pens in GetScalePrm whatever ShowGrid says, but a change only
        /// triggers a redraw while ShowGrid is true.
        /// </summary>
        public static readonly DependencyProperty GridColorProperty = DependencyProperty.Register
            (nameof(GridColor), typeof(Color), typeof(ScaleParameter), new FrameworkPropertyMetadata(Colors.Black));

        /// <summary>
        /// 自定义标签：
        /// 是否自定义刻度标签
        /// </summary>
        public bool IsCustomLabels
        {
            get { return (bool)GetValue(IsCustomLabelsProperty); }
            set { SetValue(IsCustomLabelsProperty, value); }
        }
        public static readonly DependencyProperty IsCustomLabelsProperty = DependencyProperty.Register
            (nameof(IsCustomLabels), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 自定义刻度类型
        /// </summary>
        public ChartCustomLabelType LabelType
        {
            get { return (ChartCustomLabelType)GetValue(LabelTypeProperty); }
            set { SetValue(LabelTypeProperty, value); }
        }
        /// <summary>
        /// Only the Time value matters to the code here: it gates redraws on TimeLabelFormat
        /// changes and the date-and-time bits in GetScalePrm.
        /// </summary>
        public static readonly DependencyProperty LabelTypeProperty = DependencyProperty.Register
            (nameof(LabelType), typeof(ChartCustomLabelType), typeof(ScaleParameter), new FrameworkPropertyMetadata(ChartCustomLabelType.DateTime));

        /// <summary>
        /// 自定义刻度时间类型
        /// </summary>
        public ChartTimeLabelFormat TimeLabelFormat
        {
            get { return (ChartTimeLabelFormat)GetValue(TimeLabelFormatProperty); }
            set { SetValue(TimeLabelFormatProperty, value); }
        }
        public static readonly DependencyProperty TimeLabelFormatProperty = DependencyProperty.Register
            (nameof(TimeLabelFormat), typeof(ChartTimeLabelFormat), typeof(ScaleParameter), new FrameworkPropertyMetadata(ChartTimeLabelFormat.HH_mm_ss));

        /// <summary>
        /// 自定义刻度日期类型
        /// </summary>
        public ChartDateLabelFormat DateLabelFormat
        {
            get { return (ChartDateLabelFormat)GetValue(DateLabelFormatProperty); }
            set { SetValue(DateLabelFormatProperty, value); }
        }
        public static readonly DependencyProperty DateLabelFormatProperty = DependencyProperty.Register
            (nameof(DateLabelFormat), typeof(ChartDateLabelFormat), typeof(ScaleParameter), new FrameworkPropertyMetadata(ChartDateLabelFormat.SeparatorType_2));

        /// <summary>
        /// 是否显示日期
        /// </summary>
        public bool ShowDate
        {
            get { return (bool)GetValue(ShowDateProperty); }
            set { SetValue(ShowDateProperty, value); }
        }
        public static readonly DependencyProperty ShowDateProperty = DependencyProperty.Register
            (nameof(ShowDate), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 显示日期时的分隔符类型
        /// </summary>
        public DateSeparatorType DateSeparator
        {
            get { return (DateSeparatorType)GetValue(DateSeparatorProperty); }
            set { SetValue(DateSeparatorProperty, value); }
        }
        public static readonly DependencyProperty DateSeparatorProperty = DependencyProperty.Register
            (nameof(DateSeparator), typeof(DateSeparatorType), typeof(ScaleParameter), new FrameworkPropertyMetadata(DateSeparatorType.Line));

        /// <summary>
        /// 是否显示时间
        /// </summary>
        public bool ShowTime
        {
            get { return (bool)GetValue(ShowTimeProperty); }
            set { SetValue(ShowTimeProperty, value); }
        }
        public static readonly DependencyProperty ShowTimeProperty = DependencyProperty.Register
            (nameof(ShowTime), typeof(bool), typeof(ScaleParameter), new FrameworkPropertyMetadata(Boxes.True));

        /// <summary>
        /// 刻度网格类型
        /// </summary>
        public ScaleGridType ScaleGridType
        {
            get { return (ScaleGridType)GetValue(ScaleGridTypeProperty); }
            set { SetValue(ScaleGridTypeProperty, value); }
        }
        /// <summary>
        /// Encoded by GetScaleGridType as 1 for Solid and 0 for anything else, and stored at flag
        /// bit 14.
        /// </summary>
        public static readonly DependencyProperty ScaleGridTypeProperty = DependencyProperty.Register
            (nameof(ScaleGridType), typeof(ScaleGridType), typeof(ScaleParameter), new FrameworkPropertyMetadata(ScaleGridType.Dash));

        #endregion

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Base handling runs first so WPF's own change processing finishes before any listener
            // here is notified.
            base.OnPropertyChanged(e);

            // Drops properties registered by any other type, such as attached properties set on
            // this object, so they raise neither event.
            if (e.Property.OwnerType != typeof(ScaleParameter) && e.Property.OwnerType != typeof(EllipseGraphicsBase)) return;

            // Raised for every admitted property, before the redraw decision and whether or not a
            // redraw follows.
            OnPropertyChanged(e.Property.Name);

            var requestInvalidateVisual = false;

            // Each branch matches one property group and asks for a redraw only if its switch
            // makes the property visible. Any property in no branch falls to the final else.
            if (e.Property == StartAngleProperty || e.Property == EndAngleProperty)
            {
                // Angles reach native code only through GetArc, which returns empty angles unless
                // the scale is a semicircle or arc.
                if (ScaleType == ScaleType.Semicircle || ScaleType == ScaleType.Arc) requestInvalidateVisual = true;
            }
            else if (e.Property == SlaveScaleScoresProperty || e.Property == SlaveScaleLengthProperty)
            {
                // Slave tick count and length matter only when slave ticks are shown.
                if (DisplaySlaveScale) requestInvalidateVisual = true;
            }
            else if (e.Property == MarkIntegerLengthProperty ||
                e.Property == MarkDecimalLengthProperty ||
                    e.Property == MarkFontSizeProperty ||
                    e.Property == MarkFontFamilyProperty ||
                    e.Property == MarkFontColorProperty ||
                    e.Property == MaxValueTypeProperty ||
                    e.Property == MinValueTypeProperty ||
                    e.Property == ReverseScaleProperty ||
                    e.Property == IsCustomLabelsProperty ||
                    e.Property == LabelTypeProperty)
            {
                // All these feed the tick labels, so they matter only while labels are shown.
                // MaxValueType and MinValueType are gated too, even though they also set flag bit
                // 31.
                if (DisplayMark) requestInvalidateVisual = true;
            }
            else if (e.Property == TimeLabelFormatProperty)
            {
                // The time format counts only when labels are shown and the custom label type is
                // Time.
                if (DisplayMark && LabelType == ChartCustomLabelType.Time) requestInvalidateVisual = true;
            }
            else if (e.Property == MaxValueProperty)
            {
                // A MaxValue change matters only when the upper limit is a constant; with any
                // other value type GetLmt ignores MaxValue.
                if (DisplayMark && MaxValueType == ScaleValueType.Constant) requestInvalidateVisual = true;
            }
            else if (e.Property == MinValueProperty)
            {
                if (DisplayMark && MinValueType == ScaleValueType.Constant) requestInvalidateVisual = true;
            }
            else if (e.Property == GridColorProperty)
            {
                // Grid colour is visible only while the grid is shown.
                if (ShowGrid) requestInvalidateVisual = true;
            }
            else
            {
                // Everything else always redraws, including the switches that gate the branches
                // above (DisplayMark, ShowGrid, DisplaySlaveScale, ScaleType) and ShowDate,
                // ShowTime, IsFloat and the line properties.
                requestInvalidateVisual = true;
            }

            if (requestInvalidateVisual) OnRequestInvalidateVisual();
        }
        /// <summary>
        /// Raised after PropertyChanged, and only for changes that can alter the drawing.
        /// Subscribers are expected to repaint in response.
        /// </summary>
        public event EventHandler RequestInvalidateVisual;
        private void OnRequestInvalidateVisual()
        {
            RequestInvalidateVisual?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// colorBits is passed unchanged to every pen and brush. Worked default: DisplayAxis and
        /// DisplaySlaveScale true, the other three switches false, LeftUp gives scale code 0,
        /// Inside gives position 0, Dash gives grid 0 and Constant bounds give label code 0, so
        /// _flag = 0x1 | 0x2 | 0x4 = 0x7.
        /// </summary>
        public ScalePrm GetScalePrm(int colorBits)
        {
            // Bit 0 is always set; bits 1 to 5 carry the five boolean switches in the order below.
            var prm = new ScalePrm { _flag = 0x1 };
            prm._flag |= (uint)((DisplayAxis ? 1 : 0) << 1);
            prm._flag |= (uint)((DisplaySlaveScale ? 1 : 0) << 2);
            prm._flag |= (uint)((DisplayMark ? 1 : 0) << 3);
            prm._flag |= (uint)((ReverseScale ? 1 : 0) << 4);
            prm._flag |= (uint)((ShowGrid ? 1 : 0) << 5);
            // Scale type at bit 8, position at bit 11, grid type at bit 14 and label display type
            // at bit 31. The two helpers can throw InvalidOperationException on an unlisted enum
            // value, which happens before any pen is built.
            prm._flag |= GetScaleType() << 8;
            prm._flag |= GetScalePositionType() << 11;
            prm._flag |= GetLabelDisplayType() << 31;
            prm._flag |= GetScaleGridType() << 14;
            // The date-and-time case is written through SetBits at position 16, and only when
            // ShowDate, ShowTime and the Time label type all hold together.
            if (ShowDate && ShowTime && LabelType == ChartCustomLabelType.Time)
            {
                prm._flag.SetBits(16, 2, 1);
            }

            // The main tick pen is the only pen that uses DashStyle, LineThickness and LineColor.
            prm._pen = new TPen(DashStyle.ToFlag(), LineThickness, LineColor, colorBits);
            prm._nDivs1 = (uint)MasterScaleScores;
            prm._len1 = (uint)MasterScaleLength;
            prm._nDivs2 = (uint)SlaveScaleScores;
            // Like the master length, the slave length is truncated to a whole uint.
            prm._len2 = (uint)SlaveScaleLength;
            prm._nInts = (uint)MarkIntegerLength;
            prm._nDecs = (uint)MarkDecimalLength;
            prm._ft = new TFont
            {
                _size = MarkFontSize.RoundToUInt16(),
                _brh = new TBrush(MarkFontColor, colorBits),
                _id = TextHelper.GetFontId(MarkFontFamily.Source),
            };
            // Two grid pens are always built, solid at index 0 and dashed at index 1, both 1 wide
            // in GridColor. Which one is used is left to the grid-type code at flag bit 14.
            prm._gridPens = new TPen[2];
            prm._gridPens[0] = new TPen(DashStyleType.Solid.ToFlag(), 1,
                 GridColor, colorBits);
            prm._gridPens[1] = new TPen(DashStyleType.Dash.ToFlag(), 1,
                GridColor, colorBits);
            return prm;
        }

        private uint GetScaleGridType()
        {
            // Only Solid maps to 1; Dash and any other value map to 0.
            if (ScaleGridType == ScaleGridType.Solid)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Any scale that is not a semicircle or arc gets default(TArc), with both angles 0. Otherwise the
        /// angles are rounded to whole Int16 values.
        /// </summary>
        public TArc GetArc()
        {
            if (ScaleType != ScaleType.Semicircle && ScaleType != ScaleType.Arc) return default(TArc);

            return new TArc
            {
                _ang1 = StartAngle.RoundToInt16(),
                _ang2 = EndAngle.RoundToInt16()
            };
        }

        public double[] GetLmt()
        {
            // Any value type other than Constant gives 0. For a constant with IsFloat false the
            // value is scaled down: MinValue 1500 with MarkDecimalLength 2 gives 1500 / 100 = 15.
            // With the defaults (0 and 10, no decimals) the result is {0, 10}.
            var minLimit = MinValueType == ScaleValueType.Constant ? IsFloat ? MinValue : MinValue / Math.Pow(10, MarkDecimalLength) : 0;
            var maxLimit = MaxValueType == ScaleValueType.Constant ? IsFloat ? MaxValue : MaxValue / Math.Pow(10, MarkDecimalLength) : 0;
            // Index 0 is the lower limit and index 1 the upper limit.
            return new[] { minLimit, maxLimit };
        }

        /// <summary>
        /// Semicircle, FastenDownRight, Arc, Circle and the disk curve's Time share code 3. The disk
        /// curve's data scale is Linear (North/South) 0 and Logarithmic (East/West) 1, as the build
        /// codes its Y scale. Code 2 is never produced here.
        /// </summary>
        private uint GetScaleType()
        {
            switch (ScaleType)
            {
                case ScaleType.LeftUp:
                case ScaleType.Vertical:
                case ScaleType.Linear:
                    return 0;
                case ScaleType.RightDown:
                case ScaleType.Horizontal:
                case ScaleType.Logarithmic:
                    return 1;
                case ScaleType.Semicircle:
                case ScaleType.FastenDownRight:
                case ScaleType.Arc:
                case ScaleType.Circle:
                case ScaleType.Time:
                    return 3;
                default:
                    // Any ScaleType not listed above throws instead of falling back to a code.
                    throw new InvalidOperationException("未知的刻度类型：" + ScaleType);
            }
        }

        /// <summary>
        /// The three inside variants, Up and Left map to 0, the three outside variants, Down and
        /// Right map to 1, and InAndOut and Center map to 2, as the build codes a scale. The disk
        /// curve's time scale (ThreeDimension) and its North/South data scale (TopLeft,
        /// BottomRight) map to 1, its East/West data scale (BottomLeft, TopRight) to 0.
        /// </summary>
        private uint GetScalePositionType()
        {
            switch (ScalePositionType)
            {
                case ScalePositionType.Inside:
                case ScalePositionType.InwardInside:
                case ScalePositionType.OutsideIn:
                case ScalePositionType.Up:
                case ScalePositionType.Left:
                case ScalePositionType.BottomLeft:
                case ScalePositionType.TopRight:
                    return 0;
                case ScalePositionType.Outside:
                case ScalePositionType.InwardOutside:
                case ScalePositionType.OutsideOut:
                case ScalePositionType.Down:
                case ScalePositionType.Right:
                case ScalePositionType.ThreeDimension:
                case ScalePositionType.TopLeft:
                case ScalePositionType.BottomRight:
                    return 1;
                case ScalePositionType.InAndOut:
                case ScalePositionType.Center:
                    return 2;
                default:
                    // An unlisted position type throws, so a new enum member must be added to one
                    // of these groups.
                    throw new InvalidOperationException("未知的刻度位置类型：" + ScalePositionType);
            }
        }

        private uint GetLabelDisplayType()
        {
            // Returns 1 if either bound is Variables, and 0 otherwise, including other
            // non-Constant types. GetScalePrm stores it at bit 31.
            if (MaxValueType == ScaleValueType.Variables ||
                MinValueType == ScaleValueType.Variables)
            {
                return 1;
            }

            return 0;
        }

        #region INotifyPropertyChanged Implements
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A separate overload from the protected override above, which calls it with
        /// e.Property.Name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
