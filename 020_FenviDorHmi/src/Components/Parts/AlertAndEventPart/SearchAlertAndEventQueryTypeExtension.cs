/*
 * Converts the query type used when searching alerts and events between
 * SearchAlertAndEventQueryType and its Dto enum, in both directions. The ten named search modes
 * map one to one by name, so ToDto and FromDto are inverses over them and a mode converted out and
 * back returns unchanged. Both methods reject every other value with InvalidCastException, whose
 * message carries the enum type and the value. Adding a mode means adding a case to each method,
 * or the new mode throws.
 */
using System;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     报警事件历史浏览查找方式到指定值的扩展
    /// </summary>
    public static class SearchAlertAndEventQueryTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static SearchAlertAndEventQueryTypeDto ToDto(
            this SearchAlertAndEventQueryType searchAlertAndEventQueryType)
        {
            // The search modes map by name; the order of cases carries no meaning, since each
            // value matches exactly one case.
            switch (searchAlertAndEventQueryType)
            {
                // The date, time period, order, number, level, control register and group modes
                // each convert to the Dto member of the identical name, with no merging of related
                // modes.
                case SearchAlertAndEventQueryType.SearchByDate:
                    return SearchAlertAndEventQueryTypeDto.SearchByDate;
                case SearchAlertAndEventQueryType.SearchByTimePeriod:
                    return SearchAlertAndEventQueryTypeDto.SearchByTimePeriod;
                case SearchAlertAndEventQueryType.SearchByOrder:
                    return SearchAlertAndEventQueryTypeDto.SearchByOrder;
                case SearchAlertAndEventQueryType.SearchByNumber:
                    return SearchAlertAndEventQueryTypeDto.SearchByNumber;
                case SearchAlertAndEventQueryType.SearchByLevel:
                    return SearchAlertAndEventQueryTypeDto.SearchByLevel;
                case SearchAlertAndEventQueryType.SearchByControlRegister:
                    return SearchAlertAndEventQueryTypeDto.SearchByControlRegister;
                case SearchAlertAndEventQueryType.SearchByGroup:
                    return SearchAlertAndEventQueryTypeDto.SearchByGroup;
                // NormalSearch and its rolling counterpart are separate cases, so
                // RollingNormalSearch never collapses to NormalSearch during conversion.
                case SearchAlertAndEventQueryType.NormalSearch:
                    return SearchAlertAndEventQueryTypeDto.NormalSearch;
                case SearchAlertAndEventQueryType.RollingNormalSearch:
                    return SearchAlertAndEventQueryTypeDto.RollingNormalSearch;
                // RollingPromoteAlarmSearch likewise keeps its own Dto member rather than mapping
                // to RollingNormalSearch.
                case SearchAlertAndEventQueryType.RollingPromoteAlarmSearch:
                    return SearchAlertAndEventQueryTypeDto.RollingPromoteAlarmSearch;
                default:
                    // Values outside those listed, including combined or cast integers, are
                    // not accepted and throw with the type and value in the message.
                    throw new InvalidCastException("unknown type:" + searchAlertAndEventQueryType.GetType() + "." +
                                                   searchAlertAndEventQueryType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static SearchAlertAndEventQueryType FromDto(
            this SearchAlertAndEventQueryTypeDto searchAlertAndEventQueryTypeDto)
        {
            // FromDto repeats the ten cases in the same order as ToDto; because matching is by
            // name, the Dto enum may number its members differently from the domain enum and each
            // value still lands on its namesake.
            switch (searchAlertAndEventQueryTypeDto)
            {
                case SearchAlertAndEventQueryTypeDto.SearchByDate:
                    return SearchAlertAndEventQueryType.SearchByDate;
                case SearchAlertAndEventQueryTypeDto.SearchByTimePeriod:
                    return SearchAlertAndEventQueryType.SearchByTimePeriod;
                case SearchAlertAndEventQueryTypeDto.SearchByOrder:
                    return SearchAlertAndEventQueryType.SearchByOrder;
                case SearchAlertAndEventQueryTypeDto.SearchByNumber:
                    return SearchAlertAndEventQueryType.SearchByNumber;
                case SearchAlertAndEventQueryTypeDto.SearchByLevel:
                    return SearchAlertAndEventQueryType.SearchByLevel;
                case SearchAlertAndEventQueryTypeDto.SearchByControlRegister:
                    return SearchAlertAndEventQueryType.SearchByControlRegister;
                case SearchAlertAndEventQueryTypeDto.SearchByGroup:
                    return SearchAlertAndEventQueryType.SearchByGroup;
                case SearchAlertAndEventQueryTypeDto.NormalSearch:
                    return SearchAlertAndEventQueryType.NormalSearch;
                case SearchAlertAndEventQueryTypeDto.RollingNormalSearch:
                    return SearchAlertAndEventQueryType.RollingNormalSearch;
                case SearchAlertAndEventQueryTypeDto.RollingPromoteAlarmSearch:
                    return SearchAlertAndEventQueryType.RollingPromoteAlarmSearch;
                default:
                    // A Dto value with no named member, for example
                    // (SearchAlertAndEventQueryTypeDto)42, throws with a message ending in ".42",
                    // since enum formatting falls back to the number.
                    throw new InvalidCastException("unknown type:" + searchAlertAndEventQueryTypeDto.GetType() + "." +
                                                   searchAlertAndEventQueryTypeDto);
            }
        }
    }
}
