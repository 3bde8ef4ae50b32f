/*
 * Holds the editable scale settings of a trend chart: background and scale-area colours, X and Y
 * tick marks and grids, axis label fonts, time and date formats, Y-axis bounds taken from a
 * sampling channel or from two NumberInfo values, and a live current-value label. It is a CSLA
 * child object. Child_Create fills the designer defaults. FetchAsChild and Child_Fetch load a
 * TrendChartScaleInfoDto after upgrading older DTO versions in place, and Save writes every field
 * back and stamps the DTO as version 2. Business rules check that the chosen Y channel exists, is
 * enabled and is not a string, and that custom bounds are ordered; dependencies and change hooks
 * re-run these checks when related settings or child numbers change. IsPropertyEffective and the
 * reference relations count the bounds and axis fonts as in use only when their axis settings call
 * for them.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FenviDor.Components.Parts.TrendChartPart
{
    [Serializable]
    public class TrendChartScaleInfo : XmlModelBase<TrendChartScaleInfo>, ITrendChartScaleModel
    {
        #region 属性

        /// <summary>
        /// Every property in this region follows one CSLA pattern: a static PropertyInfo registered
        /// once for the type, and an instance property that reads and writes through GetProperty
        /// and SetProperty. Going through SetProperty is what runs the business rules attached to a
        /// property and raises change notification, so new properties must keep this shape to take
        /// part in validation and in OnPropertyChanged below.
        /// </summary>
        public static readonly PropertyInfo<bool> IsBackgroundColorProperty = RegisterProperty<bool>(c => c.IsBackgroundColor);

        public bool IsBackgroundColor
        {
            get { return GetProperty(IsBackgroundColorProperty); }
            set { SetProperty(IsBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Colours are kept as plain strings. The defaults in Child_Create use both named colours
        /// such as "Green" and hex strings such as "#C5C5C5", so code reading these values must
        /// accept both forms.
        /// </summary>
        public static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);

        public string BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsScaleAeraColorProperty = RegisterProperty<bool>(c => c.IsScaleAeraColor);

        public bool IsScaleAeraColor
        {
            get { return GetProperty(IsScaleAeraColorProperty); }
            set { SetProperty(IsScaleAeraColorProperty, value); }
        }

        public static readonly PropertyInfo<string> ScaleAeraColorProperty = RegisterProperty<string>(c => c.ScaleAeraColor);

        public string ScaleAeraColor
        {
            get { return GetProperty(ScaleAeraColorProperty); }
            set { SetProperty(ScaleAeraColorProperty, value); }
        }

        /// <summary>
        /// The X-axis settings that follow are stored and copied by Child_Fetch and Save, but only
        /// FontInfoX is tied to rules here: it counts as in use only while both IsScaleX and
        /// IsUseFlagX are true.
        /// </summary>
        public static readonly PropertyInfo<bool> IsScaleXProperty = RegisterProperty<bool>(c => c.IsScaleX);

        public bool IsScaleX
        {
            get { return GetProperty(IsScaleXProperty); }
            set { SetProperty(IsScaleXProperty, value); }
        }

        public static readonly PropertyInfo<int> MainScaleBisectionXProperty = RegisterProperty<int>(c => c.MainScaleBisectionX);

        public int MainScaleBisectionX
        {
            get { return GetProperty(MainScaleBisectionXProperty); }
            set { SetProperty(MainScaleBisectionXProperty, value); }
        }

        public static readonly PropertyInfo<int> MainScaleLengthXProperty = RegisterProperty<int>(c => c.MainScaleLengthX);

        public int MainScaleLengthX
        {
            get { return GetProperty(MainScaleLengthXProperty); }
            set { SetProperty(MainScaleLengthXProperty, value); }
        }

        public static readonly PropertyInfo<string> ScaleXColorProperty = RegisterProperty<string>(c => c.ScaleXColor);

        public string ScaleXColor
        {
            get { return GetProperty(ScaleXColorProperty); }
            set { SetProperty(ScaleXColorProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseSubScaleXProperty = RegisterProperty<bool>(c => c.IsUseSubScaleX);

        public bool IsUseSubScaleX
        {
            get { return GetProperty(IsUseSubScaleXProperty); }
            set { SetProperty(IsUseSubScaleXProperty, value); }
        }

        public static readonly PropertyInfo<int> SubScaleBitsectionXProperty = RegisterProperty<int>(c => c.SubScaleBitsectionX);

        public int SubScaleBitsectionX
        {
            get { return GetProperty(SubScaleBitsectionXProperty); }
            set { SetProperty(SubScaleBitsectionXProperty, value); }
        }

        public static readonly PropertyInfo<int> SubScaleLengthXProperty = RegisterProperty<int>(c => c.SubScaleLengthX);

        public int SubScaleLengthX
        {
            get { return GetProperty(SubScaleLengthXProperty); }
            set { SetProperty(SubScaleLengthXProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsXShowGridProperty = RegisterProperty<bool>(c => c.IsXShowGrid);

        public bool IsXShowGrid
        {
            get { return GetProperty(IsXShowGridProperty); }
            set { SetProperty(IsXShowGridProperty, value); }
        }

        public static readonly PropertyInfo<string> XGridColorProperty = RegisterProperty<string>(c => c.XGridColor);

        public string XGridColor
        {
            get { return GetProperty(XGridColorProperty); }
            set { SetProperty(XGridColorProperty, value); }
        }

        public static readonly PropertyInfo<double> XGridWidthProperty = RegisterProperty<double>(c => c.XGridWidth);

        public double XGridWidth
        {
            get { return GetProperty(XGridWidthProperty); }
            set { SetProperty(XGridWidthProperty, value); }
        }

        public static readonly PropertyInfo<DashStyleType> XGridTypeProperty = RegisterProperty<DashStyleType>(c => c.XGridType);

        public DashStyleType XGridType
        {
            get { return GetProperty(XGridTypeProperty); }
            set { SetProperty(XGridTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseFlagXProperty = RegisterProperty<bool>(c => c.IsUseFlagX);

        public bool IsUseFlagX
        {
            get { return GetProperty(IsUseFlagXProperty); }
            set { SetProperty(IsUseFlagXProperty, value); }
        }

        public static readonly PropertyInfo<FontInfo> FontInfoXProperty = RegisterProperty<FontInfo>(c => c.FontInfoX);

        public FontInfo FontInfoX
        {
            get { return GetProperty(FontInfoXProperty); }
            set { SetProperty(FontInfoXProperty, value); }
        }

        /// <summary>
        /// In Child_Fetch, a version 0 record whose X scale is UseTime gets ShowTime switched on
        /// before the copy, so old time axes keep showing a time.
        /// </summary>
        public static readonly PropertyInfo<TrendChartXScaleValueType> XScaleValueTypeProperty = RegisterProperty<TrendChartXScaleValueType>(c => c.XScaleValueType);

        public TrendChartXScaleValueType XScaleValueType
        {
            get { return GetProperty(XScaleValueTypeProperty); }
            set { SetProperty(XScaleValueTypeProperty, value); }
        }

        /// <summary>
        /// Child_Create assigns this twice; the later Hour_Min value is the one a new object keeps.
        /// </summary>
        public static readonly PropertyInfo<TrendChartTimeFormat> TimeScaleFormatProperty = RegisterProperty<TrendChartTimeFormat>(c => c.TimeScaleFormat);

        public TrendChartTimeFormat TimeScaleFormat
        {
            get { return GetProperty(TimeScaleFormatProperty); }
            set { SetProperty(TimeScaleFormatProperty, value); }
        }

        public static readonly PropertyInfo<DateSeparatorType> DateSeparatorProperty = RegisterProperty<DateSeparatorType>(c => c.DateSeparator);

        public DateSeparatorType DateSeparator
        {
            get { return GetProperty(DateSeparatorProperty); }
            set { SetProperty(DateSeparatorProperty, value); }
        }

        /// <summary>
        /// The field is named DateFormatPorperty; any code that looks up the PropertyInfo by field
        /// name must use that spelling, while the registered property name is DateFormat.
        /// </summary>
        public static readonly PropertyInfo<DateFormatType> DateFormatPorperty = RegisterProperty<DateFormatType>(c => c.DateFormat);

        public DateFormatType DateFormat
        {
            get { return GetProperty(DateFormatPorperty); }
            set { SetProperty(DateFormatPorperty, value); }
        }

        public static readonly PropertyInfo<bool> ShowTimeProperty = RegisterProperty<bool>(c => c.ShowTime);

        public bool ShowTime
        {
            get { return GetProperty(ShowTimeProperty); }
            set { SetProperty(ShowTimeProperty, value); }
        }

        public static readonly PropertyInfo<bool> ShowDateProperty = RegisterProperty<bool>(c => c.ShowDate);

        public bool ShowDate
        {
            get { return GetProperty(ShowDateProperty); }
            set { SetProperty(ShowDateProperty, value); }
        }


        /// <summary>
        /// IsScaleY gates most of the Y-axis logic: the ChannelValue rule and the Minimum rule only
        /// run their checks while it is true, and Minimum, Maximum and FontInfoY count as effective
        /// only while it is true. It is also a Dependency source for ChannelValue, so turning it on
        /// or off re-checks the channel.
        /// </summary>
        public static readonly PropertyInfo<bool> IsScaleYProperty = RegisterProperty<bool>(c => c.IsScaleY);

        /// <summary>
        /// 是否启用Y轴刻度
        /// </summary>
        public bool IsScaleY
        {
            get { return GetProperty(IsScaleYProperty); }
            set { SetProperty(IsScaleYProperty, value); }
        }

        public static readonly PropertyInfo<int> MainScaleBisectionYProperty = RegisterProperty<int>(c => c.MainScaleBisectionY);

        /// <summary>
        /// Y轴主刻度等分
        /// </summary>
        public int MainScaleBisectionY
        {
            get { return GetProperty(MainScaleBisectionYProperty); }
            set { SetProperty(MainScaleBisectionYProperty, value); }
        }

        public static readonly PropertyInfo<int> MainScaleLengthYProperty = RegisterProperty<int>(c => c.MainScaleLengthY);

        /// <summary>
        /// Y轴主刻度长度
        /// </summary>
        public int MainScaleLengthY
        {
            get { return GetProperty(MainScaleLengthYProperty); }
            set { SetProperty(MainScaleLengthYProperty, value); }
        }

        public static readonly PropertyInfo<string> ScaleYColorProperty = RegisterProperty<string>(c => c.ScaleYColor);

        /// <summary>
        /// Y轴刻度颜色
        /// </summary>
        public string ScaleYColor
        {
            get { return GetProperty(ScaleYColorProperty); }
            set { SetProperty(ScaleYColorProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseSubScaleYProperty = RegisterProperty<bool>(c => c.IsUseSubScaleY);

        /// <summary>
        /// 是否启用Y轴副刻度
        /// </summary>
        public bool IsUseSubScaleY
        {
            get { return GetProperty(IsUseSubScaleYProperty); }
            set { SetProperty(IsUseSubScaleYProperty, value); }
        }

        public static readonly PropertyInfo<int> SubScaleBitsectionYProperty = RegisterProperty<int>(c => c.SubScaleBitsectionY);

        /// <summary>
        /// Y轴副刻度等分
        /// </summary>
        public int SubScaleBitsectionY
        {
            get { return GetProperty(SubScaleBitsectionYProperty); }
            set { SetProperty(SubScaleBitsectionYProperty, value); }
        }

        public static readonly PropertyInfo<int> SubScaleLengthYProperty = RegisterProperty<int>(c => c.SubScaleLengthY);

        /// <summary>
        /// Y轴副刻度长度
        /// </summary>
        public int SubScaleLengthY
        {
            get { return GetProperty(SubScaleLengthYProperty); }
            set { SetProperty(SubScaleLengthYProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsYShowGridProperty = RegisterProperty<bool>(c => c.IsYShowGrid);

        /// <summary>
        /// 是否显示Y轴格子线
        /// </summary>
        public bool IsYShowGrid
        {
            get { return GetProperty(IsYShowGridProperty); }
            set { SetProperty(IsYShowGridProperty, value); }
        }

        public static readonly PropertyInfo<string> YGridColorProperty = RegisterProperty<string>(c => c.YGridColor);

        /// <summary>
        /// Y轴格子线颜色
        /// </summary>
        public string YGridColor
        {
            get { return GetProperty(YGridColorProperty); }
            set { SetProperty(YGridColorProperty, value); }
        }

        public static readonly PropertyInfo<double> YGridWidthProperty = RegisterProperty<double>(c => c.YGridWidth);

        /// <summary>
        /// Y轴格子线宽度
        /// </summary>
        public double YGridWidth
        {
            get { return GetProperty(YGridWidthProperty); }
            set { SetProperty(YGridWidthProperty, value); }
        }

        public static readonly PropertyInfo<DashStyleType> YGridTypeProperty = RegisterProperty<DashStyleType>(c => c.YGridType);

        /// <summary>
        /// Y轴格子线线型
        /// </summary>
        public DashStyleType YGridType
        {
            get { return GetProperty(YGridTypeProperty); }
            set { SetProperty(YGridTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseFlagYProperty = RegisterProperty<bool>(c => c.IsUseFlagY);

        /// <summary>
        /// 是否显示Y轴刻度标记
        /// </summary>
        public bool IsUseFlagY
        {
            get { return GetProperty(IsUseFlagYProperty); }
            set { SetProperty(IsUseFlagYProperty, value); }
        }

        /// <summary>
        /// Child_Create sets this to 3 and leaves Decimal unset, so a new object reads Decimal as
        /// 0, the default for int.
        /// </summary>
        public static readonly PropertyInfo<int> IntergeProperty = RegisterProperty<int>(c => c.Interge);

        public int Interge
        {
            get { return GetProperty(IntergeProperty); }
            set { SetProperty(IntergeProperty, value); }
        }

        public static readonly PropertyInfo<int> DecimalProperty = RegisterProperty<int>(c => c.Decimal);
        public int Decimal
        {
            get { return GetProperty(DecimalProperty); }
            set { SetProperty(DecimalProperty, value); }
        }

        public static readonly PropertyInfo<FontInfo> FontInfoYProperty = RegisterProperty<FontInfo>(c => c.FontInfoY);
        /// <summary>
        /// 字体
        /// </summary>
        public FontInfo FontInfoY
        {
            get { return GetProperty(FontInfoYProperty); }
            set { SetProperty(FontInfoYProperty, value); }
        }

        /// <summary>
        /// Two values matter to the rules here: Channel, which makes ChannelValue required and
        /// checked against the sampling configuration, and Custom, which switches on the Minimum
        /// and Maximum bounds. A change here re-checks ChannelValue through a Dependency and
        /// Minimum through OnPropertyChanged.
        /// </summary>
        public static readonly PropertyInfo<TrendChartYScaleValueType> YScaleValueTypeProperty = RegisterProperty<TrendChartYScaleValueType>(c => c.YScaleValueType);
        /// <summary>
        /// Y轴刻度值类型
        /// </summary>
        public TrendChartYScaleValueType YScaleValueType
        {
            get { return GetProperty(YScaleValueTypeProperty); }
            set { SetProperty(YScaleValueTypeProperty, value); }
        }

        /// <summary>
        /// A 1-based channel number. The ChannelValue rule treats 0 as "no channel chosen" and
        /// reports an error while the Y scale is on and in Channel mode; Child_Create starts it at
        /// 0.
        /// </summary>
        public static readonly PropertyInfo<int> ChannelValueProperty = RegisterProperty<int>(c => c.ChannelValue);

        /// <summary>
        /// 通道数据对应的变量
        /// </summary>
        public int ChannelValue
        {
            get { return GetProperty(ChannelValueProperty); }
            set { SetProperty(ChannelValueProperty, value); }
        }

        /// <summary>
        /// The interface exposes the channel read-only; writers must go through the public property
        /// so the rules run.
        /// </summary>
        int ITrendChartScaleModel.ChannelValue
        {
            get { return ChannelValue; }
        }

        /// <summary>
        /// The channel maximum and minimum values, their number types and the channel data type are
        /// only copied in Child_Fetch and Save in this class; no rule here reads them.
        /// </summary>
        public static readonly PropertyInfo<double> ChannelMaxValueProperty = RegisterProperty<double>(c => c.ChannelMaxValue);

        /// <summary>
        /// 通道数据对应变量的最大值
        /// </summary>
        public double ChannelMaxValue
        {
            get { return GetProperty(ChannelMaxValueProperty); }
            set { SetProperty(ChannelMaxValueProperty, value); }
        }

        public static readonly PropertyInfo<NumberType> ChannelMaxValueTypeProperty = RegisterProperty<NumberType>(c => c.ChannelMaxValueType);

        /// <summary>
        /// 通道数据最大值类型
        /// </summary>
        public NumberType ChannelMaxValueType
        {
            get { return GetProperty(ChannelMaxValueTypeProperty); }
            set { SetProperty(ChannelMaxValueTypeProperty, value); }
        }

        public static readonly PropertyInfo<DataType> ChannelDataTypeProperty = RegisterProperty<DataType>(c => c.ChannelDataType);

        /// <summary>
        /// 通道数据对应变量的数据类型
        /// </summary>
        public DataType ChannelDataType
        {
            get { return GetProperty(ChannelDataTypeProperty); }
            set { SetProperty(ChannelDataTypeProperty, value); }
        }

        public static readonly PropertyInfo<double> ChannelMinValueProperty = RegisterProperty<double>(c => c.ChannelMinValue);

        /// <summary>
        /// 通道数据对应变量的最小值
        /// </summary>
        public double ChannelMinValue
        {
            get { return GetProperty(ChannelMinValueProperty); }
            set { SetProperty(ChannelMinValueProperty, value); }
        }

        public static readonly PropertyInfo<NumberType> ChannelMinValueTypeProperty = RegisterProperty<NumberType>(c => c.ChannelMinValueType);

        /// <summary>
        /// 通道数据最小值类型
        /// </summary>
        public NumberType ChannelMinValueType
        {
            get { return GetProperty(ChannelMinValueTypeProperty); }
            set { SetProperty(ChannelMinValueTypeProperty, value); }
        }

        /// <summary>
        /// Minimum and Maximum are child NumberInfo objects, each either a constant or a variable
        /// address. Edits made inside them reach this object only through OnChildChanged, which
        /// re-runs their rules.
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> MinimumProperty = RegisterProperty<NumberInfo>(c => c.Minimum);

        /// <summary>
        /// 手动设置最小值
        /// </summary>
        public NumberInfo Minimum
        {
            get { return GetProperty(MinimumProperty); }
            set { SetProperty(MinimumProperty, value); }
        }

        public static readonly PropertyInfo<NumberInfo> MaximumProperty = RegisterProperty<NumberInfo>(c => c.Maximum);

        /// <summary>
        /// 手动设置最大值
        /// </summary>
        public NumberInfo Maximum
        {
            get { return GetProperty(MaximumProperty); }
            set { SetProperty(MaximumProperty, value); }
        }

        /// <summary>
        /// The interface views of Minimum and Maximum hand out the same child objects typed as
        /// INumberModel, without a setter.
        /// </summary>
        INumberModel ITrendChartScaleModel.Minimum
        {
            get { return Minimum; }
        }

        INumberModel ITrendChartScaleModel.Maximum
        {
            get { return Maximum; }
        }

        /// <summary>
        /// IsLive and the Live* settings below were introduced with DTO version 2; Child_Fetch
        /// fills them with defaults for older records before copying.
        /// </summary>
        public static readonly PropertyInfo<bool> IsLiveProperty = RegisterProperty<bool>(c => c.IsLive);

        /// <summary>
        /// 是否显示当前值
        /// </summary>
        public bool IsLive
        {
            get { return GetProperty(IsLiveProperty); }
            set { SetProperty(IsLiveProperty, value); }
        }

        public static readonly PropertyInfo<FontInfo> LiveFontInfoProperty = RegisterProperty<FontInfo>(c => c.LiveFontInfo);

        /// <summary>
        /// 图表当前添加按颗的日期字体
        /// </summary>
        public FontInfo LiveFontInfo
        {
            get { return GetProperty(LiveFontInfoProperty); }
            set { SetProperty(LiveFontInfoProperty, value); }
        }

        public static readonly PropertyInfo<bool> LiveShowDateProperty = RegisterProperty<bool>(c => c.LiveShowDate);

        /// <summary>
        /// 是否显示日期
        /// </summary>
        public bool LiveShowDate
        {
            get { return GetProperty(LiveShowDateProperty); }
            set { SetProperty(LiveShowDateProperty, value); }
        }

        /// <summary>
        /// As with DateFormatPorperty, the field name is spelled LiveDateFormatPorperty while the
        /// registered property is LiveDateFormat.
        /// </summary>
        public static readonly PropertyInfo<DateFormatType> LiveDateFormatPorperty = RegisterProperty<DateFormatType>(c => c.LiveDateFormat);

        /// <summary>
        /// 日期格式
        /// </summary>
        public DateFormatType LiveDateFormat
        {
            get { return GetProperty(LiveDateFormatPorperty); }
            set { SetProperty(LiveDateFormatPorperty, value); }
        }

        public static readonly PropertyInfo<DateSeparatorType> LiveDateSeparatorProperty = RegisterProperty<DateSeparatorType>(c => c.LiveDateSeparator);

        public DateSeparatorType LiveDateSeparator
        {
            get { return GetProperty(LiveDateSeparatorProperty); }
            set { SetProperty(LiveDateSeparatorProperty, value); }
        }

        public static readonly PropertyInfo<bool> LiveShowTimeProperty = RegisterProperty<bool>(c => c.LiveShowTime);

        /// <summary>
        /// 是否显示时间
        /// </summary>
        public bool LiveShowTime
        {
            get { return GetProperty(LiveShowTimeProperty); }
            set { SetProperty(LiveShowTimeProperty, value); }
        }

        public static readonly PropertyInfo<TrendChartTimeFormat> LiveTimeFormatProperty = RegisterProperty<TrendChartTimeFormat>(c => c.LiveTimeFormat);

        /// <summary>
        /// 时间格式化
        /// </summary>
        public TrendChartTimeFormat LiveTimeFormat
        {
            get { return GetProperty(LiveTimeFormatProperty); }
            set { SetProperty(LiveTimeFormatProperty, value); }
        }
        #endregion

        /// <summary>
        /// Resource placeholders, not message text. ICSharpCode.Core.StringParser.Parse resolves
        /// them each time a rule fails, so the error message is looked up at that moment.
        /// </summary>
        private const string ResChannelValueNotEmpty = "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelValueNotEmpty}";

        private const string ResChannelValueNotExist = "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelValueNotExist}";

        private const string ChannelMin_MaxRes = "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelMin_Max}";

        /// <summary>
        /// Going through DataPortal.CreateChild makes CSLA run Child_Create and mark the object as
        /// a new child rather than a root.
        /// </summary>
        public static TrendChartScaleInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TrendChartScaleInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be loaded without running rules for each
            // assignment; the full check happens once in base.Child_Create at the end.
            using (BypassPropertyChecks)
            {
                // 背景色
                IsBackgroundColor = true;
                BackgroundColor = "Green";
                IsScaleAeraColor = true;
                ScaleAeraColor = "#C5C5C5";

                // 刻度
                IsScaleX = true;
                MainScaleBisectionX = 5;
                MainScaleLengthX = 12;
                ScaleXColor = "Black";

                IsUseSubScaleX = true;
                SubScaleBitsectionX = 2;
                SubScaleLengthX = 8;
                IsXShowGrid = true;
                XGridColor = "#C5C5C5";
                XGridWidth = 1;
                XGridType = DashStyleType.Dot;

                IsUseFlagX = true;
                // The child font must be created before its fields are set, since FontSize and the
                // other assignments go to that new instance.
                FontInfoX = FontInfo.CreateAsChild();
                FontInfoX.FontSize = 8;
                FontInfoX.FontType = FontType.Vector;
                FontInfoX.FontColor = "Black";

                XScaleValueType = TrendChartXScaleValueType.UseTime;
                TimeScaleFormat = TrendChartTimeFormat.TimeSpan;

                IsScaleY = true;
                MainScaleBisectionY = 5;
                MainScaleLengthY = 12;
                ScaleYColor = "Black";

                IsUseSubScaleY = true;
                SubScaleBitsectionY = 2;
                SubScaleLengthY = 8;
                IsYShowGrid = true;
                YGridColor = "#C5C5C5";
                YGridWidth = 1;
                YGridType = DashStyleType.Dot;

                IsUseFlagY = true;
                Interge = 3;

                FontInfoY = FontInfo.CreateAsChild();
                FontInfoY.FontSize = 8;
                FontInfoY.FontType = FontType.Vector;
                FontInfoY.FontColor = "Black";

                YScaleValueType = TrendChartYScaleValueType.Channel;
                ChannelValue = 0;

                // The lower bound starts as the constant 0. Maximum is created but left at
                // NumberInfo's own defaults, since no field of it is set here.
                Minimum = NumberInfo.CreateAsChild();
                Minimum.Constant = 0;

                Maximum = NumberInfo.CreateAsChild();
                // This second assignment replaces the TimeSpan value set above, so new objects end
                // with Hour_Min.
                TimeScaleFormat = TrendChartTimeFormat.Hour_Min;

                DateFormat = DateFormatType.YYYYMMDD;
                DateSeparator = DateSeparatorType.Line;

                // Only FontSize is set on the live font; its other fields keep FontInfo's
                // defaults. IsLive, LiveShowDate and LiveShowTime are not set here, so a new
                // object reads them as false.
                LiveFontInfo = FontInfo.CreateAsChild();
                LiveFontInfo.FontSize = 8;
                LiveTimeFormat = TrendChartTimeFormat.Hour_Min;

                LiveDateFormat = DateFormatType.YYYYMMDD;
                LiveDateSeparator = DateSeparatorType.Line;
            }

            // Called after the bypass block so the rules run against the final defaults. With
            // IsScaleY on, YScaleValueType Channel and ChannelValue 0, a new object starts with
            // the ChannelValue error until a channel is chosen.
            base.Child_Create();
        }

        /// <summary>
        /// Changes inside a child object, such as a new Constant on Minimum, do not pass through
        /// this object's SetProperty, so its rules would not run on their own. This hook maps the
        /// changed child back to its property and re-checks it.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // The comparison is by reference, so it only matches the NumberInfo currently held by
            // Minimum; a replaced instance no longer triggers this branch.
            if (e.ChildObject == Minimum)
            {
                CheckRulesAndNotifyChanged(MinimumProperty);
            }
            else if (e.ChildObject == Maximum)
            {
                // Re-checking Maximum also runs the Minimum rule through the Maximum-to-Minimum
                // Dependency, which is where the min/max comparison lives.
                CheckRulesAndNotifyChanged(MaximumProperty);
            }
        }


        /// <summary>
        /// Every other property change is followed by an "IsValid" notification so bound views
        /// refresh the validity state. The inequality guard stops the recursion: the nested call
        /// arrives with "IsValid" and raises nothing further.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName != "IsValid")
            {
                OnPropertyChanged("IsValid");
            }

            // Switching the Y value type between Channel and Custom turns the Minimum rule's
            // checks on or off, so the old result must be re-evaluated. No Dependency is declared
            // from YScaleValueType to Minimum; this is the path that covers it.
            if (propertyName == YScaleValueTypeProperty.Name)
            {
                CheckRulesAndNotifyChanged(MinimumProperty);
            }
        }

        /// <summary>
        /// Public entry points for re-validation from outside. The ChannelValue rule reads the
        /// parent's sampling channel and the project's data sample service, and neither of those
        /// raises a change on this object, so callers can use these methods to refresh the result.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckChannelValueRule()
        {
            BusinessRules.CheckRules(ChannelValueProperty);
        }

        /// <summary>
        /// Rules are added once per type by CSLA. The Minimum rule comes first, then the
        /// Dependencies that chain re-checks, then the ChannelValue rule.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddMinimumRules();

            // A Dependency makes CSLA run the rules of the second property whenever the first is
            // checked. Here a change to IsScaleY re-runs the ChannelValue rule, whose checks
            // depend on it.
            var dependency = new Dependency(IsScaleYProperty, ChannelValueProperty);
            BusinessRules.AddRule(dependency);

            dependency = new Dependency(YScaleValueTypeProperty, ChannelValueProperty);
            BusinessRules.AddRule(dependency);

            // Example: Minimum 10 and Maximum 20 are valid. Changing Maximum to 5 checks Maximum,
            // which through this Dependency also runs the Minimum rule; 10 >= 5, so the error is
            // shown on Minimum.
            dependency = new Dependency(MaximumProperty, MinimumProperty);
            BusinessRules.AddRule(dependency);

            // Channel rule, active only while the Y scale is on and in Channel mode. It fails on
            // 0, then, only when a parent chart, an open project and a matching data sample are
            // all available, checks that the channel number fits the sample's channel list, that
            // the matching sampling configure entry is in use, and that the channel is not a
            // string. The first failure adds its error and stops.
            Lambda lambda = new Lambda(ChannelValueProperty, t =>
            {
                TrendChartScaleInfo info = (TrendChartScaleInfo)t.Target;

                if (info.IsScaleY && info.YScaleValueType == TrendChartYScaleValueType.Channel)
                {
                    // 0 is the value Child_Create starts with, so it means no channel has been
                    // picked yet.
                    if (info.ChannelValue == 0)
                    {
                        t.AddErrorResult(ICSharpCode.Core.StringParser.Parse(ResChannelValueNotEmpty));
                    }
                    else
                    {
                        // Outside a TrendChartInfo parent, or with no project open, the rule
                        // cannot look up the channel and returns with no error, so the value
                        // passes as long as it is not 0.
                        TrendChartInfo owner = info.Parent as TrendChartInfo;
                        if (owner == null || FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject == null)
                        {
                            return;
                        }

                        // Without a sampling channel or its SampleId the rule also passes
                        // silently; SampleId is read with .Value below, so this null check must
                        // stay ahead of it.
                        if (owner.SamplingChannel == null || owner.SamplingChannel.SampleId == null)
                        {
                            return;
                        }

                        // A null result from the data sample service, meaning no sample with that
                        // id, also leaves the rule without an error.
                        var model = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DataSampleService.GetDataSampleInfoByDataSampleId(owner.SamplingChannel.SampleId.Value);
                        if (model != null)
                        {
                            // The sample keeps its channel list in one of two places depending on
                            // UseSerialAddress; both branches run the same three checks against
                            // their own list.
                            if (model.PropertyInfo.UseSerialAddress)
                            {
                                var list = model.ChannelConfigInfo.ChannelInfos.ToList();
                                // Channel numbers are 1-based. Example: ChannelValue 3 with a list
                                // of 2 channels gives 2 < 3 and fails; with 3 channels it passes
                                // and refers to list[2].
                                if (list.Count < info.ChannelValue)
                                {
                                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse(ResChannelValueNotExist));
                                    return;
                                }

                                #region 检查通道是否启用

                                // This lookup matches the configure entry by Id equal to the
                                // channel number, not by its position in the Configures list.
                                if (!owner.SamplingChannel.Configures.First(p => p.Id == info.ChannelValue).IsUse)
                                {
                                    t.AddErrorResult(TrendChartScaleChecker.ChannelMustBeUsed());
                                    return;
                                }

                                #endregion

                                // The 1-based channel number is turned into a 0-based index; the
                                // count check above keeps this index within the list for positive
                                // values.
                                if (list[info.ChannelValue - 1].ChannelType == DataType.String)
                                {
                                    t.AddErrorResult(TrendChartScaleChecker.ChannelTypeCannotBeString());
                                    return;
                                }
                            }
                            else
                            {
                                // Same checks as the serial branch, run against the non-serial
                                // channel list.
                                var list = model.NonSerialInfo.ChannelInfos.ToList();
                                if (list.Count < info.ChannelValue)
                                {
                                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse(ResChannelValueNotExist));
                                    return;
                                }

                                #region 检查通道是否启用

                                if (!owner.SamplingChannel.Configures.First(p => p.Id == info.ChannelValue).IsUse)
                                {
                                    t.AddErrorResult(TrendChartScaleChecker.ChannelMustBeUsed());
                                    return;
                                }

                                #endregion

                                // This is the last check in the rule, so no return follows the
                                // error.
                                if (list[info.ChannelValue - 1].ChannelType == DataType.String)
                                {
                                    t.AddErrorResult(TrendChartScaleChecker.ChannelTypeCannotBeString());
                                }
                            }
                        }
                    }
                }
            });
            BusinessRules.AddRule(lambda);
        }

        private void AddMinimumRules()
        {
            // Rule on Minimum, used only when the Y axis takes fixed bounds (Custom). Two
            // constants must satisfy min < max, so equal values such as 10 and 10 also fail. Two
            // addresses must not name the same variable. A mix of a constant and an address is not
            // checked.
            var minimumLambda = new Lambda(MinimumProperty, t =>
            {
                TrendChartScaleInfo info = (TrendChartScaleInfo)t.Target;
                if (info.IsScaleY && info.YScaleValueType == TrendChartYScaleValueType.Custom)
                {
                    // 判断常数
                    if (info.Minimum.Type == NumberType.Constant && info.Maximum.Type == NumberType.Constant)
                    {
                        if (info.Minimum.Constant >= info.Maximum.Constant)
                        {
                            t.AddErrorResult(ICSharpCode.Core.StringParser.Parse(ChannelMin_MaxRes));
                        }
                    }
                    else if (info.Minimum.Type == NumberType.Variable && info.Maximum.Type == NumberType.Variable)
                    {
                        // 变量不为空并且与最大值相等时
                        if (!string.IsNullOrEmpty(info.Minimum.Variable.Abbreviation) &&
                            !string.IsNullOrEmpty(info.Maximum.Variable.Abbreviation) &&
                            info.Minimum.Variable.Abbreviation == info.Maximum.Variable.Abbreviation)
                        {
                            t.AddErrorResult(TrendChartScaleChecker.AddressConflicted());
                        }
                    }
                }
            });
            // The rule is attached to Minimum only; Maximum changes reach it through the
            // Dependency and OnChildChanged.
            BusinessRules.AddRule(minimumLambda);
        }


        /// <summary>
        /// Each entry ties a property to the properties that decide whether it is in use. The pairs
        /// match the conditions in IsPropertyEffective, so adding a condition in one place needs
        /// the same change in the other.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // 最小值
            referenceRelations.Add(new ReferenceRelationInfo(MinimumProperty, new IPropertyInfo[] { IsScaleYProperty, YScaleValueTypeProperty }));

            // 最大值
            referenceRelations.Add(new ReferenceRelationInfo(MaximumProperty, new IPropertyInfo[] { IsScaleYProperty, YScaleValueTypeProperty }));

            // 横坐标
            referenceRelations.Add(new ReferenceRelationInfo(FontInfoXProperty, new[] { IsUseFlagXProperty, IsScaleXProperty }));
            // 纵坐标
            referenceRelations.Add(new ReferenceRelationInfo(FontInfoYProperty, new[] { IsUseFlagYProperty, IsScaleYProperty }));
        }

        /// <summary>
        /// Reports whether a property currently takes part in the scale. The bounds count only with
        /// the Y scale on and in Custom mode, and each axis font only when its axis and its labels
        /// are both on; every other property falls back to the base result.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (MinimumProperty == property)
            {
                return IsScaleY && YScaleValueType == TrendChartYScaleValueType.Custom;
            }
            else if (MaximumProperty == property)
            {
                return IsScaleY && YScaleValueType == TrendChartYScaleValueType.Custom;
            }
            else if (FontInfoXProperty == property)
            {
                return IsUseFlagX && IsScaleX;
            }
            else if (FontInfoYProperty == property)
            {
                return IsUseFlagY && IsScaleY;
            }
            else
            {
                return base.IsPropertyEffective(property);
            }
        }

        /// <summary>
        /// The data portal routes the DTO to Child_Fetch and marks the object as an existing child.
        /// </summary>
        public static TrendChartScaleInfo FetchAsChild(TrendChartScaleInfoDto trendChartScaleInfoDto)
        {
            return DataPortal.FetchChild<TrendChartScaleInfo>(trendChartScaleInfoDto);
        }

        /// <summary>
        /// Invoked by the data portal through reflection, not by direct calls. Older DTOs are
        /// upgraded in place first, so the caller's DTO object is changed as a side effect.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(TrendChartScaleInfoDto trendChartScaleInfoDto)
        {
            // A null DTO is rejected before any upgrade step touches it.
            if (trendChartScaleInfoDto == null)
            {
                throw new ArgumentNullException("trendChartScaleInfoDto");
            }

            #region old data copy to new data

            // Version 0 data had no date settings. UseTime axes get ShowTime switched on, and
            // every old record gets a fixed date format and separator.
            if (trendChartScaleInfoDto.Version < 1)
            {
                if (trendChartScaleInfoDto.XScaleValueType == TrendChartXScaleValueTypeDto.UseTime)
                {
                    trendChartScaleInfoDto.ShowTime = true;
                }

                // Version 0 records get YYMMDD here, while new objects from Child_Create get
                // YYYYMMDD.
                trendChartScaleInfoDto.DateFormat = FenviDor.HMI.DateFormatTypeDto.YYMMDD;
                trendChartScaleInfoDto.DateSeparator = FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Line;
            }

            // Steps are cumulative: a version 0 record runs both this block and the one above, and
            // a version 1 record runs only this one. After both, the DTO holds every field Save
            // writes as version 2.
            if (trendChartScaleInfoDto.Version < 2)
            {
                trendChartScaleInfoDto.IsLive = false;
                trendChartScaleInfoDto.LiveFontInfo = FontInfoDto.Default();
                trendChartScaleInfoDto.LiveFontInfo.FontSize = 8;
                trendChartScaleInfoDto.LiveShowTime = false;
                trendChartScaleInfoDto.LiveTimeFormat = TrendChartTimeFormatDto.Hour_Min;
                trendChartScaleInfoDto.LiveShowDate = false;
                trendChartScaleInfoDto.LiveDateFormat = FenviDor.HMI.DateFormatTypeDto.YYYYMMDD;
                trendChartScaleInfoDto.LiveDateSeparator = FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Line;
            }

            #endregion

            // As in Child_Create, the copy bypasses rules for each assignment so that partly
            // loaded state, such as Y-axis flags set before Minimum and Maximum are loaded, does
            // not produce errors along the way.
            using (BypassPropertyChecks)
            {
                IsBackgroundColor = trendChartScaleInfoDto.IsBackgroundColor;
                BackgroundColor = trendChartScaleInfoDto.BackgroundColor;
                IsScaleAeraColor = trendChartScaleInfoDto.IsScaleAeraColor;
                ScaleAeraColor = trendChartScaleInfoDto.ScaleAeraColor;
                IsScaleX = trendChartScaleInfoDto.IsScaleX;
                MainScaleBisectionX = trendChartScaleInfoDto.MainScaleBisectionX;
                MainScaleLengthX = trendChartScaleInfoDto.MainScaleLengthX;
                ScaleXColor = trendChartScaleInfoDto.ScaleXColor;
                IsUseSubScaleX = trendChartScaleInfoDto.IsUseSubScaleX;
                SubScaleBitsectionX = trendChartScaleInfoDto.SubScaleBitsectionX;
                SubScaleLengthX = trendChartScaleInfoDto.SubScaleLengthX;
                IsXShowGrid = trendChartScaleInfoDto.IsXShowGrid;
                XGridColor = trendChartScaleInfoDto.XGridColor;
                XGridWidth = trendChartScaleInfoDto.XGridWidth;
                XGridType = DashStyleTypeExtension.FromDto(trendChartScaleInfoDto.XGridType);
                IsUseFlagX = trendChartScaleInfoDto.IsUseFlagX;

                // A null font in the DTO leaves FontInfoX unset. Save then skips it, so the DTO's
                // font stays null on the next write.
                if (trendChartScaleInfoDto.FontInfoX != null)
                {
                    FontInfoX = FontInfo.FetchAsChild(trendChartScaleInfoDto.FontInfoX);
                }

                XScaleValueType = TrendChartXScaleValueTypeExtension.FromDto(trendChartScaleInfoDto.XScaleValueType);
                TimeScaleFormat = TrendChartTimeFormatExtension.FromDto(trendChartScaleInfoDto.TimeScaleFormat);
                IsScaleY = trendChartScaleInfoDto.IsScaleY;
                MainScaleBisectionY = trendChartScaleInfoDto.MainScaleBisectionY;
                MainScaleLengthY = trendChartScaleInfoDto.MainScaleLengthY;
                ScaleYColor = trendChartScaleInfoDto.ScaleYColor;
                IsUseSubScaleY = trendChartScaleInfoDto.IsUseSubScaleY;
                SubScaleBitsectionY = trendChartScaleInfoDto.SubScaleBitsectionY;
                SubScaleLengthY = trendChartScaleInfoDto.SubScaleLengthY;
                IsYShowGrid = trendChartScaleInfoDto.IsYShowGrid;
                YGridColor = trendChartScaleInfoDto.YGridColor;
                YGridWidth = trendChartScaleInfoDto.YGridWidth;
                YGridType = DashStyleTypeExtension.FromDto(trendChartScaleInfoDto.YGridType);
                IsUseFlagY = trendChartScaleInfoDto.IsUseFlagY;
                Interge = trendChartScaleInfoDto.Interge;
                Decimal = trendChartScaleInfoDto.Decimal;

                if (trendChartScaleInfoDto.FontInfoY != null)
                {
                    FontInfoY = FontInfo.FetchAsChild(trendChartScaleInfoDto.FontInfoY);
                }

                YScaleValueType = TrendChartYScaleValueTypeExtension.FromDto(trendChartScaleInfoDto.YScaleValueType);
                ChannelValue = trendChartScaleInfoDto.ChannelValue;
                ChannelMaxValue = trendChartScaleInfoDto.ChannelMaxValue;
                ChannelMaxValueType = NumberTypeExtension.FromDto(trendChartScaleInfoDto.ChannelMaxValueType);
                ChannelDataType = DataTypeExtension.FromDto(trendChartScaleInfoDto.ChannelDataType);
                ChannelMinValue = trendChartScaleInfoDto.ChannelMinValue;
                ChannelMinValueType = NumberTypeExtension.FromDto(trendChartScaleInfoDto.ChannelMinValueType);

                // Minimum and Maximum are only loaded when present. A missing one stays null here,
                // and the Minimum rule reads both of them when the Y scale is on in Custom mode.
                if (trendChartScaleInfoDto.Minimum != null)
                {
                    Minimum = NumberInfo.FetchAsChild(trendChartScaleInfoDto.Minimum);
                }

                if (trendChartScaleInfoDto.Maximum != null)
                {
                    Maximum = NumberInfo.FetchAsChild(trendChartScaleInfoDto.Maximum);
                }

                ShowTime = trendChartScaleInfoDto.ShowTime;
                ShowDate = trendChartScaleInfoDto.ShowDate;

                DateFormat = DateFormatTypeExtension.FromDto(trendChartScaleInfoDto.DateFormat);
                DateSeparator = DateSeparatorTypeExtension.FromDto(trendChartScaleInfoDto.DateSeparator);

                IsLive = trendChartScaleInfoDto.IsLive;
                if (trendChartScaleInfoDto.LiveFontInfo != null)
                {
                    LiveFontInfo = FontInfo.FetchAsChild(trendChartScaleInfoDto.LiveFontInfo);
                }

                LiveShowTime = trendChartScaleInfoDto.LiveShowTime;
                LiveTimeFormat = TrendChartTimeFormatExtension.FromDto(trendChartScaleInfoDto.LiveTimeFormat);

                LiveShowDate = trendChartScaleInfoDto.LiveShowDate;
                LiveDateFormat = DateFormatTypeExtension.FromDto(trendChartScaleInfoDto.LiveDateFormat);
                LiveDateSeparator = DateSeparatorTypeExtension.FromDto(trendChartScaleInfoDto.LiveDateSeparator);
            }
        }

        /// <summary>
        /// Writes every setting into the given DTO. Child DTOs are created only when absent and are
        /// otherwise filled in place; a null child on this object leaves the DTO's child as it was.
        /// </summary>
        public void Save(TrendChartScaleInfoDto trendChartScaleInfoDto)
        {
            if (trendChartScaleInfoDto == null)
            {
                throw new ArgumentNullException("trendChartScaleInfoDto");
            }

            trendChartScaleInfoDto.IsBackgroundColor = IsBackgroundColor;
            trendChartScaleInfoDto.BackgroundColor = BackgroundColor;
            trendChartScaleInfoDto.IsScaleAeraColor = IsScaleAeraColor;
            trendChartScaleInfoDto.ScaleAeraColor = ScaleAeraColor;
            trendChartScaleInfoDto.IsScaleX = IsScaleX;
            trendChartScaleInfoDto.MainScaleBisectionX = MainScaleBisectionX;
            trendChartScaleInfoDto.MainScaleLengthX = MainScaleLengthX;
            trendChartScaleInfoDto.ScaleXColor = ScaleXColor;
            trendChartScaleInfoDto.IsUseSubScaleX = IsUseSubScaleX;
            trendChartScaleInfoDto.SubScaleBitsectionX = SubScaleBitsectionX;
            trendChartScaleInfoDto.SubScaleLengthX = SubScaleLengthX;
            trendChartScaleInfoDto.IsXShowGrid = IsXShowGrid;
            trendChartScaleInfoDto.XGridColor = XGridColor;
            trendChartScaleInfoDto.XGridWidth = XGridWidth;
            trendChartScaleInfoDto.XGridType = DashStyleTypeExtension.ToDto(XGridType);
            trendChartScaleInfoDto.IsUseFlagX = IsUseFlagX;

            // Writing into an existing FontInfoDto rather than replacing it keeps the DTO instance
            // that the caller already holds.
            if (FontInfoX != null)
            {
                if (trendChartScaleInfoDto.FontInfoX == null)
                {
                    trendChartScaleInfoDto.FontInfoX = new FontInfoDto();
                }

                FontInfoX.Save(trendChartScaleInfoDto.FontInfoX);
            }

            trendChartScaleInfoDto.XScaleValueType = TrendChartXScaleValueTypeExtension.ToDto(XScaleValueType);
            trendChartScaleInfoDto.TimeScaleFormat = TrendChartTimeFormatExtension.ToDto(TimeScaleFormat);
            trendChartScaleInfoDto.IsScaleY = IsScaleY;
            trendChartScaleInfoDto.MainScaleBisectionY = MainScaleBisectionY;
            trendChartScaleInfoDto.MainScaleLengthY = MainScaleLengthY;
            trendChartScaleInfoDto.ScaleYColor = ScaleYColor;
            trendChartScaleInfoDto.IsUseSubScaleY = IsUseSubScaleY;
            trendChartScaleInfoDto.SubScaleBitsectionY = SubScaleBitsectionY;
            trendChartScaleInfoDto.SubScaleLengthY = SubScaleLengthY;
            trendChartScaleInfoDto.IsYShowGrid = IsYShowGrid;
            trendChartScaleInfoDto.YGridColor = YGridColor;
            trendChartScaleInfoDto.YGridWidth = YGridWidth;
            trendChartScaleInfoDto.YGridType = DashStyleTypeExtension.ToDto(YGridType);
            trendChartScaleInfoDto.IsUseFlagY = IsUseFlagY;
            trendChartScaleInfoDto.Interge = Interge;
            trendChartScaleInfoDto.Decimal = Decimal;

            if (FontInfoY != null)
            {
                if (trendChartScaleInfoDto.FontInfoY == null)
                {
                    trendChartScaleInfoDto.FontInfoY = new FontInfoDto();
                }

                FontInfoY.Save(trendChartScaleInfoDto.FontInfoY);
            }

            trendChartScaleInfoDto.YScaleValueType = TrendChartYScaleValueTypeExtension.ToDto(YScaleValueType);
            trendChartScaleInfoDto.ChannelValue = ChannelValue;
            trendChartScaleInfoDto.ChannelMaxValue = ChannelMaxValue;
            trendChartScaleInfoDto.ChannelMaxValueType = NumberTypeExtension.ToDto(ChannelMaxValueType);
            trendChartScaleInfoDto.ChannelDataType = DataTypeExtension.ToDto(ChannelDataType);
            trendChartScaleInfoDto.ChannelMinValue = ChannelMinValue;
            trendChartScaleInfoDto.ChannelMinValueType = NumberTypeExtension.ToDto(ChannelMinValueType);

            if (Minimum != null)
            {
                if (trendChartScaleInfoDto.Minimum == null)
                {
                    trendChartScaleInfoDto.Minimum = new NumberInfoDto();
                }

                Minimum.Save(trendChartScaleInfoDto.Minimum);
            }

            if (Maximum != null)
            {
                if (trendChartScaleInfoDto.Maximum == null)
                {
                    trendChartScaleInfoDto.Maximum = new NumberInfoDto();
                }

                Maximum.Save(trendChartScaleInfoDto.Maximum);
            }

            trendChartScaleInfoDto.ShowTime = ShowTime;
            trendChartScaleInfoDto.ShowDate = ShowDate;

            trendChartScaleInfoDto.DateFormat = DateFormatTypeExtension.ToDto(DateFormat);
            trendChartScaleInfoDto.DateSeparator = DateSeparatorTypeExtension.ToDto(DateSeparator);

            trendChartScaleInfoDto.IsLive = IsLive;
            if (LiveFontInfo != null)
            {
                if (trendChartScaleInfoDto.LiveFontInfo == null)
                {
                    trendChartScaleInfoDto.LiveFontInfo = new FontInfoDto();
                }

                LiveFontInfo.Save(trendChartScaleInfoDto.LiveFontInfo);
            }

            trendChartScaleInfoDto.LiveShowTime = LiveShowTime;
            trendChartScaleInfoDto.LiveTimeFormat = TrendChartTimeFormatExtension.ToDto(LiveTimeFormat);

            trendChartScaleInfoDto.LiveShowDate = LiveShowDate;
            trendChartScaleInfoDto.LiveDateFormat = DateFormatTypeExtension.ToDto(LiveDateFormat);
            trendChartScaleInfoDto.LiveDateSeparator = DateSeparatorTypeExtension.ToDto(LiveDateSeparator);

            // The version stamp matches the highest upgrade step in Child_Fetch, so a record saved
            // here skips both upgrade blocks when loaded again. Adding a stored field needs a
            // higher number here and a matching upgrade step there.
            trendChartScaleInfoDto.Version = 2;
        }
    }
}
