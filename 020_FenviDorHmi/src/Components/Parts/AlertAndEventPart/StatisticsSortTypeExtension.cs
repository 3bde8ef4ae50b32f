/*
 * Converts the statistics sort order between StatisticsSortType and StatisticsSortTypeDto in both
 * directions. TriggerTimes, ContinuedTime, SerialNo and RegisterControl each convert to the member
 * of the same name, so the methods are inverses over those four, and any other value throws
 * InvalidCastException.
 */
using System;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     报警统计方式到指定值的扩展
    /// </summary>
    public static class StatisticsSortTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static StatisticsSortTypeDto ToDto(this StatisticsSortType statisticsSortType)
        {
            switch (statisticsSortType)
            {
                case StatisticsSortType.TriggerTimes:
                    return StatisticsSortTypeDto.TriggerTimes;
                case StatisticsSortType.ContinuedTime:
                    return StatisticsSortTypeDto.ContinuedTime;
                // SerialNo and RegisterControl pass through under their own names; an unknown
                // value gets no fallback to a default sort.
                case StatisticsSortType.SerialNo:
                    return StatisticsSortTypeDto.SerialNo;
                case StatisticsSortType.RegisterControl:
                    return StatisticsSortTypeDto.RegisterControl;
                default:
                    throw new InvalidCastException("unknown type:" + statisticsSortType.GetType() + "." +
                                                   statisticsSortType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static StatisticsSortType FromDto(this StatisticsSortTypeDto statisticsSortTypeDto)
        {
            // Cases mirror ToDto one for one; since matching is by member rather than number,
            // renumbering either enum keeps the mapping correct.
            switch (statisticsSortTypeDto)
            {
                case StatisticsSortTypeDto.TriggerTimes:
                    return StatisticsSortType.TriggerTimes;
                case StatisticsSortTypeDto.ContinuedTime:
                    return StatisticsSortType.ContinuedTime;
                case StatisticsSortTypeDto.SerialNo:
                    return StatisticsSortType.SerialNo;
                case StatisticsSortTypeDto.RegisterControl:
                    return StatisticsSortType.RegisterControl;
                default:
                    throw new InvalidCastException("unknown type:" + statisticsSortTypeDto.GetType() + "." +
                                                   statisticsSortTypeDto);
            }
        }
    }
}
