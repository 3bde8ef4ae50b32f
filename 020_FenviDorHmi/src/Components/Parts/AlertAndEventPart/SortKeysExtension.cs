/*
 * Converts the sort key between SortKeys and SortKeysDto in both directions. Date, Level, Count,
 * TriggerTimes and ContinuedTime each map to the same-named member, and any other value throws
 * InvalidCastException.
 */
using System;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     排序项到指定值的扩展
    /// </summary>
    public static class SortKeysExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static SortKeysDto ToDto(this SortKeys sortKeys)
        {
            switch (sortKeys)
            {
                case SortKeys.Date:
                    return SortKeysDto.Date;
                case SortKeys.Level:
                    return SortKeysDto.Level;
                case SortKeys.Count:
                    return SortKeysDto.Count;
                // TriggerTimes and ContinuedTime share names with StatisticsSortType members, but
                // these cases return SortKeysDto members only; the two enums are converted
                // separately.
                case SortKeys.TriggerTimes:
                    return SortKeysDto.TriggerTimes;
                case SortKeys.ContinuedTime:
                    return SortKeysDto.ContinuedTime;
                default:
                    throw new InvalidCastException("unknown type:" + sortKeys.GetType() + "." + sortKeys);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static SortKeys FromDto(this SortKeysDto sortKeysDto)
        {
            // The same five cases in reverse; a key present in one method but not the other makes
            // the round trip throw.
            switch (sortKeysDto)
            {
                case SortKeysDto.Date:
                    return SortKeys.Date;
                case SortKeysDto.Level:
                    return SortKeys.Level;
                case SortKeysDto.Count:
                    return SortKeys.Count;
                case SortKeysDto.TriggerTimes:
                    return SortKeys.TriggerTimes;
                case SortKeysDto.ContinuedTime:
                    return SortKeys.ContinuedTime;
                default:
                    throw new InvalidCastException("unknown type:" + sortKeysDto.GetType() + "." + sortKeysDto);
            }
        }
    }
}
