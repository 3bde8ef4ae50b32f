/*
 * Converts TimeFormat to TimeFormatDto and back for its four named members, pairing each with the
 * same-named member of the other enum so that each method reverses the other.
 */
using System;
using FenviDor.Components.Parts.OperateLogPart;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
    public static class TimeFormatExtension
    {
        public static TimeFormatDto ToDto(this TimeFormat timeFormat)
        {
            switch (timeFormat)
            {
                case TimeFormat.Hour_Min_Second_Millisecond:
                    return TimeFormatDto.Hour_Min_Second_Millisecond;

                case TimeFormat.Hour_Min_Second:
                    return TimeFormatDto.Hour_Min_Second;

                case TimeFormat.Hour_Min:
                    return TimeFormatDto.Hour_Min;
                // NotDisplay maps to DTO NotDisplay like any other member. It is not treated as a
                // missing value, and it is not routed to the default.
                case TimeFormat.NotDisplay:
                    return TimeFormatDto.NotDisplay;

                default:
                    // Any value not among the four cases throws. A new time format needs a case in
                    // both ToDto and FromDto, or it fails in the direction that lacks one.
                    throw new InvalidCastException("unknown type:" + timeFormat.GetType()
                        + "." + timeFormat);
            }
        }

        public static TimeFormat FromDto(this TimeFormatDto timeFormatDto)
        {
            switch (timeFormatDto)
            {
                case TimeFormatDto.Hour_Min_Second_Millisecond:
                    return TimeFormat.Hour_Min_Second_Millisecond;

                case TimeFormatDto.Hour_Min_Second:
                    return TimeFormat.Hour_Min_Second;

                case TimeFormatDto.Hour_Min:
                    return TimeFormat.Hour_Min;
                case TimeFormatDto.NotDisplay:
                    return TimeFormat.NotDisplay;

                default:
                    throw new InvalidCastException("unknown type:" + timeFormatDto.GetType()
                        + "." + timeFormatDto);
            }
        }
    }
}
