/*
 * Holds a trend chart scale's settings: background and scale-area colors, X and Y axis ticks,
 * grids, labels and fonts, the source of the Y range, and date and time display for the normal and
 * live views. Load builds a model from a TrendChartScaleInfoDto after first upgrading an older DTO
 * in place. Save writes every setting back into a caller's DTO and stamps it as version 2. The
 * version numbers in LoadCore and Save have to agree, or reloaded data would be upgraded again or
 * left un-upgraded. Minimum and Maximum are also exposed through ITrendChartScaleModel as
 * INumberModel.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Number;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale
{
    [Serializable]
    public class TrendChartScaleModel : ModelBaseModel, ITrendChartScaleModel
    {
        #region Properties

        /// <summary>
        /// Each on/off flag and its value, such as IsBackgroundColor and BackgroundColor, are
        /// copied separately by Load and Save; colors are kept as strings and passed through
        /// unchanged.
        /// </summary>
        public bool IsBackgroundColor { get; set; }

        public string BackgroundColor { get; set; }

        public bool IsScaleAeraColor { get; set; }

        public string ScaleAeraColor { get; set; }

        //X轴
        public bool IsScaleX { get; set; }

        /// <summary>
        /// Tick counts and lengths are plain values with no range check here; Load and Save copy
        /// them unchanged.
        /// </summary>
        public int MainScaleBisectionX { get; set; }

        public int MainScaleLengthX { get; set; }

        public string ScaleXColor { get; set; }

        public bool IsUseSubScaleX { get; set; }

        public int SubScaleBitsectionX { get; set; }

        public int SubScaleLengthX { get; set; }

        public bool IsXShowGrid { get; set; }

        public string XGridColor { get; set; }

        public double XGridWidth { get; set; }

        /// <summary>
        /// Enum settings like this one go through FromDto when loading and ToDto when saving,
        /// instead of storing the DTO's own type.
        /// </summary>
        public DashStyleType XGridType { get; set; }

        public bool IsUseFlagX { get; set; }

        /// <summary>
        /// Stays null when the loaded DTO had no X font; Save then writes nothing, so the DTO keeps
        /// whatever font it already had.
        /// </summary>
        public FontModel FontInfoX { get; set; }

        /// <summary>
        /// For DTOs below version 1, UseTime here makes LoadCore turn ShowTime on before copying.
        /// </summary>
        public TrendChartXScaleValueType XScaleValueType { get; set; }

        public TrendChartTimeFormat TimeScaleFormat { get; set; }

        //Y轴

        public bool IsScaleY { get; set; }

        /// <summary>
        /// Y axis settings mirror the X axis ones and follow the same copy rules.
        /// </summary>
        public int MainScaleBisectionY { get; set; }

        public int MainScaleLengthY { get; set; }

        public string ScaleYColor { get; set; }

        public bool IsUseSubScaleY { get; set; }

        public int SubScaleBitsectionY { get; set; }

        public int SubScaleLengthY { get; set; }

        public bool IsYShowGrid { get; set; }

        public string YGridColor { get; set; }

        public double YGridWidth { get; set; }

        public DashStyleType YGridType { get; set; }

        public bool IsUseFlagY { get; set; }

        public int Interge { get; set; }

        public int Decimal { get; set; }

        public FontModel FontInfoY { get; set; }

        /// <summary>
        /// Custom makes Minimum and Maximum the active bounds; Channel makes ChannelValue active.
        /// The checker's bound-clash and channel checks, and the location manager, use these modes
        /// only while IsScaleY is true.
        /// </summary>
        public TrendChartYScaleValueType YScaleValueType { get; set; }

        /// <summary>
        /// A 1-based channel number. The checker rejects values below 1, compares it with the
        /// sample's channel count, matches it to a Configures entry Id and reads channel
        /// ChannelValue - 1.
        /// </summary>
        public int ChannelValue { get; set; }

        public double ChannelMaxValue { get; set; }

        public NumberType ChannelMaxValueType { get; set; }

        public DataType ChannelDataType { get; set; }

        public double ChannelMinValue { get; set; }

        public NumberType ChannelMinValueType { get; set; }

        /// <summary>
        /// Null when the loaded DTO had no Minimum; Save then leaves the DTO's Minimum as it was.
        /// Maximum follows the same rule.
        /// </summary>
        public NumberModel Minimum { get; set; }

        public NumberModel Maximum { get; set; }

        /// <summary>
        /// For DTOs below version 1, this becomes YYMMDD whatever the DTO held, and DateSeparator
        /// becomes Line.
        /// </summary>
        public DateFormatType DateFormat { get; set; }

        public DateSeparator DateSeparator { get; set; }

        public bool ShowDate { get; set; }

        public bool ShowTime { get; set; }

        //在线显示日期格式设置
        public bool IsLive { get; set; }

        /// <summary>
        /// For DTOs below version 2, this starts from FontInfoDto.Default() with its size set to 8.
        /// </summary>
        public FontModel LiveFontInfo { get; set; }

        /// <summary>
        /// For DTOs below version 2, live date and time are off, with Hour_Min_Sec, YYYYMMDD and
        /// Line as their formats.
        /// </summary>
        public bool LiveShowDate { get; set; }

        public DateFormatType LiveDateFormat { get; set; }

        public DateSeparatorType LiveDateSeparator { get; set; }

        public bool LiveShowTime { get; set; }

        public TrendChartTimeFormat LiveTimeFormat { get; set; }

        #endregion

        #region ITrendChartScaleModel Members
        /// <summary>
        /// Gives interface callers the same NumberModel instance typed as INumberModel; the
        /// interface member has only a getter, so a bound is replaced through the class property.
        /// </summary>
        FenviDor.Hmi.Number.INumberModel ITrendChartScaleModel.Minimum
        {
            get { return Minimum; }
        }

        FenviDor.Hmi.Number.INumberModel ITrendChartScaleModel.Maximum
        {
            get { return Maximum; }
        }
        #endregion

        /// <summary>
        /// Always returns a new model, and a null DTO throws ArgumentNullException. The DTO passed
        /// in can change, because the upgrade steps write into it.
        /// </summary>
        [NotNull]
        public static TrendChartScaleModel Load(TrendChartScaleInfoDto trendChartScaleInfoDto)
        {
            if (trendChartScaleInfoDto == null)
                throw new ArgumentNullException("trendChartScaleInfoDto");
            var model = new TrendChartScaleModel();
            model.LoadCore(trendChartScaleInfoDto);
            return model;
        }

        /// <summary>
        /// First upgrades an old DTO by writing defaults into it, then copies every field. A
        /// version 0 DTO runs both upgrade blocks, a version 1 DTO only the second, and a version 2
        /// DTO neither.
        /// </summary>
        void LoadCore(TrendChartScaleInfoDto trendChartScaleInfoDto)
        {
            #region 兼容旧版

            // Version 0 data: a time-based X axis keeps showing time, and the date format and
            // separator are forced to fixed values.
            if (trendChartScaleInfoDto.Version < 1)
            {
                if (trendChartScaleInfoDto.XScaleValueType == TrendChartXScaleValueTypeDto.UseTime)
                {
                    trendChartScaleInfoDto.ShowTime = true;
                }
                trendChartScaleInfoDto.DateFormat = DateFormatTypeDto.YYMMDD;

                trendChartScaleInfoDto.DateSeparator = DateSeparatorDto.Line;
            }
            // Below version 2, every live-view setting is reset to a fixed default, overwriting
            // what the DTO held.
            if (trendChartScaleInfoDto.Version < 2)
            {
                trendChartScaleInfoDto.IsLive = false;
                trendChartScaleInfoDto.LiveFontInfo = FontInfoDto.Default();
                trendChartScaleInfoDto.LiveFontInfo.FontSize = 8;
                trendChartScaleInfoDto.LiveShowTime = false;
                trendChartScaleInfoDto.LiveTimeFormat = TrendChartTimeFormatDto.Hour_Min_Sec;
                trendChartScaleInfoDto.LiveShowDate = false;
                trendChartScaleInfoDto.LiveDateFormat = DateFormatTypeDto.YYYYMMDD;
                trendChartScaleInfoDto.LiveDateSeparator = DateSeparatorDto.Line;
            }
            #endregion

            // From here each value comes straight from the possibly upgraded DTO.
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
            XGridType = trendChartScaleInfoDto.XGridType.FromDto();
            IsUseFlagX = trendChartScaleInfoDto.IsUseFlagX;
            // A missing font leaves FontInfoX null, because Load always starts from a new model.
            if (trendChartScaleInfoDto.FontInfoX != null)
                FontInfoX = FontModel.Load(trendChartScaleInfoDto.FontInfoX);
            XScaleValueType = trendChartScaleInfoDto.XScaleValueType.FromDto();
            TimeScaleFormat = trendChartScaleInfoDto.TimeScaleFormat.FromDto();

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
            YGridType = trendChartScaleInfoDto.YGridType.FromDto();
            IsUseFlagY = trendChartScaleInfoDto.IsUseFlagY;
            Interge = trendChartScaleInfoDto.Interge;
            Decimal = trendChartScaleInfoDto.Decimal;
            if (trendChartScaleInfoDto.FontInfoY != null)
                FontInfoY = FontModel.Load(trendChartScaleInfoDto.FontInfoY);
            YScaleValueType = trendChartScaleInfoDto.YScaleValueType.FromDto();
            ChannelValue = trendChartScaleInfoDto.ChannelValue;
            ChannelMaxValue = trendChartScaleInfoDto.ChannelMaxValue;
            ChannelMaxValueType = trendChartScaleInfoDto.ChannelMaxValueType.FromDto();
            ChannelDataType = trendChartScaleInfoDto.ChannelDataType.FromDto();
            ChannelMinValue = trendChartScaleInfoDto.ChannelMinValue;
            ChannelMinValueType = trendChartScaleInfoDto.ChannelMinValueType.FromDto();
            if (trendChartScaleInfoDto.Minimum != null)
                Minimum = NumberModel.Load(trendChartScaleInfoDto.Minimum);
            if (trendChartScaleInfoDto.Maximum != null)
                Maximum = NumberModel.Load(trendChartScaleInfoDto.Maximum);

            ShowTime = trendChartScaleInfoDto.ShowTime;
            ShowDate = trendChartScaleInfoDto.ShowDate;
            DateFormat = trendChartScaleInfoDto.DateFormat.FromDto();
            DateSeparator = trendChartScaleInfoDto.DateSeparator.FromDTO();

            //在线显示日期格式设置
            IsLive = trendChartScaleInfoDto.IsLive;
            if (trendChartScaleInfoDto.LiveFontInfo != null)
                LiveFontInfo = FontModel.Load(trendChartScaleInfoDto.LiveFontInfo);
            LiveShowTime = trendChartScaleInfoDto.LiveShowTime;
            LiveTimeFormat = trendChartScaleInfoDto.LiveTimeFormat.FromDto();
            LiveShowDate = trendChartScaleInfoDto.LiveShowDate;
            LiveDateFormat = trendChartScaleInfoDto.LiveDateFormat.FromDto();
            LiveDateSeparator = trendChartScaleInfoDto.LiveDateSeparator.FromDto();
        }

        /// <summary>
        /// Overwrites fields of a DTO the caller supplies instead of building a new one; a null DTO
        /// throws ArgumentNullException.
        /// </summary>
        public void Save(TrendChartScaleInfoDto trendChartScaleInfoDto)
        {
            if (trendChartScaleInfoDto == null)
                throw new ArgumentNullException("trendChartScaleInfoDto");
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
            trendChartScaleInfoDto.XGridType = XGridType.ToDto();
            trendChartScaleInfoDto.IsUseFlagX = IsUseFlagX;
            // Nested fonts and numbers reuse the DTO's existing object and create one only when it
            // is null.
            if (FontInfoX != null)
            {
                if (trendChartScaleInfoDto.FontInfoX == null)
                    trendChartScaleInfoDto.FontInfoX = new FontInfoDto();
                FontInfoX.Save(trendChartScaleInfoDto.FontInfoX);
            }

            trendChartScaleInfoDto.XScaleValueType = XScaleValueType.ToDto();
            trendChartScaleInfoDto.TimeScaleFormat = TimeScaleFormat.ToDto();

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
            trendChartScaleInfoDto.YGridType = YGridType.ToDto();
            trendChartScaleInfoDto.IsUseFlagY = IsUseFlagY;
            trendChartScaleInfoDto.Interge = Interge;
            trendChartScaleInfoDto.Decimal = Decimal;
            if (FontInfoY != null)
            {
                if (trendChartScaleInfoDto.FontInfoY == null)
                    trendChartScaleInfoDto.FontInfoY = new FontInfoDto();
                FontInfoY.Save(trendChartScaleInfoDto.FontInfoY);
            }

            trendChartScaleInfoDto.YScaleValueType = YScaleValueType.ToDto();
            trendChartScaleInfoDto.ChannelValue = ChannelValue;
            trendChartScaleInfoDto.ChannelMaxValue = ChannelMaxValue;
            trendChartScaleInfoDto.ChannelMaxValueType = ChannelMaxValueType.ToDto();
            trendChartScaleInfoDto.ChannelDataType = ChannelDataType.ToDto();
            trendChartScaleInfoDto.ChannelMinValue = ChannelMinValue;
            trendChartScaleInfoDto.ChannelMinValueType = ChannelMinValueType.ToDto();
            if (Minimum != null)
            {
                if (trendChartScaleInfoDto.Minimum == null)
                    trendChartScaleInfoDto.Minimum = new NumberInfoDto();
                Minimum.Save(trendChartScaleInfoDto.Minimum);
            }
            if (Maximum != null)
            {
                if (trendChartScaleInfoDto.Maximum == null)
                    trendChartScaleInfoDto.Maximum = new NumberInfoDto();
                Maximum.Save(trendChartScaleInfoDto.Maximum);
            }

            trendChartScaleInfoDto.ShowTime = ShowTime;
            trendChartScaleInfoDto.ShowDate = ShowDate;
            trendChartScaleInfoDto.DateFormat = DateFormat.ToDto();
            trendChartScaleInfoDto.DateSeparator = DateSeparator.ToDto();
            //在线显示日期格式设置
            trendChartScaleInfoDto.IsLive = IsLive;
            if (LiveFontInfo != null)
            {
                if (trendChartScaleInfoDto.LiveFontInfo == null)
                    trendChartScaleInfoDto.LiveFontInfo = new FontInfoDto();
                LiveFontInfo.Save(trendChartScaleInfoDto.LiveFontInfo);
            }
            trendChartScaleInfoDto.LiveShowTime = LiveShowTime;
            trendChartScaleInfoDto.LiveTimeFormat = LiveTimeFormat.ToDto();
            trendChartScaleInfoDto.LiveShowDate = LiveShowDate;
            trendChartScaleInfoDto.LiveDateFormat = LiveDateFormat.ToDto();
            trendChartScaleInfoDto.LiveDateSeparator = LiveDateSeparator.ToDto();

            // Written last as version 2, the highest version LoadCore upgrades to, so a reload
            // skips both upgrade blocks; any new upgrade block needs this number raised with it.
            trendChartScaleInfoDto.Version = 2;
        }

    }
}
