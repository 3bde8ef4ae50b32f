/*
 * Converts the alarm display category between AlarmCategory and AlarmCategoryDto in both
 * directions. Each of the six named members, None included, maps to the member of the same name,
 * so ToDto followed by FromDto gives back the input; values outside those six throw
 * InvalidCastException in either method.
 */
using System;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     报警类别到指定值的扩展
    /// </summary>
    public static class AlarmCategoryExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static AlarmCategoryDto ToDto(this AlarmCategory alarmCategory)
        {
            switch (alarmCategory)
            {
                case AlarmCategory.Marquee:
                    return AlarmCategoryDto.Marquee;
                case AlarmCategory.History:
                    return AlarmCategoryDto.History;
                case AlarmCategory.Latest:
                    return AlarmCategoryDto.Latest;
                case AlarmCategory.Statistics:
                    return AlarmCategoryDto.Statistics;
                // HistoryWithStatistics has its own case and is not split into History and
                // Statistics; the result is the single combined Dto member.
                case AlarmCategory.HistoryWithStatistics:
                    return AlarmCategoryDto.HistoryWithStatistics;
                // None is an ordinary member here: it converts to the Dto's None rather than being
                // rejected or treated as missing.
                case AlarmCategory.None:
                    return AlarmCategoryDto.None;
                default:
                    // Any value outside the named members, such as an integer cast into the
                    // enum, throws instead of being passed through; the message carries the type
                    // and the value.
                    throw new InvalidCastException("unknown type:" + alarmCategory.GetType() + "." + alarmCategory);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static AlarmCategory FromDto(this AlarmCategoryDto alarmCategoryDto)
        {
            // The Dto cases list the same six members as ToDto; their order does not affect the
            // result, but a member missing here would throw on the way back.
            switch (alarmCategoryDto)
            {
                case AlarmCategoryDto.Marquee:
                    return AlarmCategory.Marquee;
                case AlarmCategoryDto.History:
                    return AlarmCategory.History;
                case AlarmCategoryDto.Latest:
                    return AlarmCategory.Latest;
                case AlarmCategoryDto.Statistics:
                    return AlarmCategory.Statistics;
                case AlarmCategoryDto.HistoryWithStatistics:
                    return AlarmCategory.HistoryWithStatistics;
                case AlarmCategoryDto.None:
                    return AlarmCategory.None;
                default:
                    throw new InvalidCastException("unknown type:" + alarmCategoryDto.GetType() + "." + alarmCategoryDto);
            }
        }
    }
}
