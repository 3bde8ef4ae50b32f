/*
 * Translates the history data search mode between the HMI enum SearchType and its DTO enum, in
 * both directions. Each method is one switch with a case for each of the 22 members, returning the
 * member with the same name in the other enum. The two methods therefore undo each other for every
 * listed member, so FromDto(x.ToDto()) returns x. Several members have Chinese identifiers; they
 * are ordinary C# names and are matched exactly like the others. A value with no case, such as an
 * integer cast into the enum, throws InvalidCastException with the type name and the value, and no
 * fallback search mode is chosen.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// 搜索方式的扩展
    /// </summary>
    public static class SearchTypeExtension
    {
        /// <summary>
        /// 搜索方式转化为数据传输层的类型
        /// </summary>
        /// <param name="searchType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto ToDto(this SearchType searchType)
        {
            // A linear switch with one return per member. The case order has no effect, since
            // every case returns at once.
            switch (searchType)
            {
                case SearchType.Date:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Date;
                case SearchType.Time:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Time;
                case SearchType.Order:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Order;
                case SearchType.Register:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Register;
                case SearchType.Keyword:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Keyword;
                case SearchType.Group:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Group;
                case SearchType.UserName:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.UserName;
                case SearchType.Range:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Range;
                // The combined modes are separate members and map to separate DTO members, not to
                // a mix of Register and Date.
                case SearchType.ByRegisterNameAndDate:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByRegisterNameAndDate;
                case SearchType.ByPeriodDateTime:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByPeriodDateTime;
                case SearchType.ByDateTimeRelation:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByDateTimeRelation;
                // ByDateTimeRelation2 has its own DTO member and is never folded into
                // ByDateTimeRelation.
                case SearchType.ByDateTimeRelation2:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByDateTimeRelation2;
                case SearchType.ByAlarmEdge:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByAlarmEdge;
                case SearchType.AreaSearch:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.AreaSearch;
                case SearchType.JobDisplay:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.JobDisplay;
                case SearchType.MultiSearchCondition:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.MultiSearchCondition;
                case SearchType.Recipe:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Recipe;
                // The Chinese-named members from here on are matched by identifier, so the
                // spelling must be identical in both enums.
                case SearchType.自动搜索:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.自动搜索;
                case SearchType.所有批次:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.所有批次;
                case SearchType.通道号列表回溯:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.通道号列表回溯;
                case SearchType.全部扫描:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.全部扫描;
                // RisingEdge is the last case. A member added to SearchType without a case here
                // ends in the throw below.
                case SearchType.RisingEdge:
                    return FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.RisingEdge;
            }
            // Reached only when none of the 22 cases matched. For an undefined value such as 40,
            // the message ends in ".40" after the HMI type name.
            throw new InvalidCastException("unknown type:" + searchType.GetType() + "." + searchType);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 搜索方式
        /// </summary>
        /// <param name="searchTypeDto"></param>
        /// <returns></returns>
        public static SearchType FromDto(this FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto searchTypeDto)
        {
            // Reverse of ToDto, with the same 22 cases; the two switches must list the same
            // members for the round trip to hold.
            switch (searchTypeDto)
            {
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Date:
                    return SearchType.Date;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Time:
                    return SearchType.Time;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Order:
                    return SearchType.Order;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Register:
                    return SearchType.Register;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Keyword:
                    return SearchType.Keyword;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Group:
                    return SearchType.Group;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.UserName:
                    return SearchType.UserName;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Range:
                    return SearchType.Range;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByRegisterNameAndDate:
                    return SearchType.ByRegisterNameAndDate;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByPeriodDateTime:
                    return SearchType.ByPeriodDateTime;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByDateTimeRelation:
                    return SearchType.ByDateTimeRelation;
                // As in ToDto, the Relation and Relation2 modes stay distinct.
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByDateTimeRelation2:
                    return SearchType.ByDateTimeRelation2;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.ByAlarmEdge:
                    return SearchType.ByAlarmEdge;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.AreaSearch:
                    return SearchType.AreaSearch;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.JobDisplay:
                    return SearchType.JobDisplay;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.MultiSearchCondition:
                    return SearchType.MultiSearchCondition;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.Recipe:
                    return SearchType.Recipe;
                // The Chinese-named DTO members map back by identical identifiers, the same as in
                // ToDto.
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.自动搜索:
                    return SearchType.自动搜索;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.所有批次:
                    return SearchType.所有批次;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.通道号列表回溯:
                    return SearchType.通道号列表回溯;
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.全部扫描:
                    return SearchType.全部扫描;
                // RisingEdge completes the 22 cases; a DTO member added without a case here ends
                // in the throw.
                case FenviDor.Components.Parts.HistoryDataPart.SearchTypeDto.RisingEdge:
                    return SearchType.RisingEdge;
            }
            // The message names the DTO enum type, so this failure can be told apart from one
            // raised by ToDto.
            throw new InvalidCastException("unknown type:" + searchTypeDto.GetType() + "." + searchTypeDto);
        }
    }
}
