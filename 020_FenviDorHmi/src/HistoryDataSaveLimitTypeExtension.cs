/*
 * Maps HistoryDataSaveLimitType between its HMI and DTO enums across the four members Days, Items,
 * FreeSpace and All, pairing them by name, with FromDto undoing ToDto. Bad values throw
 * InvalidEnumArgumentException, as in GroupDeleteTypeExtension, rather than the
 * InvalidCastException most other mappers here use.
 */
using System.ComponentModel;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class HistoryDataSaveLimitTypeExtension
    {
        /// <summary>
        /// Only the four single members have cases. A value that numerically combines members, or
        /// any other number, finds no case and throws.
        /// </summary>
        public static HistoryDataSaveLimitTypeDto ToDto(this HistoryDataSaveLimitType historyDataSaveLimitType)
        {
            switch (historyDataSaveLimitType)
            {
                case HistoryDataSaveLimitType.Days: return HistoryDataSaveLimitTypeDto.Days;
                case HistoryDataSaveLimitType.Items: return HistoryDataSaveLimitTypeDto.Items;
                case HistoryDataSaveLimitType.FreeSpace: return HistoryDataSaveLimitTypeDto.FreeSpace;
                case HistoryDataSaveLimitType.All: return HistoryDataSaveLimitTypeDto.All;
                // The message is built with string.Format from the enum type and the value's text,
                // giving "unknown type:" followed by the type and value joined by a dot.
                default: throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", historyDataSaveLimitType.GetType(), historyDataSaveLimitType));
            }
        }

        public static HistoryDataSaveLimitType FromDto(this HistoryDataSaveLimitTypeDto historyDataSaveLimitTypeDto)
        {
            switch (historyDataSaveLimitTypeDto)
            {
                case HistoryDataSaveLimitTypeDto.Days: return HistoryDataSaveLimitType.Days;
                case HistoryDataSaveLimitTypeDto.Items: return HistoryDataSaveLimitType.Items;
                case HistoryDataSaveLimitTypeDto.FreeSpace: return HistoryDataSaveLimitType.FreeSpace;
                case HistoryDataSaveLimitTypeDto.All: return HistoryDataSaveLimitType.All;
                // A DTO member added without a case here cannot be converted back and throws with
                // the DTO type named in the message.
                default: throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", historyDataSaveLimitTypeDto.GetType(), historyDataSaveLimitTypeDto));
            }
        }
    }
}
