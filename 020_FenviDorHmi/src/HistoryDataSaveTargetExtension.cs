/*
 * Maps HistoryDataSaveTarget to HistoryDataSaveTargetDto and back over six members: UnSave, HMI,
 * SD and USB1 to USB3. FromDto reverses ToDto name for name. A value with no case throws
 * InvalidCastException in either direction.
 */
using System;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class HistoryDataSaveTargetExtension
    {
        public static HistoryDataSaveTargetDto ToDto(this HistoryDataSaveTarget historyDataSaveTarget)
        {
            switch (historyDataSaveTarget)
            {
                // UnSave is mapped like the other members and comes back unchanged on a round
                // trip. It is not a fallback: unknown values throw instead of becoming UnSave.
                case HistoryDataSaveTarget.UnSave: return HistoryDataSaveTargetDto.UnSave;
                case HistoryDataSaveTarget.HMI: return HistoryDataSaveTargetDto.HMI;
                case HistoryDataSaveTarget.SD: return HistoryDataSaveTargetDto.SD;
                // The three USB members are kept distinct, so USB2 stays USB2 on both sides. A
                // further USB member needs a case in both methods.
                case HistoryDataSaveTarget.USB1: return HistoryDataSaveTargetDto.USB1;
                case HistoryDataSaveTarget.USB2: return HistoryDataSaveTargetDto.USB2;
                case HistoryDataSaveTarget.USB3: return HistoryDataSaveTargetDto.USB3;
                default: throw new System.InvalidCastException("unknown type:" + historyDataSaveTarget.GetType()?.ToString() + "." + historyDataSaveTarget.ToString());
            }
        }

        public static HistoryDataSaveTarget FromDto(this HistoryDataSaveTargetDto historyDataSaveTargetDto)
        {
            switch (historyDataSaveTargetDto)
            {
                case HistoryDataSaveTargetDto.UnSave: return HistoryDataSaveTarget.UnSave;
                case HistoryDataSaveTargetDto.HMI: return HistoryDataSaveTarget.HMI;
                case HistoryDataSaveTargetDto.SD: return HistoryDataSaveTarget.SD;
                case HistoryDataSaveTargetDto.USB1: return HistoryDataSaveTarget.USB1;
                case HistoryDataSaveTargetDto.USB2: return HistoryDataSaveTarget.USB2;
                case HistoryDataSaveTargetDto.USB3: return HistoryDataSaveTarget.USB3;
                // The message names the DTO type and the value's ToString, so an unmapped DTO
                // value is reported rather than silently replaced.
                default: throw new System.InvalidCastException("unknown type:" + historyDataSaveTargetDto.GetType()?.ToString() + "." + historyDataSaveTargetDto.ToString());
            }
        }
    }
}
