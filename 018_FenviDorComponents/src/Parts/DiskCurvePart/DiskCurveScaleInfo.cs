/*
 * Holds a disk curve chart's scale settings as a CSLA child object. It covers background and
 * scale-area colors, Y-axis ticks, grid, number format and font, time-axis ticks, fonts and
 * colors, time and date formats, and the live label's font and formats. A new instance comes from
 * CreateAsChild, which fills defaults in Child_Create. A stored one comes from FetchAsChild, whose
 * Child_Fetch first patches DTOs older than version 3 with defaults and then copies the DTO into
 * the properties. Save copies the properties back into a DTO and stamps it version 3, the level
 * Child_Fetch upgrades to.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Font;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using Csla;

namespace FenviDor.Components.Parts.DiskCurvePart {

    /// <summary>
    /// Marked serializable, as CSLA business objects must be for the data portal to move or clone
    /// them; the base type is given this class as its own type argument.
    /// </summary>
    [Serializable]
    public class DiskCurveScaleInfo : XmlModelBase<DiskCurveScaleInfo> {
		#region 属性
		/// <summary>
		/// Each setting pairs a static PropertyInfo, registered once per type from the lambda
		/// naming the property, with an instance accessor. GetProperty and SetProperty go through
		/// the CSLA field manager, so a set runs authorization and rule checks unless it happens
		/// inside BypassPropertyChecks.
		/// </summary>
		public static readonly PropertyInfo<bool> IsBackgroundColorProperty = RegisterProperty<bool>(c => c.IsBackgroundColor);
		///<summary>
		/// 背景颜色
		///</summary>
		public bool IsBackgroundColor
		{
			get { return GetProperty(IsBackgroundColorProperty); }
			set { SetProperty(IsBackgroundColorProperty, value); }
		}


		/// <summary>
		/// Colors are kept as plain strings with no parsing here; the defaults use both names such
		/// as Green and hex values such as #C5C5C5, so readers of these fields must accept either
		/// form.
		/// </summary>
		public static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);
		///<summary>
		/// 背景颜色
		///</summary>
		public string BackgroundColor
		{
			get { return GetProperty(BackgroundColorProperty); }
			set { SetProperty(BackgroundColorProperty, value); }
		}


		/// <summary>
		/// Child_Fetch and Save both force this flag to false. Only Child_Create or a direct set
		/// gives it another value, and no such value survives a save and reload.
		/// </summary>
		public static readonly PropertyInfo<bool> IsScaleAeraColorProperty = RegisterProperty<bool>(c => c.IsScaleAeraColor);
		///<summary>
		/// 区域颜色
		///</summary>
		public bool IsScaleAeraColor
		{
			get { return GetProperty(IsScaleAeraColorProperty); }
			set { SetProperty(IsScaleAeraColorProperty, value); }
		}


		/// <summary>
		/// Unlike its flag, this color is copied through Fetch and Save as stored; new objects
		/// start with #C5C5C5.
		/// </summary>
		public static readonly PropertyInfo<string> ScaleAeraColorProperty = RegisterProperty<string>(c => c.ScaleAeraColor);
		///<summary>
		/// 区域颜色
		///</summary>
		public string ScaleAeraColor
		{
			get { return GetProperty(ScaleAeraColorProperty); }
			set { SetProperty(ScaleAeraColorProperty, value); }
		}


		public static readonly PropertyInfo<bool> IsScaleYProperty = RegisterProperty<bool>(c => c.IsScaleY);
		///<summary>
		/// 刻度Y
		///</summary>
		public bool IsScaleY
		{
			get { return GetProperty(IsScaleYProperty); }
			set { SetProperty(IsScaleYProperty, value); }
		}


		/// <summary>
		/// New objects start with 5; this class adds no range check, so zero or negative counts
		/// pass through Fetch and Save unchanged.
		/// </summary>
		public static readonly PropertyInfo<int> MainScaleBisectionYProperty = RegisterProperty<int>(c => c.MainScaleBisectionY);
		///<summary>
		///主刻度等分数目
		///</summary>
		public int MainScaleBisectionY
		{
			get { return GetProperty(MainScaleBisectionYProperty); }
			set { SetProperty(MainScaleBisectionYProperty, value); }
		}


		/// <summary>
		/// Defaults to 12 for new objects, against 8 for the sub tick length, so main ticks start
		/// out longer.
		/// </summary>
		public static readonly PropertyInfo<int> MainScaleLengthYProperty = RegisterProperty<int>(c => c.MainScaleLengthY);
		///<summary>
		///主刻度长度
		///</summary>
		public int MainScaleLengthY
		{
			get { return GetProperty(MainScaleLengthYProperty); }
			set { SetProperty(MainScaleLengthYProperty, value); }
		}


		public static readonly PropertyInfo<string> ScaleYColorProperty = RegisterProperty<string>(c => c.ScaleYColor);
		///<summary>
		/// 刻度颜色
		///</summary>
		public string ScaleYColor
		{
			get { return GetProperty(ScaleYColorProperty); }
			set { SetProperty(ScaleYColorProperty, value); }
		}


		/// <summary>
		/// Separate from TimeScaleColor further down; the two default to Black and #C5C5C5 and are
		/// saved independently of each other.
		/// </summary>
		public static readonly PropertyInfo<string> ScaleTimeColorProperty = RegisterProperty<string>(c => c.ScaleTimeColor);
		///<summary>
		/// 刻度颜色
		///</summary>
		public string ScaleTimeColor
		{
			get { return GetProperty(ScaleTimeColorProperty); }
			set { SetProperty(ScaleTimeColorProperty, value); }
		}


		public static readonly PropertyInfo<bool> IsUseSubScaleYProperty = RegisterProperty<bool>(c => c.IsUseSubScaleY);
		/// <summary>
		/// 是否使用副刻度Y。
		/// </summary>
		public bool IsUseSubScaleY
		{
			get { return GetProperty(IsUseSubScaleYProperty); }
			set { SetProperty(IsUseSubScaleYProperty, value); }
		}


		/// <summary>
		/// Only the Y sub-tick count and length are defaulted in Child_Create (2 and 8); both are
		/// copied unchanged by Fetch and Save.
		/// </summary>
		public static readonly PropertyInfo<int> SubScaleBitsectionYProperty = RegisterProperty<int>(c => c.SubScaleBitsectionY);
		///<summary>
		///副刻度等分数目 
		///</summary>
		public int SubScaleBitsectionY
		{
			get { return GetProperty(SubScaleBitsectionYProperty); }
			set { SetProperty(SubScaleBitsectionYProperty, value); }
		}


		public static readonly PropertyInfo<int> SubScaleLengthYProperty = RegisterProperty<int>(c => c.SubScaleLengthY);
		///<summary>
		/// 副刻度长度
		///</summary>
		public int SubScaleLengthY
		{
			get { return GetProperty(SubScaleLengthYProperty); }
			set { SetProperty(SubScaleLengthYProperty, value); }
		}


		public static readonly PropertyInfo<bool> IsYShowGridProperty = RegisterProperty<bool>(c => c.IsYShowGrid);
		///<summary>
		/// Y网格
		///</summary>
		public bool IsYShowGrid
		{
			get { return GetProperty(IsYShowGridProperty); }
			set { SetProperty(IsYShowGridProperty, value); }
		}


		public static readonly PropertyInfo<string> YGridColorProperty = RegisterProperty<string>(c => c.YGridColor);
		///<summary>
		/// 显示刻度颜色
		///</summary>
		public string YGridColor
		{
			get { return GetProperty(YGridColorProperty); }
			set { SetProperty(YGridColorProperty, value); }
		}


		/// <summary>
		/// A double, unlike the int tick lengths; new objects start with 1.
		/// </summary>
		public static readonly PropertyInfo<double> YGridWidthProperty = RegisterProperty<double>(c => c.YGridWidth);
		///<summary>
		/// 宽度
		///</summary>
		public double YGridWidth
		{
			get { return GetProperty(YGridWidthProperty); }
			set { SetProperty(YGridWidthProperty, value); }
		}


		/// <summary>
		/// Grid line style; crosses the DTO boundary through ToDto and FromDto, and new objects
		/// start with Dash.
		/// </summary>
		public static readonly PropertyInfo<DashStyleType> YGridTypeProperty = RegisterProperty<DashStyleType>(c => c.YGridType);
		public DashStyleType YGridType
		{
			get { return GetProperty(YGridTypeProperty); }
			set { SetProperty(YGridTypeProperty, value); }
		}


		public static readonly PropertyInfo<bool> IsUseFlagYProperty = RegisterProperty<bool>(c => c.IsUseFlagY);
		///<summary>
		///是否使用格式 
		///</summary>
		public bool IsUseFlagY
		{
			get { return GetProperty(IsUseFlagYProperty); }
			set { SetProperty(IsUseFlagYProperty, value); }
		}


		/// <summary>
		/// New objects start with 3 integer digits.
		/// </summary>
		public static readonly PropertyInfo<int> IntergeProperty = RegisterProperty<int>(c => c.Interge);
		///<summary>
		/// 整数位数
		///</summary>
		public int Interge
		{
			get { return GetProperty(IntergeProperty); }
			set { SetProperty(IntergeProperty, value); }
		}


		/// <summary>
		/// Child_Create never sets this, so a new object starts with the int default of 0 decimal
		/// places beside 3 integer places.
		/// </summary>
		public static readonly PropertyInfo<int> DecimalProperty = RegisterProperty<int>(c => c.Decimal);
		///<summary>
		/// 小数点位数
		///</summary>
		public int Decimal
		{
			get { return GetProperty(DecimalProperty); }
			set { SetProperty(DecimalProperty, value); }
		}


		/// <summary>
		/// Child_Create and both branches of Child_Fetch always assign an instance, and Save calls
		/// FontInfoY.Save without a null check, so callers must not set this to null.
		/// </summary>
		public static readonly PropertyInfo<FontInfo> FontInfoYProperty = RegisterProperty<FontInfo>(c => c.FontInfoY);
		///<summary>
		/// 字体、字型、颜色
		///</summary>
		[NotNull]
		public FontInfo FontInfoY
		{
			get { return GetProperty(FontInfoYProperty); }
			set { SetProperty(FontInfoYProperty, value); }
		}


		/// <summary>
		/// New objects start with Channel; stored through ToDto and FromDto like the other enums.
		/// </summary>
		public static readonly PropertyInfo<TrendChartYScaleValueType> YScaleValueTypeProperty = RegisterProperty<TrendChartYScaleValueType>(c => c.YScaleValueType);
		///<summary>
		/// 刻度值显示类型
		///</summary>
		public TrendChartYScaleValueType YScaleValueType
		{
			get { return GetProperty(YScaleValueTypeProperty); }
			set { SetProperty(YScaleValueTypeProperty, value); }
		}


		public static readonly PropertyInfo<bool> UseTimeScaleProperty = RegisterProperty<bool>(c => c.UseTimeScale);
		///<summary>
		/// 显示时间刻度
		///</summary>
		public bool UseTimeScale
		{
			get { return GetProperty(UseTimeScaleProperty); }
			set { SetProperty(UseTimeScaleProperty, value); }
		}


		public static readonly PropertyInfo<FontInfo> FontInfoTimeProperty = RegisterProperty<FontInfo>(c => c.FontInfoTime);
		///<summary>
		///字体、字型、颜色
		///</summary>
		[NotNull]
		public FontInfo FontInfoTime
		{
			get { return GetProperty(FontInfoTimeProperty); }
			set { SetProperty(FontInfoTimeProperty, value); }
		}


		public static readonly PropertyInfo<string> TimeScaleColorProperty = RegisterProperty<string>(c => c.TimeScaleColor);
		///<summary>
		///时刻度颜色
		///</summary>
		public string TimeScaleColor
		{
			get { return GetProperty(TimeScaleColorProperty); }
			set { SetProperty(TimeScaleColorProperty, value); }
		}


        /// <summary>
        /// Defaults to true for new objects and is copied unchanged by Fetch and Save.
        /// </summary>
        public static readonly PropertyInfo<bool> UseFormatsProperty = RegisterProperty<bool>(c => c.UseFormats);
        ///<summary>
        ///是否使用时间或日期格式
        ///</summary>
        public bool UseFormats
        {
            get { return GetProperty(UseFormatsProperty); }
            set { SetProperty(UseFormatsProperty, value); }
        }


        public static readonly PropertyInfo<bool> UseTimeFormatProperty = RegisterProperty<bool>(c => c.UseTimeFormat);
		///<summary>
		/// 显示时间格式
		///</summary>
		public bool UseTimeFormat
		{
			get { return GetProperty(UseTimeFormatProperty); }
			set { SetProperty(UseTimeFormatProperty, value); }
		}


		public static readonly PropertyInfo<TimeFormat> TimeFormatProperty = RegisterProperty<TimeFormat>(c => c.TimeFormat);
		///<summary>
		/// 时间格式
		///</summary>
		public TimeFormat TimeFormat
		{
			get { return GetProperty(TimeFormatProperty); }
			set { SetProperty(TimeFormatProperty, value); }
		}


		public static readonly PropertyInfo<string> TimeFormatColorProperty = RegisterProperty<string>(c => c.TimeFormatColor);
		///<summary>
		/// 时间格式的颜色
		///</summary>
		public string TimeFormatColor
		{
			get { return GetProperty(TimeFormatColorProperty); }
			set { SetProperty(TimeFormatColorProperty, value); }
		}


		/// <summary>
		/// New objects start with true, while DTOs below version 1 are set to false before mapping.
		/// Save first writes false and later writes this value, so this value is what ends up
		/// stored.
		/// </summary>
		public static readonly PropertyInfo<bool> UseDateFormatProperty = RegisterProperty<bool>(c => c.UseDateFormat);
		///<summary>
		/// 显示日期格式
		///</summary>
		public bool UseDateFormat
		{
			get { return GetProperty(UseDateFormatProperty); }
			set { SetProperty(UseDateFormatProperty, value); }
		}


		public static readonly PropertyInfo<DateFormat> DateFormatProperty = RegisterProperty<DateFormat>(c => c.DateFormat);
		///<summary>
		/// 日期格式
		///</summary>
		public DateFormat DateFormat
		{
			get { return GetProperty(DateFormatProperty); }
			set { SetProperty(DateFormatProperty, value); }
		}


		public static readonly PropertyInfo<string> DateFormatColorProperty = RegisterProperty<string>(c => c.DateFormatColor);
		///<summary>
		/// 日期格式的颜色
		///</summary>
		public string DateFormatColor
		{
			get { return GetProperty(DateFormatColorProperty); }
			set { SetProperty(DateFormatColorProperty, value); }
		}


		public static readonly PropertyInfo<bool> IsUseFlagXProperty = RegisterProperty<bool>(c => c.IsUseFlagX);
		///<summary>
		///是否使用格式 
		///</summary>
		public bool IsUseFlagX
		{
			get { return GetProperty(IsUseFlagXProperty); }
			set { SetProperty(IsUseFlagXProperty, value); }
		}


		/// <summary>
		/// New objects start with 5, and DTOs below version 1 are reset to 5 before mapping
		/// whatever they held.
		/// </summary>
		public static readonly PropertyInfo<int> TimeMainScaleProperty = RegisterProperty<int>(c => c.TimeMainScale);
		///<summary>
		///主刻度等分数目
		///</summary>
		public int TimeMainScale
		{
			get { return GetProperty(TimeMainScaleProperty); }
			set { SetProperty(TimeMainScaleProperty, value); }
		}


		/// <summary>
		/// Child_Create never sets this, so new objects start false; DTOs below version 2 are
		/// forced to false.
		/// </summary>
		public static readonly PropertyInfo<bool> IsLiveProperty = RegisterProperty<bool>(c => c.IsLive);
		///<summary>
		/// 实时
		///</summary>
		public bool IsLive
		{
			get { return GetProperty(IsLiveProperty); }
			set { SetProperty(IsLiveProperty, value); }
		}



		/// <summary>
		/// Carries no NotNull mark: after Fetch it stays null when a version 2 or later DTO has no
		/// live font, and Save then leaves the DTO's live font as it was.
		/// </summary>
		public static readonly PropertyInfo<FontInfo> LiveFontInfoProperty = RegisterProperty<FontInfo>(c => c.LiveFontInfo);
		///<summary>
		/// 字体、字型、颜色
		///</summary>
		public FontInfo LiveFontInfo
		{
			get { return GetProperty(LiveFontInfoProperty); }
			set { SetProperty(LiveFontInfoProperty, value); }
		}


		public static readonly PropertyInfo<bool> LiveShowDateProperty = RegisterProperty<bool>(c => c.LiveShowDate);
		///<summary>
		/// 显示日期格式
		///</summary>
		public bool LiveShowDate
		{
			get { return GetProperty(LiveShowDateProperty); }
			set { SetProperty(LiveShowDateProperty, value); }
		}


		/// <summary>
		/// Uses the DateFormatType enum, the same type as the DateFormatType property below,
		/// whereas the older DateFormat property has its own DateFormat type.
		/// </summary>
		public static readonly PropertyInfo<DateFormatType> LiveDateFormatPorperty = RegisterProperty<DateFormatType>(c => c.LiveDateFormat);
		///<summary>
		/// 日期格式
		///</summary>
		public DateFormatType LiveDateFormat
		{
			get { return GetProperty(LiveDateFormatPorperty); }
			set { SetProperty(LiveDateFormatPorperty, value); }
		}


		public static readonly PropertyInfo<DateSeparatorType> LiveDateSeparatorProperty = RegisterProperty<DateSeparatorType>(c => c.LiveDateSeparator);
		///<summary>
		/// 日期分割符
		///</summary>
		public DateSeparatorType LiveDateSeparator
		{
			get { return GetProperty(LiveDateSeparatorProperty); }
			set { SetProperty(LiveDateSeparatorProperty, value); }
		}


		public static readonly PropertyInfo<bool> LiveShowTimeProperty = RegisterProperty<bool>(c => c.LiveShowTime);
		///<summary>
		/// 显示时间格式
		///</summary>
		public bool LiveShowTime
		{
			get { return GetProperty(LiveShowTimeProperty); }
			set { SetProperty(LiveShowTimeProperty, value); }
		}


		/// <summary>
		/// Uses TrendChartTimeFormat, a different type from the TimeFormat property; both new
		/// objects and upgraded DTOs get Hour_Min_Sec.
		/// </summary>
		public static readonly PropertyInfo<TrendChartTimeFormat> LiveTimeFormatProperty = RegisterProperty<TrendChartTimeFormat>(c => c.LiveTimeFormat);
		///<summary>
		/// 时间格式
		///</summary>
		public TrendChartTimeFormat LiveTimeFormat
		{
			get { return GetProperty(LiveTimeFormatProperty); }
			set { SetProperty(LiveTimeFormatProperty, value); }
		}


		public static readonly PropertyInfo<bool> IsUseSubScaleXProperty = RegisterProperty<bool>(c => c.IsUseSubScaleX);
		/// <summary>
		/// 是否使用副刻度X。
		/// </summary>
		public bool IsUseSubScaleX
		{
			get { return GetProperty(IsUseSubScaleXProperty); }
			set { SetProperty(IsUseSubScaleXProperty, value); }
		}


		/// <summary>
		/// Set to 1 both for new objects and for DTOs below version 3.
		/// </summary>
		public static readonly PropertyInfo<int> SubScaleBitsectionXProperty = RegisterProperty<int>(c => c.SubScaleBitsectionX);
		///<summary>
		///副刻度等分数目 
		///</summary>
		public int SubScaleBitsectionX
		{
			get { return GetProperty(SubScaleBitsectionXProperty); }
			set { SetProperty(SubScaleBitsectionXProperty, value); }
		}


		public static readonly PropertyInfo<int> SubScaleLengthXProperty = RegisterProperty<int>(c => c.SubScaleLengthX);
		///<summary>
		/// 副刻度长度
		///</summary>
		public int SubScaleLengthX
		{
			get { return GetProperty(SubScaleLengthXProperty); }
			set { SetProperty(SubScaleLengthXProperty, value); }
		}


		/// <summary>
		/// New objects start with YYYYMMDD, but DTOs below version 3 are given Normal instead, so a
		/// created and an upgraded object can differ here.
		/// </summary>
		public static readonly PropertyInfo<DateFormatType> DateFormatTypeProperty = RegisterProperty<DateFormatType>(c => c.DateFormatType);
		///<summary>
		/// 日期格式
		///</summary>
		public DateFormatType DateFormatType
		{
			get { return GetProperty(DateFormatTypeProperty); }
			set { SetProperty(DateFormatTypeProperty, value); }
		}


		/// <summary>
		/// SquigglyLine is the starting separator for new objects and for upgraded DTOs alike.
		/// </summary>
		public static readonly PropertyInfo<DateSeparatorType> DateSeparatorProperty = RegisterProperty<DateSeparatorType>(c => c.DateSeparator);
		///<summary>
		/// 日期分割符
		///</summary>
		public DateSeparatorType DateSeparator
		{
			get { return GetProperty(DateSeparatorProperty); }
			set { SetProperty(DateSeparatorProperty, value); }
		}

		#endregion

        #region 构造函数
        /// <summary>
        /// Private, so instances come only through the DataPortal factory methods below, which
        /// reach it by reflection.
        /// </summary>
        private DiskCurveScaleInfo() {
        }
        #endregion

        #region ChildCreate

        /// <summary>
        /// DataPortal.CreateChild builds the object and runs Child_Create on it, marking it as a
        /// child whose saving goes through its parent rather than on its own.
        /// </summary>
        [NotNull]
        public static DiskCurveScaleInfo CreateAsChild() {
            return DataPortal.CreateChild<DiskCurveScaleInfo>();
        }

        /// <summary>
        /// Fills the defaults inside BypassPropertyChecks so the many assignments skip
        /// authorization and rule checks.
        /// </summary>
        protected override void Child_Create() {
            using (BypassPropertyChecks) {
	            IsBackgroundColor = true;
	            BackgroundColor = "Green";

	            IsScaleAeraColor = false;
	            ScaleAeraColor = "#C5C5C5";

	            IsScaleY = true;
	            MainScaleBisectionY = 5;
	            MainScaleLengthY = 12;
	            ScaleYColor = "Black";
	            ScaleTimeColor = "Black";

	            IsUseSubScaleY = true;
	            SubScaleBitsectionY = 2;
	            SubScaleLengthY = 8;

	            IsYShowGrid = true;
	            YGridColor = "#C5C5C5";
	            YGridWidth = 1;
	            YGridType = DashStyleType.Dash;

	            IsUseFlagY = true;
	            Interge = 3;
	            // The font object must exist before its members are set. The same 8-point vector
	            // black setup is what Child_Fetch falls back to when a DTO has no Y or time font.
	            FontInfoY = FontInfo.CreateAsChild();
	            FontInfoY.FontSize = 8;
	            FontInfoY.FontType = FontType.Vector;
	            FontInfoY.FontColor = "Black";

	            YScaleValueType = TrendChartYScaleValueType.Channel;
                
                UseFormats = true;

	            UseTimeScale = true;
	            FontInfoTime = FontInfo.CreateAsChild();
	            FontInfoTime.FontSize = 8;
	            FontInfoTime.FontType = FontType.Vector;
	            FontInfoTime.FontColor = "Black";
	            UseTimeFormat = true;

	            TimeScaleColor = "#C5C5C5";

	            UseTimeFormat = true;
	            TimeFormat = TimeFormat.Hour_Min_Second;
	            TimeFormatColor = "Yellow";

	            UseDateFormat = true;
	            DateFormat = DateFormat.Year_Month_Date;
	            DateFormatColor = "Yellow";
				IsUseFlagX = true;
				TimeMainScale = 5;

				//实时曲线默认
	            LiveFontInfo = FontInfo.CreateAsChild();
	            // Only the size is set for the live font; its other members keep whatever
	            // FontInfo.CreateAsChild leaves.
	            LiveFontInfo.FontSize = 8d;
	            LiveShowTime = false;
	            LiveTimeFormat = TrendChartTimeFormat.Hour_Min_Sec;
	            LiveShowDate = false;
	            LiveDateFormat = DateFormatType.Short;
	            LiveDateSeparator = DateSeparatorType.SquigglyLine;

	            // 新版日期相关: a date the build lays out (as a new trend chart's scale starts), since UseDateFormat is on
	            DateFormatType = DateFormatType.YYYYMMDD;
	            DateSeparator = DateSeparatorType.SquigglyLine;

	            SubScaleBitsectionX = 1;
            }

            // Called after the using block has closed, so the base step runs with every default in
            // place and property checks restored.
            base.Child_Create();
        }
		#endregion

		#region ChildFetch
		/// <summary>
		/// Rejects a null DTO up front, then lets DataPortal.FetchChild construct the object and
		/// call Child_Fetch with the same DTO. If that DTO is older than version 3, it is also
		/// modified.
		/// </summary>
		[NotNull]
		public static DiskCurveScaleInfo FetchAsChild([NotNull] DiskCurveScaleInfoDto diskCurveScaleInfoDto) {
			if(diskCurveScaleInfoDto == null)
				throw new ArgumentNullException("diskCurveScaleInfoDto");

			return DataPortal.FetchChild<DiskCurveScaleInfo>(diskCurveScaleInfoDto);
		}

		/// <summary>
		/// Reached by DataPortal.FetchChild through reflection, so its parameter type must match
		/// what FetchAsChild passes. It works in two stages: it fills defaults for fields that
		/// older DTO versions lack, then maps the DTO into the properties.
		/// </summary>
		[UsedImplicitly, System.Reflection.Obfuscation]
		private void Child_Fetch([NotNull] DiskCurveScaleInfoDto diskCurveScaleInfoDto) {
			// The version checks are cumulative, since each block tests Version below its own
			// level. A version 0 DTO gets all three sets of defaults, a version 2 DTO only the
			// third, and a version 3 DTO none. The blocks overwrite fields on the caller's DTO
			// before the mapping reads them, but leave Version itself unchanged.
			if(diskCurveScaleInfoDto == null)
				throw new ArgumentNullException("diskCurveScaleInfoDto");

			//---------------------------------------缺省值兼容--------------------------------------//

			// 版本升级补充的默认属性 1
			if (diskCurveScaleInfoDto.Version < 1)
			{
				// 主刻度间隔
				diskCurveScaleInfoDto.TimeMainScale = 5;
				// 显示日期格式
				diskCurveScaleInfoDto.UseDateFormat = false;
			}

			// 版本升级补充的默认属性 2
			if (diskCurveScaleInfoDto.Version < 2)
			{
				// 实时
				diskCurveScaleInfoDto.IsLive = false;
				// 实时标签字体
				diskCurveScaleInfoDto.LiveFontInfo = FontInfoDto.Default();
				// Set after FontInfoDto.Default so the upgraded live label is 8 points whatever
				// size Default returns.
				diskCurveScaleInfoDto.LiveFontInfo.FontSize = 8d;
				// 实时显示时间
				diskCurveScaleInfoDto.LiveShowTime = false;
				// 实时时间格式
				diskCurveScaleInfoDto.LiveTimeFormat = TrendChartTimeFormatDto.Hour_Min_Sec;
				// 实时显示日期
				diskCurveScaleInfoDto.LiveShowDate = false;
				// 实时显示日期格式
				diskCurveScaleInfoDto.LiveDateFormat = DateFormatTypeDto.Short;
				// 实时显示日期分隔符格式
				diskCurveScaleInfoDto.LiveDateSeparator = DateSeparatorDto.SquigglyLine;
			}

			// 版本升级补充的默认属性 3
			if (diskCurveScaleInfoDto.Version < 3)
			{
				// 日期格式
				diskCurveScaleInfoDto.DateFormatType = DateFormatTypeDto.Normal;
				// 日期分隔符格式
				diskCurveScaleInfoDto.DateSeparator = DateSeparatorDto.SquigglyLine;
				// 是否使用副刻度--x
				diskCurveScaleInfoDto.IsUseSubScaleX = true;
				// 副刻度等分数目--x
				diskCurveScaleInfoDto.SubScaleBitsectionX = 1;
				// 副刻度长度--x
				diskCurveScaleInfoDto.SubScaleLengthX = 2;
			}


			//---------------------------------------ORM映射--------------------------------------//

			using (BypassPropertyChecks) {
				// Copies the possibly upgraded DTO into the properties; enum fields go through
				// FromDto and nested fonts through FontInfo.FetchAsChild.
				IsBackgroundColor = diskCurveScaleInfoDto.IsBackgroundColor;
				BackgroundColor = diskCurveScaleInfoDto.BackgroundColor;
				// Ignores the DTO's flag and always loads false, matching Save, which also writes
				// false.
				IsScaleAeraColor = false;
				ScaleAeraColor = diskCurveScaleInfoDto.ScaleAeraColor;
				IsScaleY = diskCurveScaleInfoDto.IsScaleY;
				MainScaleBisectionY = diskCurveScaleInfoDto.MainScaleBisectionY;
				MainScaleLengthY = diskCurveScaleInfoDto.MainScaleLengthY;
				ScaleYColor = diskCurveScaleInfoDto.ScaleYColor;
				ScaleTimeColor = diskCurveScaleInfoDto.ScaleTimeColor;
				IsUseSubScaleY = diskCurveScaleInfoDto.IsUseSubScaleY;
				SubScaleBitsectionY = diskCurveScaleInfoDto.SubScaleBitsectionY;
				SubScaleLengthY = diskCurveScaleInfoDto.SubScaleLengthY;
				IsYShowGrid = diskCurveScaleInfoDto.IsYShowGrid;
				YGridColor = diskCurveScaleInfoDto.YGridColor;
				YGridWidth = diskCurveScaleInfoDto.YGridWidth;
				// FromDto converts the DTO's enum form to the model's DashStyleType.
				YGridType = diskCurveScaleInfoDto.YGridType.FromDto();
				IsUseFlagY = diskCurveScaleInfoDto.IsUseFlagY;
				Interge = diskCurveScaleInfoDto.Interge;
				Decimal = diskCurveScaleInfoDto.Decimal;
				//FontInfoY是一个标量的包含值的对象。
				if (diskCurveScaleInfoDto.FontInfoY != null) {
					// A present font DTO becomes a nested child object; a missing one gets the
					// same 8-point vector black font Child_Create builds, so FontInfoY is never
					// left null.
					FontInfoY = FontInfo.FetchAsChild(diskCurveScaleInfoDto.FontInfoY);
				} else {
					FontInfoY = FontInfo.CreateAsChild();
					FontInfoY.FontSize = 8;
					FontInfoY.FontType = FontType.Vector;
					FontInfoY.FontColor = "Black";
				}

				YScaleValueType = diskCurveScaleInfoDto.YScaleValueType.FromDto();
				UseFormats = diskCurveScaleInfoDto.UseFormats;
				UseTimeScale = diskCurveScaleInfoDto.UseTimeScale;
				//FontInfoTime是一个标量的包含值的对象。
				if (diskCurveScaleInfoDto.FontInfoTime != null) {
					FontInfoTime = FontInfo.FetchAsChild(diskCurveScaleInfoDto.FontInfoTime);
				} else {
					FontInfoTime = FontInfo.CreateAsChild();
					FontInfoTime.FontSize = 8;
					FontInfoTime.FontType = FontType.Vector;
					FontInfoTime.FontColor = "Black";
				}

				TimeScaleColor = diskCurveScaleInfoDto.TimeScaleColor;
				UseTimeFormat = diskCurveScaleInfoDto.UseTimeFormat;
				TimeFormatColor = diskCurveScaleInfoDto.TimeFormatColor;
				TimeFormat = diskCurveScaleInfoDto.TimeFormat.FromDto();
				UseDateFormat = diskCurveScaleInfoDto.UseDateFormat;
				DateFormat = diskCurveScaleInfoDto.DateFormat.FromDto();
				DateFormatColor = diskCurveScaleInfoDto.DateFormatColor;
				IsUseFlagX = diskCurveScaleInfoDto.IsUseFlagX;
				TimeMainScale = diskCurveScaleInfoDto.TimeMainScale;

				// IsLive is copied as stored; for DTOs below version 2 it was already forced to
				// false above.
				IsLive = diskCurveScaleInfoDto.IsLive;
				if (diskCurveScaleInfoDto.LiveFontInfo != null)
				{
					// Only fetched when the DTO carries a live font. Otherwise the property is not
					// assigned here and stays null.
					LiveFontInfo = FontInfo.FetchAsChild(diskCurveScaleInfoDto.LiveFontInfo);
				}
				LiveShowTime = diskCurveScaleInfoDto.LiveShowTime;
				LiveTimeFormat = diskCurveScaleInfoDto.LiveTimeFormat.FromDto();
				LiveShowDate = diskCurveScaleInfoDto.LiveShowDate;
				LiveDateFormat = diskCurveScaleInfoDto.LiveDateFormat.FromDto();
				LiveDateSeparator = diskCurveScaleInfoDto.LiveDateSeparator.FromDto();

				// 日期格式
				DateFormatType = diskCurveScaleInfoDto.DateFormatType.FromDto();
				DateSeparator = diskCurveScaleInfoDto.DateSeparator.FromDto();

				// 副刻度
				SubScaleBitsectionX = diskCurveScaleInfoDto.SubScaleBitsectionX;
			}
		}
		#endregion

		#region ChildSave
		/// <summary>
		/// Writes the state into a DTO the caller supplies and owns. Nested font DTOs already there
		/// are reused and overwritten, and new ones are created only where the slot is null. It
		/// ends by stamping Version 3, so the next Child_Fetch of this DTO skips every upgrade
		/// block.
		/// </summary>
		public void Save([NotNull] DiskCurveScaleInfoDto diskCurveScaleInfoDto) {
			if(diskCurveScaleInfoDto == null)
				throw new ArgumentNullException("diskCurveScaleInfoDto");

			diskCurveScaleInfoDto.IsBackgroundColor = IsBackgroundColor;
			diskCurveScaleInfoDto.BackgroundColor = BackgroundColor;
			// Always written as false regardless of the property, mirroring Child_Fetch.
			diskCurveScaleInfoDto.IsScaleAeraColor = false;
			diskCurveScaleInfoDto.ScaleAeraColor = ScaleAeraColor;
			diskCurveScaleInfoDto.IsScaleY = IsScaleY;
			diskCurveScaleInfoDto.MainScaleBisectionY = MainScaleBisectionY;
			diskCurveScaleInfoDto.MainScaleLengthY = MainScaleLengthY;
			diskCurveScaleInfoDto.ScaleYColor = ScaleYColor;
			diskCurveScaleInfoDto.ScaleTimeColor = ScaleTimeColor;
			diskCurveScaleInfoDto.IsUseSubScaleY = IsUseSubScaleY;
			diskCurveScaleInfoDto.SubScaleBitsectionY = SubScaleBitsectionY;
			diskCurveScaleInfoDto.SubScaleLengthY = SubScaleLengthY;
			diskCurveScaleInfoDto.IsYShowGrid = IsYShowGrid;
			diskCurveScaleInfoDto.YGridColor = YGridColor;
			diskCurveScaleInfoDto.YGridWidth = YGridWidth;
			// ToDto converts each model enum to its DTO counterpart, the reverse of the FromDto
			// calls in Child_Fetch.
			diskCurveScaleInfoDto.YGridType = YGridType.ToDto();
			diskCurveScaleInfoDto.IsUseFlagY = IsUseFlagY;
			diskCurveScaleInfoDto.Interge = Interge;
			diskCurveScaleInfoDto.Decimal = Decimal;

			//FontInfoY
			if (diskCurveScaleInfoDto.FontInfoY == null) {
				diskCurveScaleInfoDto.FontInfoY = new FontInfoDto();
			}
			// FontInfoY is used without a null check; Child_Create and both Child_Fetch branches
			// assign it.
			FontInfoY.Save(diskCurveScaleInfoDto.FontInfoY);

			diskCurveScaleInfoDto.YScaleValueType = YScaleValueType.ToDto();
			diskCurveScaleInfoDto.UseFormats = UseFormats;
			diskCurveScaleInfoDto.UseTimeScale = UseTimeScale;

			//FontInfoTime
			if (diskCurveScaleInfoDto.FontInfoTime == null) {
				diskCurveScaleInfoDto.FontInfoTime = new FontInfoDto();
			}
			FontInfoTime.Save(diskCurveScaleInfoDto.FontInfoTime);

			diskCurveScaleInfoDto.UseTimeFormat = UseTimeFormat;
			diskCurveScaleInfoDto.TimeFormat = TimeFormat.ToDto();
			diskCurveScaleInfoDto.DateFormat = DateFormat.ToDto();
			// Written false here and again further down from UseDateFormat; the later write
			// decides the stored value.
			diskCurveScaleInfoDto.UseDateFormat = false;
			diskCurveScaleInfoDto.TimeScaleColor = TimeScaleColor;
			diskCurveScaleInfoDto.TimeFormatColor = TimeFormatColor;
			diskCurveScaleInfoDto.DateFormatColor = DateFormatColor;
			diskCurveScaleInfoDto.IsUseFlagX = IsUseFlagX;
			diskCurveScaleInfoDto.TimeMainScale = TimeMainScale;

			//实时曲线默认
			diskCurveScaleInfoDto.IsLive = IsLive;
			//LiveFontInfo
			if (LiveFontInfo != null)
			{
				// With a null LiveFontInfo this whole step is skipped, so whatever live font the
				// DTO already held is kept, or it stays null.
				if (diskCurveScaleInfoDto.LiveFontInfo == null)
				{
					diskCurveScaleInfoDto.LiveFontInfo = new FontInfoDto();
				}
				LiveFontInfo.Save(diskCurveScaleInfoDto.LiveFontInfo);
			}
			diskCurveScaleInfoDto.LiveShowTime = LiveShowTime;
			diskCurveScaleInfoDto.LiveTimeFormat = LiveTimeFormat.ToDto();
			diskCurveScaleInfoDto.LiveShowDate = LiveShowDate;
			diskCurveScaleInfoDto.LiveDateFormat = LiveDateFormat.ToDto();
			diskCurveScaleInfoDto.LiveDateSeparator = LiveDateSeparator.ToDto();

			// 新版日期格式
			diskCurveScaleInfoDto.UseDateFormat = UseDateFormat;
			diskCurveScaleInfoDto.DateFormatType = DateFormatType.ToDto();
			// Written together with the version stamp that follows, so a reload treats
			// DateFormatType and DateSeparator as present and does not replace them with the
			// version 3 upgrade defaults.
			diskCurveScaleInfoDto.DateSeparator = DateSeparator.ToDto();

			// 副刻度
			diskCurveScaleInfoDto.SubScaleBitsectionX = SubScaleBitsectionX;
			// DTO版本
			diskCurveScaleInfoDto.Version = 3;
		}
		#endregion
	}
}
