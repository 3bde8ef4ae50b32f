/*
 * Turns a plan task's schedule into display text for a multi-binding. A selected-days task lists
 * localized weekday names joined by commas. An alternate-day task shows a start and an end weekday
 * joined by a wave dash. An address task shows its address info's abbreviation. Weekdays are
 * tested through PlanTaskByteToWeekConvert.ContainSelectedDay on the day bytes, and each name
 * comes from a resource string parsed by StringParser on every call, so the text follows the
 * loaded resources. Other task types give an empty string.
 */
using System;
using System.Windows.Data;
using ICSharpCode.Core;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI.Converters
{
    internal class PlanTaskWeekConverter : IMultiValueConverter
    {
        /// <summary>
        /// 计划任务类型 周 StartDays等  隔天周  星期1～星期2
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string conversionResult = "";
            // Expects at least four values in a fixed order: task type, start-day byte, end-day
            // byte and address info. The first three are unboxed directly, so they must be exactly
            // those types.
            PlanTaskModelType modelType = (PlanTaskModelType)values[0];
            byte StartDays = (byte)values[1];
            byte EndDays = (byte)values[2];
            Models.HMI.AddressInfo info = values[3] as Models.HMI.AddressInfo;
            switch (modelType)
            {
                case PlanTaskModelType.SelectedDays:
                    // Selected days come from StartDays alone; the end-day byte is not read for
                    // this type.
                    conversionResult = GetWeekString(StartDays, 0, ",");
                    break;
                case PlanTaskModelType.AlternateDay:
                    conversionResult = GetAlternateDayWeekString(StartDays, EndDays, "～");
                    break;
                case PlanTaskModelType.Address:
                    // This branch needs values[3] to be an AddressInfo; the other task types
                    // ignore it.
                    conversionResult = info.GetRegAbbreviation(4);
                    break;
                default:
                    break;
            }
            return conversionResult;

        }

        //数值->星期显示
        private string GetWeekString(byte StartDays, byte EndDays, string splitstring)
        {
            // A day is listed if it is found in either byte, so the two bytes act as one combined
            // set.
            bool hasMonday = PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, DayOfWeek.Monday) || PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, DayOfWeek.Monday);
            bool hasTuesday = PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, DayOfWeek.Tuesday) || PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, DayOfWeek.Tuesday);
            bool hasWednesday = PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, DayOfWeek.Wednesday) || PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, DayOfWeek.Wednesday);
            bool hasThursday = PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, DayOfWeek.Thursday) || PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, DayOfWeek.Thursday);
            bool hasFriday = PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, DayOfWeek.Friday) || PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, DayOfWeek.Friday);
            bool hasSaturday = PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, DayOfWeek.Saturday) || PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, DayOfWeek.Saturday);
            bool hasSunday = PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, DayOfWeek.Sunday) || PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, DayOfWeek.Sunday);
            string ColumValue = "";
            // Days are appended Sunday first, then Monday to Saturday, each followed by the
            // separator. With Sunday and Wednesday set, the text is the WeekDay7 name, the
            // separator, the WeekDay3 name, the separator.
            if (hasSunday)
            {
                ColumValue = ColumValue + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay7}") + splitstring;
            }
            if (hasMonday)
            {
                ColumValue = ColumValue + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay1}") + splitstring;
            }
            if (hasTuesday)
            {
                ColumValue = ColumValue + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay2}") + splitstring;
            }
            if (hasWednesday)
            {
                ColumValue = ColumValue + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay3}") + splitstring;
            }
            if (hasThursday)
            {
                ColumValue = ColumValue + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay4}") + splitstring;
            }
            if (hasFriday)
            {
                ColumValue = ColumValue + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay5}") + splitstring;
            }
            if (hasSaturday)
            {
                ColumValue = ColumValue + ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay6}") + splitstring;
            }
            if (!string.IsNullOrEmpty(ColumValue))
            {
                // Drops the trailing separator by cutting one character, which matches the
                // one-character separators passed in. An empty result, meaning no day was found,
                // stays empty.
                ColumValue = ColumValue.Substring(0, ColumValue.Length - 1);
            }
            return ColumValue;
        }

        /// <summary>
        /// Picks the first day found in each byte, scanning Enum.GetValues in DayOfWeek numeric
        /// order from Sunday to Saturday. When a byte holds several days, the earliest one in that
        /// order wins.
        /// </summary>
        private string GetAlternateDayWeekString(byte StartDays, byte EndDays, string splitstring)
        {
            // Monday is the fallback when a byte matches no day, so an empty byte still yields the
            // Monday name rather than nothing.
            DayOfWeek sDay = DayOfWeek.Monday;
            DayOfWeek eDay = DayOfWeek.Monday;

            foreach (DayOfWeek curDay in Enum.GetValues(typeof(DayOfWeek)))
            {
                if (PlanTaskByteToWeekConvert.ContainSelectedDay(StartDays, curDay))
                {
                    sDay = curDay;
                    break;
                }
            }

            foreach (DayOfWeek curDay in Enum.GetValues(typeof(DayOfWeek)))
            {
                if (PlanTaskByteToWeekConvert.ContainSelectedDay(EndDays, curDay))
                {
                    eDay = curDay;
                    break;
                }
            }
            // Gives start name, separator, end name; for Monday and Friday that is the WeekDay1
            // name, "～", then the WeekDay5 name.
            return string.Format("{0}" + splitstring + "{1}", ParseDayOfWeek(sDay), ParseDayOfWeek(eDay));
        }

        private static string ParseDayOfWeek(DayOfWeek eValue)
        {
            // Monday to Saturday use the resources WeekDay1 to WeekDay6, and Sunday uses WeekDay7,
            // unlike DayOfWeek, where Sunday is 0.
            switch (eValue)
            {
                case DayOfWeek.Friday:
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay5}");
                case DayOfWeek.Monday:
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay1}");
                case DayOfWeek.Saturday:
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay6}");
                case DayOfWeek.Sunday:
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay7}");
                case DayOfWeek.Thursday:
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay4}");
                case DayOfWeek.Tuesday:
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay2}");
                case DayOfWeek.Wednesday:
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskConfigView_WeekDay3}");
            }
            // Reached only for a number outside the seven DayOfWeek members, such as an arbitrary
            // int cast to DayOfWeek.
            throw new NotSupportedException();
        }



        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
