/*
 * Holds the scale, grid, time-axis and live-label display settings of a disk curve and copies them
 * to and from DiskCurveScaleInfoDto. Load upgrades older DTOs in up to three cumulative version
 * steps by writing defaults into the DTO, then copies every field. Enum-typed values are converted
 * with FromDto, and font sub-models are loaded only when the DTO has them. Save copies everything
 * back with ToDto conversions, writes fonts into existing or new FontInfoDto objects, and marks
 * the DTO as version 3 so a reload skips every upgrade step.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Models.HMI;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart
{
    [Serializable]
    public class DiskCurveScaleModel : ModelBaseModel
    {
        #region Background

        /// <summary>
        /// Each flag and colour pair here and below is copied to and from the DTO field of the same
        /// name without any check.
        /// </summary>
        public bool IsBackgroundColor { get; set; }
        public string BackgroundColor { get; set; }

        #endregion Background

        #region Scale Aera Color

        /// <summary>
        /// Save writes both of these to the DTO, while LoadCore reads only ScaleAeraColor from it.
        /// </summary>
        public bool IsScaleAeraColor { get; set; }
        public string ScaleAeraColor { get; set; }

        #endregion Scale Aera Color

        #region Y Scale

        public bool IsScaleY { get; set; }
        /// <summary>
        /// The Y main and sub scale counts and lengths are plain integers copied unchanged; no
        /// range is enforced in this class.
        /// </summary>
        public int MainScaleBisectionY { get; set; }
        public int MainScaleLengthY { get; set; }

        public string ScaleYColor { get; set; }

        public string ScaleTimeColor { get; set; }

        public bool IsUseSubScaleY { get; set; }
        public int SubScaleBitsectionY { get; set; }
        public int SubScaleLengthY { get; set; }

        /// <summary>
        /// The grid style is kept as DashStyleType here and converted with ToDto and FromDto at the
        /// DTO boundary.
        /// </summary>
        public bool IsYShowGrid { get; set; }
        public string YGridColor { get; set; }
        public double YGridWidth { get; set; }
        public DashStyleType YGridType { get; set; }

        public bool IsUseFlagY { get; set; }
        /// <summary>
        /// Interge and Decimal are copied unchanged to and from the DTO fields of the same names.
        /// </summary>
        public int Interge { get; set; }
        public int Decimal { get; set; }
        /// <summary>
        /// FontInfoY, FontInfoTime and LiveFontInfo stay null when the loaded DTO had no font, and
        /// Save then leaves the DTO's font as it was.
        /// </summary>
        public FontModel FontInfoY { get; set; }
        public TrendChartYScaleValueType YScaleValueType { get; set; }

        #endregion Y Scale

        #region Time Scale

        /// <summary>
        /// The time scale fields below are grouped in the same order in LoadCore and Save, so a new
        /// field needs a line in both.
        /// </summary>
        public bool UseTimeScale { get; set; }

        public FontModel FontInfoTime { get; set; }

        public string TimeScaleColor { get; set; }

        public bool UseFormats { get; set; }

        /// <summary>
        /// TimeFormat and DateFormat each sit beside a Use flag and a colour, and all three are
        /// stored independently.
        /// </summary>
        public bool UseTimeFormat { get; set; }

        public TimeFormat TimeFormat { get; set; }

        public string TimeFormatColor { get; set; }

        public bool UseDateFormat { get; set; }

        public DateFormat DateFormat { get; set; }

        public string DateFormatColor { get; set; }

        public bool IsUseFlagX { get; set; }

        /// <summary>
        /// A DTO below version 1 gets 5 here on load, and UseDateFormat is reset to false.
        /// </summary>
        public int TimeMainScale { get; set; }

        /// <summary>
        /// A DTO below version 2 loads with these live settings: IsLive, LiveShowTime and
        /// LiveShowDate false, a default font at size 8, Hour_Min_Sec, YYYYMMDD and the Line
        /// separator.
        /// </summary>
        public bool IsLive { get; set; }

        public FontModel LiveFontInfo { get; set; }

        public bool LiveShowDate { get; set; }

        public DateFormatType LiveDateFormat { get; set; }

        public DateSeparatorType LiveDateSeparator { get; set; }

        public bool LiveShowTime { get; set; }

        public TrendChartTimeFormat LiveTimeFormat { get; set; }

        /// <summary>
        /// A DTO below version 3 loads with the X sub scale switched on, a bisection of 1 and a
        /// length of 2.
        /// </summary>
        public bool IsUseSubScaleX { get; set; }
        public int SubScaleBitsectionX { get; set; }
        public int SubScaleLengthX { get; set; }

        /// <summary>
        /// A DTO below version 3 loads with HhYyyyMm and the Line separator here.
        /// </summary>
        public DateFormatType DateFormatType { get; set; }

        public DateSeparatorType DateSeparator { get; set; }

        #endregion Time Scale

        [NotNull]
        public static DiskCurveScaleModel Load([NotNull] DiskCurveScaleInfoDto diskCurveScaleInfoDto)
        {
            if (diskCurveScaleInfoDto == null) throw new ArgumentNullException(nameof(diskCurveScaleInfoDto));

            var model = new DiskCurveScaleModel();
            model.LoadCore(diskCurveScaleInfoDto);
            return model;
        }

        private void LoadCore(DiskCurveScaleInfoDto diskCurveScaleInfoDto)
        {
            // The checks are cumulative: a version 0 DTO runs all three blocks, a version 2 DTO
            // runs only the last one, and a version 3 DTO runs none.
            if (diskCurveScaleInfoDto.Version < 1)
            {
                // Defaults are written into the DTO itself rather than the model, so the copy
                // below reads them like stored values and the caller's DTO keeps them.
                diskCurveScaleInfoDto.TimeMainScale = 5;
                diskCurveScaleInfoDto.UseDateFormat = false;
            }

            if (diskCurveScaleInfoDto.Version < 2)
            {
                diskCurveScaleInfoDto.IsLive = false;
                // Any live font the old DTO carried is replaced by a new default font before its
                // size is set.
                diskCurveScaleInfoDto.LiveFontInfo = FontInfoDto.Default();
                diskCurveScaleInfoDto.LiveFontInfo.FontSize = 8;
                diskCurveScaleInfoDto.LiveShowTime = false;
                diskCurveScaleInfoDto.LiveTimeFormat = TrendChartTimeFormatDto.Hour_Min_Sec;
                diskCurveScaleInfoDto.LiveShowDate = false;
                diskCurveScaleInfoDto.LiveDateFormat = DateFormatTypeDto.YYYYMMDD;
                diskCurveScaleInfoDto.LiveDateSeparator = DateSeparatorDto.Line;
            }

            if (diskCurveScaleInfoDto.Version < 3)
            {
                diskCurveScaleInfoDto.DateFormatType = DateFormatTypeDto.HhYyyyMm;
                diskCurveScaleInfoDto.DateSeparator = DateSeparatorDto.Line;
                diskCurveScaleInfoDto.IsUseSubScaleX = true;
                diskCurveScaleInfoDto.SubScaleBitsectionX = 1;
                diskCurveScaleInfoDto.SubScaleLengthX = 2;
            }

            // From here on every field is copied one to one; order does not matter, because no
            // assignment depends on another.
            IsBackgroundColor = diskCurveScaleInfoDto.IsBackgroundColor;
            BackgroundColor = diskCurveScaleInfoDto.BackgroundColor;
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
            // FromDto maps each DTO enum to its model type; Save uses ToDto for the reverse
            // mapping.
            YGridType = diskCurveScaleInfoDto.YGridType.FromDto();

            IsUseFlagY = diskCurveScaleInfoDto.IsUseFlagY;
            Interge = diskCurveScaleInfoDto.Interge;
            Decimal = diskCurveScaleInfoDto.Decimal;
            // A font model is built only when the DTO carries one, otherwise the property stays
            // null.
            if (diskCurveScaleInfoDto.FontInfoY != null)
            { FontInfoY = FontModel.Load(diskCurveScaleInfoDto.FontInfoY); }

            YScaleValueType = diskCurveScaleInfoDto.YScaleValueType.FromDto();

            UseFormats = diskCurveScaleInfoDto.UseFormats;
            UseTimeScale = diskCurveScaleInfoDto.UseTimeScale;
            if (diskCurveScaleInfoDto.FontInfoTime != null)
            { FontInfoTime = FontModel.Load(diskCurveScaleInfoDto.FontInfoTime); }
            UseTimeFormat = diskCurveScaleInfoDto.UseTimeFormat;
            TimeFormat = diskCurveScaleInfoDto.TimeFormat.FromDto();
            UseDateFormat = diskCurveScaleInfoDto.UseDateFormat;
            DateFormat = diskCurveScaleInfoDto.DateFormat.FromDto();
            TimeScaleColor = diskCurveScaleInfoDto.TimeScaleColor;
            TimeFormatColor = diskCurveScaleInfoDto.TimeFormatColor;
            DateFormatColor = diskCurveScaleInfoDto.DateFormatColor;
            IsUseFlagX = diskCurveScaleInfoDto.IsUseFlagX;
            TimeMainScale = diskCurveScaleInfoDto.TimeMainScale;
            IsLive = diskCurveScaleInfoDto.IsLive;
            if (diskCurveScaleInfoDto.LiveFontInfo != null)
            { LiveFontInfo = FontModel.Load(diskCurveScaleInfoDto.LiveFontInfo); }
            LiveShowTime = diskCurveScaleInfoDto.LiveShowTime;
            LiveTimeFormat = diskCurveScaleInfoDto.LiveTimeFormat.FromDto();
            LiveShowDate = diskCurveScaleInfoDto.LiveShowDate;
            LiveDateFormat = diskCurveScaleInfoDto.LiveDateFormat.FromDto();
            LiveDateSeparator = diskCurveScaleInfoDto.LiveDateSeparator.FromDto();
            DateFormatType = diskCurveScaleInfoDto.DateFormatType.FromDto();
            DateSeparator = diskCurveScaleInfoDto.DateSeparator.FromDto();
            IsUseSubScaleX = diskCurveScaleInfoDto.IsUseSubScaleX;
            SubScaleBitsectionX = diskCurveScaleInfoDto.SubScaleBitsectionX;
            SubScaleLengthX = diskCurveScaleInfoDto.SubScaleLengthX;
        }

        /// <summary>
        /// Writes every field into the given DTO in place; the DTO's existing font objects are kept
        /// and filled.
        /// </summary>
        public void Save(DiskCurveScaleInfoDto diskCurveScaleInfoDto)
        {
            if (diskCurveScaleInfoDto == null) throw new ArgumentNullException(nameof(diskCurveScaleInfoDto));

            diskCurveScaleInfoDto.IsBackgroundColor = IsBackgroundColor;
            diskCurveScaleInfoDto.BackgroundColor = BackgroundColor;

            diskCurveScaleInfoDto.IsScaleAeraColor = IsScaleAeraColor;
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
            diskCurveScaleInfoDto.YGridType = YGridType.ToDto();

            diskCurveScaleInfoDto.IsUseFlagY = IsUseFlagY;
            diskCurveScaleInfoDto.Interge = Interge;
            diskCurveScaleInfoDto.Decimal = Decimal;
            // An existing FontInfoDto is reused so only its values change; one is created when the
            // DTO has none.
            if (FontInfoY != null)
            {
                if (diskCurveScaleInfoDto.FontInfoY == null)
                {
                    diskCurveScaleInfoDto.FontInfoY = new FontInfoDto();
                }
                FontInfoY.Save(diskCurveScaleInfoDto.FontInfoY);
            }

            diskCurveScaleInfoDto.YScaleValueType = YScaleValueType.ToDto();

            diskCurveScaleInfoDto.UseFormats = UseFormats;
            diskCurveScaleInfoDto.UseTimeScale = UseTimeScale;
            if (FontInfoTime != null)
            {
                if (diskCurveScaleInfoDto.FontInfoTime == null)
                {
                    diskCurveScaleInfoDto.FontInfoTime = new FontInfoDto();
                }
                FontInfoTime.Save(diskCurveScaleInfoDto.FontInfoTime);
            }

            diskCurveScaleInfoDto.UseTimeFormat = UseTimeFormat;
            diskCurveScaleInfoDto.TimeFormat = TimeFormat.ToDto();
            diskCurveScaleInfoDto.UseDateFormat = UseDateFormat;
            diskCurveScaleInfoDto.DateFormat = DateFormat.ToDto();

            diskCurveScaleInfoDto.TimeScaleColor = TimeScaleColor;
            diskCurveScaleInfoDto.TimeFormatColor = TimeFormatColor;
            diskCurveScaleInfoDto.DateFormatColor = DateFormatColor;
            diskCurveScaleInfoDto.IsUseFlagX = IsUseFlagX;
            diskCurveScaleInfoDto.TimeMainScale = TimeMainScale;

            diskCurveScaleInfoDto.IsLive = IsLive;
            if (LiveFontInfo != null)
            {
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
            diskCurveScaleInfoDto.DateFormatType = DateFormatType.ToDto();
            diskCurveScaleInfoDto.DateSeparator = DateSeparator.ToDto();
            diskCurveScaleInfoDto.IsUseSubScaleX = IsUseSubScaleX;
            diskCurveScaleInfoDto.SubScaleBitsectionX = SubScaleBitsectionX;
            diskCurveScaleInfoDto.SubScaleLengthX = SubScaleLengthX;

            // Version 3 is the highest upgrade step LoadCore knows, so a reloaded DTO skips every
            // default block.
            diskCurveScaleInfoDto.Version = 3;
        }
    }
}
