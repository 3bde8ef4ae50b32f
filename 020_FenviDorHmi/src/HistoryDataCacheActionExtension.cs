/*
 * Maps HistoryDataCacheAction between its HMI and DTO enums for DeleteOldRecord and Discard,
 * pairing members by name, so FromDto undoes ToDto. Unlike the display converter, which falls back
 * to the Discard label, these methods throw InvalidCastException for any value outside the two
 * members.
 */
using System;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class HistoryDataCacheActionExtension
    {
        public static HistoryDataCacheActionDto ToDto(this HistoryDataCacheAction historyDataCacheAction)
        {
            switch (historyDataCacheAction)
            {
                case HistoryDataCacheAction.DeleteOldRecord: return HistoryDataCacheActionDto.DeleteOldRecord;
                case HistoryDataCacheAction.Discard: return HistoryDataCacheActionDto.Discard;
                // An unnamed value, such as an integer cast to the enum, ends here rather than
                // being mapped to Discard.
                default: throw new System.InvalidCastException("unknown type:" + historyDataCacheAction.GetType()?.ToString() + "." + historyDataCacheAction.ToString());
            }
        }

        public static HistoryDataCacheAction FromDto(this HistoryDataCacheActionDto historyDataCacheActionDto)
        {
            switch (historyDataCacheActionDto)
            {
                case HistoryDataCacheActionDto.DeleteOldRecord: return HistoryDataCacheAction.DeleteOldRecord;
                case HistoryDataCacheActionDto.Discard: return HistoryDataCacheAction.Discard;
                // The message names the DTO enum type, so a failure on the reverse path can be
                // told apart from one in ToDto.
                default: throw new System.InvalidCastException("unknown type:" + historyDataCacheActionDto.GetType()?.ToString() + "." + historyDataCacheActionDto.ToString());
            }
        }
    }
}
