/*
 * Maps GroupDeleteType to GroupDeleteTypeDto and back for its five members, pairing them by name.
 * Unlike the mappers here that throw InvalidCastException, this pair throws
 * InvalidEnumArgumentException from System.ComponentModel. A caller catching only
 * InvalidCastException for bad enum values will not catch failures from these two methods.
 */
using System.ComponentModel;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class GroupDeleteTypeExtension
    {
        public static GroupDeleteTypeDto ToDto(this GroupDeleteType groupDeleteType)
        {
            switch (groupDeleteType)
            {
                case GroupDeleteType.AllDelete: return GroupDeleteTypeDto.AllDelete;
                case GroupDeleteType.GroupDelete: return GroupDeleteTypeDto.GroupDelete;
                case GroupDeleteType.SingleDelete: return GroupDeleteTypeDto.SingleDelete;
                case GroupDeleteType.ContinueNext: return GroupDeleteTypeDto.ContinueNext;
                case GroupDeleteType.ByPercentage: return GroupDeleteTypeDto.ByPercentage;
                // string.Format puts the enum type in {0} and the value in {1}, producing "unknown
                // type:" followed by the type and value joined by a dot.
                default: throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", groupDeleteType.GetType(), groupDeleteType));
            }
        }

        public static GroupDeleteType FromDto(this GroupDeleteTypeDto groupDeleteTypeDto)
        {
            switch (groupDeleteTypeDto)
            {
                case GroupDeleteTypeDto.AllDelete: return GroupDeleteType.AllDelete;
                case GroupDeleteTypeDto.GroupDelete: return GroupDeleteType.GroupDelete;
                case GroupDeleteTypeDto.SingleDelete: return GroupDeleteType.SingleDelete;
                case GroupDeleteTypeDto.ContinueNext: return GroupDeleteType.ContinueNext;
                case GroupDeleteTypeDto.ByPercentage: return GroupDeleteType.ByPercentage;
                // Same message layout as ToDto, built from the DTO type, so the text shows which
                // direction failed.
                default: throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", groupDeleteTypeDto.GetType(), groupDeleteTypeDto));
            }
        }
    }
}
