/*
 * Converts DateFormat to DateFormatDto and back, pairing the three date orderings and NotDisplay
 * by member name, so FromDto(ToDto(x)) returns x for each of those four members.
 */
using System;
using FenviDor.Components.Parts.OperateLogPart;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
    public static class DateFormatExtension
    {
        public static DateFormatDto ToDto(this DateFormat dateFormat)
        {
            switch (dateFormat)
            {
                case DateFormat.Date_Month_Year:
                    return DateFormatDto.Date_Month_Year;

                case DateFormat.Month_Date_Year:
                    return DateFormatDto.Month_Date_Year;

                case DateFormat.Year_Month_Date:
                    return DateFormatDto.Year_Month_Date;
                case DateFormat.NotDisplay:
                    return DateFormatDto.NotDisplay;

                // Values outside the four listed members throw rather than falling back to some
                // default format. The message carries the enum type and the value's text, so the
                // failing value can be traced.
                default:
                    throw new InvalidCastException("unknown type:" + dateFormat.GetType()
                        + "." + dateFormat);
            }
        }

        public static DateFormat FromDto(this DateFormatDto dateFormatDto)
        {
            switch (dateFormatDto)
            {
                case DateFormatDto.Date_Month_Year:
                    return DateFormat.Date_Month_Year;

                case DateFormatDto.Month_Date_Year:
                    return DateFormat.Month_Date_Year;
                case DateFormatDto.Year_Month_Date:
                    return DateFormat.Year_Month_Date;
                case DateFormatDto.NotDisplay:
                    return DateFormat.NotDisplay;

                default:
                    // Mirrors the default in ToDto: a DTO value with no case, for example an
                    // integer cast to DateFormatDto, throws instead of being mapped to a guessed
                    // format.
                    throw new InvalidCastException("unknown type:" + dateFormatDto.GetType()
                        + "." + dateFormatDto);
            }
        }
    }
}
