/*
 * Holds the settings of a calendar-and-time part and copies them to and from a
 * CalendarAndTimeNormalInfoDto. The settings cover clock style, date and time formatting, analog
 * hand colours and sizes, focus, time zone and time-source register. Load is the public way to
 * build one from a DTO: it rejects null, creates an empty instance and has the private LoadCore
 * copy each member across. Save goes the other way, changing a DTO supplied by the caller in
 * place. Enum-typed members pass through FromDto/ToDto extension conversions, and the three nested
 * objects (font, position, register address) are handled by their own model classes only when
 * present.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历和时间普通模型
    /// </summary>
    [Serializable]
    public class CalendarAndTimeNormalModel : ModelBaseModel, ICalendarAndTimeNormalModel
    {
        /// <summary>
        /// 时钟显示类型
        /// </summary>
        public CalenderClocksType CalenderClocksType { get; set; }

        /// <summary>
        /// 允许设定字段
        /// </summary>
        public bool AllowSet { get; set; }

        /// <summary>
        /// 显示日期
        /// </summary>
        public bool ShowDate { get; set; }

        /// <summary>
        /// 日期类型
        /// </summary>
        public CalenderDateType CalenderDateType { get; set; }

        /// <summary>
        /// 日期分隔符
        /// </summary>
        public DateSeparator DateSeparator { get; set; }

        /// <summary>
        /// 显示四位年份
        /// </summary>
        public bool ShowFourYear { get; set; }

        /// <summary>
        /// 月日顺序
        /// </summary>
        public bool MonthDay { get; set; }

        /// <summary>
        /// 显示星期
        /// </summary>
        public bool ShowWeek { get; set; }

        /// <summary>
        /// 显示时间
        /// </summary>
        public bool ShowTime { get; set; }

        /// <summary>
        /// 是否使用12小时制
        /// </summary>
        public bool IsTweenth { get; set; }

        /// <summary>
        /// 特效文本
        /// </summary>
        public string EffactText { get; set; }

        /// <summary>
        /// 数字字体设定
        /// </summary>
        public FontModel NumericCharFont { get; set; }

        /// <summary>
        /// 中心点颜色
        /// </summary>
        public string CenterColor { get; set; }

        /// <summary>
        /// 中心点半径
        /// </summary>
        public int CenterRadius { get; set; }

        /// <summary>
        /// 时针颜色
        /// </summary>
        public string HourPinColor { get; set; }

        /// <summary>
        /// 时针长度
        /// </summary>
        public int HourPinLength { get; set; }

        /// <summary>
        /// 时针宽度
        /// </summary>
        public int HourPinWidth { get; set; }

        /// <summary>
        /// 分针颜色
        /// </summary>
        public string MinutePinColor { get; set; }

        /// <summary>
        /// 分针长度
        /// </summary>
        public int MinutePinLength { get; set; }

        /// <summary>
        /// 分针宽度
        /// </summary>
        public int MinutePinWidth { get; set; }

        /// <summary>
        /// 是否使用秒针
        /// </summary>
        public bool UseSecondPin { get; set; }

        /// <summary>
        /// 秒针颜色
        /// </summary>
        public string SecondPinColor { get; set; }

        /// <summary>
        /// 秒针长度
        /// </summary>
        public int SecondPinLength { get; set; }

        /// <summary>
        /// 秒针宽度
        /// </summary>
        public int SecondPinWidth { get; set; }

        /// <summary>
        /// 焦点顺序
        /// </summary>
        public int FocusOrder { get; set; }

        /// <summary>
        /// 是否获得焦点
        /// </summary>
        public bool IsFocus { get; set; }

        /// <summary>
        /// 是否显示焦点
        /// </summary>
        public bool IsFocusVisible { get; set; }

        /// <summary>
        /// 时间类型
        /// </summary>
        public CalenderTimeType CalenderTimeType { get; set; }

        /// <summary>
        /// 位置信息
        /// </summary>
        public GraphicsPositionModel Position { get; set; }

        /// <summary>
        /// 指针样式
        /// </summary>
        public int NeedleStyle { get; set; }

        /// <summary>
        /// 时区Id
        /// </summary>
        public string TimeZoneId { get; set; }

        /// <summary>
        /// 时间来源选择
        /// </summary>
        public CalenderTimeSourceType CalenderTimeSourceSelect { get; set; }

        /// <summary>
        /// PLC数据设定
        /// </summary>
        public AddressModel TimeSourceRegisterAddress { get; set; }

        /// <summary>
        /// Loads the specified calendar and time normal information dto.
        /// </summary>
        /// <param name="calendarAndTimeNormalInfoDto">The calendar and time normal information dto.</param>
        /// <returns>加载的对象</returns>
        [NotNull]
        public static CalendarAndTimeNormalModel Load(
            CalendarAndTimeNormalInfoDto calendarAndTimeNormalInfoDto)
        {
            // A null DTO is rejected here, so LoadCore can dereference its argument without checks
            // of its own.
            if (calendarAndTimeNormalInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeNormalInfoDto");
            }

            // The new instance has its nested models null and its value members at their defaults;
            // LoadCore then overwrites every member declared in this class except nested models
            // the DTO lacks.
            var calendarAndTimeNormalModel = new CalendarAndTimeNormalModel();
            calendarAndTimeNormalModel.LoadCore(calendarAndTimeNormalInfoDto);
            return calendarAndTimeNormalModel;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="calendarAndTimeNormalInfoDto">The calendar and time normal information dto.</param>
        private void LoadCore(CalendarAndTimeNormalInfoDto calendarAndTimeNormalInfoDto)
        {
            // Enum members go through FromDto extension conversions, and Save applies the matching
            // ToDto calls, so adding an enum value means both directions must handle it.
            CalenderClocksType = calendarAndTimeNormalInfoDto.CalenderClocksType.FromDto();
            TimeZoneId = calendarAndTimeNormalInfoDto.TimeZoneId;
            AllowSet = calendarAndTimeNormalInfoDto.AllowSet;
            // Several model members read DTO members with other spellings: ShowDate from ShowData,
            // CalenderDateType from CalenderDataType, DateSeparator from DataSeparator and
            // MonthDay from MouthDay. Save writes back to the same DTO names, so renaming either
            // side must keep these pairs aligned.
            ShowDate = calendarAndTimeNormalInfoDto.ShowData;
            CalenderDateType = calendarAndTimeNormalInfoDto.CalenderDataType.FromDto();
            // The separator uses the FromDTO extension, cased differently from the FromDto calls
            // around it, while Save converts it back with ToDto.
            DateSeparator = calendarAndTimeNormalInfoDto.DataSeparator.FromDTO();
            ShowFourYear = calendarAndTimeNormalInfoDto.ShowFourYear;
            MonthDay = calendarAndTimeNormalInfoDto.MouthDay;
            ShowWeek = calendarAndTimeNormalInfoDto.ShowWeek;
            ShowTime = calendarAndTimeNormalInfoDto.ShowTime;
            IsTweenth = calendarAndTimeNormalInfoDto.IsTweenth;
            EffactText = calendarAndTimeNormalInfoDto.EffactText;
            // Nested objects are built only when the DTO carries them. Because the instance is
            // new, a DTO without a font leaves NumericCharFont null, and anything reading it must
            // allow for that.
            if (calendarAndTimeNormalInfoDto.NumericCharFont != null)
            {
                NumericCharFont = FontModel.Load(calendarAndTimeNormalInfoDto.NumericCharFont);
            }
            CenterColor = calendarAndTimeNormalInfoDto.CenterColor;
            CenterRadius = calendarAndTimeNormalInfoDto.CenterRadius;
            HourPinColor = calendarAndTimeNormalInfoDto.HourPinColor;
            HourPinLength = calendarAndTimeNormalInfoDto.HourPinLength;
            HourPinWidth = calendarAndTimeNormalInfoDto.HourPinWidth;
            MinutePinColor = calendarAndTimeNormalInfoDto.MinutePinColor;
            MinutePinLength = calendarAndTimeNormalInfoDto.MinutePinLength;
            MinutePinWidth = calendarAndTimeNormalInfoDto.MinutePinWidth;
            UseSecondPin = calendarAndTimeNormalInfoDto.UseSecondPin;
            SecondPinColor = calendarAndTimeNormalInfoDto.SecondPinColor;
            SecondPinLength = calendarAndTimeNormalInfoDto.SecondPinLength;
            SecondPinWidth = calendarAndTimeNormalInfoDto.SecondPinWidth;
            FocusOrder = calendarAndTimeNormalInfoDto.FocusOrder;
            IsFocus = calendarAndTimeNormalInfoDto.IsFocus;
            IsFocusVisible = calendarAndTimeNormalInfoDto.IsFocusVisible;
            CalenderTimeType = calendarAndTimeNormalInfoDto.CalenderTimeType.FromDto();
            // A DTO without a position leaves Position null rather than producing an empty
            // position model.
            if (calendarAndTimeNormalInfoDto.Position != null)
            {
                Position = GraphicsPositionModel.Load(calendarAndTimeNormalInfoDto.Position);
            }
            NeedleStyle = calendarAndTimeNormalInfoDto.NeedleStyle;
            // The register address is loaded whenever the DTO has one, whatever
            // CalenderTimeSourceSelect is set to, because the two members are copied
            // independently.
            if (calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress != null)
            {
                TimeSourceRegisterAddress = AddressModel.Load(calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress);
            }
            CalenderTimeSourceSelect = calendarAndTimeNormalInfoDto.CalenderTimeSourceSelect.FromDto();
        }

        /// <summary>
        /// Saves the specified calendar and time normal information dto.
        /// </summary>
        /// <param name="calendarAndTimeNormalInfoDto">The calendar and time normal information dto.</param>
        /// <exception cref="System.ArgumentNullException">calendarAndTimeNormalInfoDto</exception>
        public void Save(CalendarAndTimeNormalInfoDto calendarAndTimeNormalInfoDto)
        {
            // Save fills a caller-owned DTO instead of creating one, so any DTO members not
            // written below keep whatever they already held.
            if (calendarAndTimeNormalInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeNormalInfoDto");
            }

            // Scalar and enum members are overwritten unconditionally, matching LoadCore member by
            // member so the two lists can be compared when a member is added.
            calendarAndTimeNormalInfoDto.CalenderClocksType = CalenderClocksType.ToDto();
            calendarAndTimeNormalInfoDto.TimeZoneId = TimeZoneId;
            calendarAndTimeNormalInfoDto.AllowSet = AllowSet;
            calendarAndTimeNormalInfoDto.ShowData = ShowDate;
            calendarAndTimeNormalInfoDto.CalenderDataType = CalenderDateType.ToDto();
            calendarAndTimeNormalInfoDto.DataSeparator = DateSeparator.ToDto();
            calendarAndTimeNormalInfoDto.ShowFourYear = ShowFourYear;
            calendarAndTimeNormalInfoDto.MouthDay = MonthDay;
            calendarAndTimeNormalInfoDto.ShowWeek = ShowWeek;
            calendarAndTimeNormalInfoDto.ShowTime = ShowTime;
            calendarAndTimeNormalInfoDto.IsTweenth = IsTweenth;
            calendarAndTimeNormalInfoDto.EffactText = EffactText;
            // When the model has a font, it is saved into the DTO's font object, which is created
            // first if absent. When the model's font is null, the DTO's font is left as it was,
            // not cleared, so saving over a previously filled DTO keeps the old font.
            if (NumericCharFont != null)
            {
                if (calendarAndTimeNormalInfoDto.NumericCharFont == null)
                {
                    calendarAndTimeNormalInfoDto.NumericCharFont = new FenviDor.Models.HMI.FontInfoDto();
                }
                NumericCharFont.Save(calendarAndTimeNormalInfoDto.NumericCharFont);
            }
            calendarAndTimeNormalInfoDto.CenterColor = CenterColor;
            calendarAndTimeNormalInfoDto.CenterRadius = CenterRadius;
            calendarAndTimeNormalInfoDto.HourPinColor = HourPinColor;
            calendarAndTimeNormalInfoDto.HourPinLength = HourPinLength;
            calendarAndTimeNormalInfoDto.HourPinWidth = HourPinWidth;
            calendarAndTimeNormalInfoDto.MinutePinColor = MinutePinColor;
            calendarAndTimeNormalInfoDto.MinutePinLength = MinutePinLength;
            calendarAndTimeNormalInfoDto.MinutePinWidth = MinutePinWidth;
            calendarAndTimeNormalInfoDto.UseSecondPin = UseSecondPin;
            calendarAndTimeNormalInfoDto.SecondPinColor = SecondPinColor;
            calendarAndTimeNormalInfoDto.SecondPinLength = SecondPinLength;
            calendarAndTimeNormalInfoDto.SecondPinWidth = SecondPinWidth;
            calendarAndTimeNormalInfoDto.FocusOrder = FocusOrder;
            calendarAndTimeNormalInfoDto.IsFocus = IsFocus;
            calendarAndTimeNormalInfoDto.IsFocusVisible = IsFocusVisible;
            calendarAndTimeNormalInfoDto.CalenderTimeType = CalenderTimeType.ToDto();
            // Position follows the same create-if-missing then save-in-place pattern, using a new
            // GraphicsPositionDto as the container.
            if (Position != null)
            {
                if (calendarAndTimeNormalInfoDto.Position == null)
                {
                    calendarAndTimeNormalInfoDto.Position = new FenviDor.GraphicsDesign.GraphicsPositionDto();
                }
                Position.Save(calendarAndTimeNormalInfoDto.Position);
            }
            calendarAndTimeNormalInfoDto.NeedleStyle = NeedleStyle;
            // Likewise for the register address: a null address on the model leaves any address
            // already in the DTO untouched.
            if (TimeSourceRegisterAddress != null)
            {
                if (calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress == null)
                {
                    calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                TimeSourceRegisterAddress.Save(calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress);
            }
            // The time-source selection is written last but depends on no earlier step, so its
            // place in the sequence carries no meaning.
            calendarAndTimeNormalInfoDto.CalenderTimeSourceSelect = CalenderTimeSourceSelect.ToDto();
        }
    }
}
