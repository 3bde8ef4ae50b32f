/*
 * Converts DateTimeSplit to DateTimeSplitDto and back for its three members, Slash, Line and Dot,
 * matching by name in both directions so each method undoes the other.
 */
using System;
using FenviDor.Components.Parts.OperateLogPart;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
    public static class DateTimeSplitExtension
    {
        public static DateTimeSplitDto ToDto(this DateTimeSplit dateTimeSplit)
        {
            switch (dateTimeSplit)
            {
                case DateTimeSplit.Slash:
                    return DateTimeSplitDto.Slash;

                case DateTimeSplit.Line:
                    return DateTimeSplitDto.Line;

                case DateTimeSplit.Dot:
                    return DateTimeSplitDto.Dot;

                default:
                    // Any other value throws InvalidCastException. Adding a separator member means
                    // adding a case here and in FromDto, or the new value fails in the direction
                    // that lacks it.
                    throw new InvalidCastException("unknown type:" + dateTimeSplit.GetType()
                        + "." + dateTimeSplit);
            }
        }

        public static DateTimeSplit FromDto(this DateTimeSplitDto dateTimeSplitDto)
        {
            switch (dateTimeSplitDto)
            {
                case DateTimeSplitDto.Slash:
                    return DateTimeSplit.Slash;

                case DateTimeSplitDto.Line:
                    return DateTimeSplit.Line;

                case DateTimeSplitDto.Dot:
                    return DateTimeSplit.Dot;

                default:
                    // The same rule applies in reverse: only the three DTO members listed above
                    // convert.
                    throw new InvalidCastException("unknown type:" + dateTimeSplitDto.GetType()
                        + "." + dateTimeSplitDto);
            }
        }
    }
}
