/*
 * Converts OperateLogQueryType to OperateLogQueryTypeDto and back for six query kinds. Each case
 * maps a member to the one of the same name, so the two enums may number their members differently
 * without changing the result. The two switches list the same six names, so converting a member to
 * the DTO and back returns the member itself.
 */
using System;
using FenviDor.Components.Parts.OperateLogPart;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
    public static class OperateLogQueryTypeExtension
    {
        public static OperateLogQueryTypeDto ToDto(this OperateLogQueryType operateLogQueryType)
        {
            switch (operateLogQueryType)
            {
                case OperateLogQueryType.ByDate:
                    return OperateLogQueryTypeDto.ByDate;

                case OperateLogQueryType.ByTimeRange:
                    return OperateLogQueryTypeDto.ByTimeRange;

                case OperateLogQueryType.ByOrder:
                    return OperateLogQueryTypeDto.ByOrder;

                case OperateLogQueryType.ByUsername:
                    return OperateLogQueryTypeDto.ByUsername;

                case OperateLogQueryType.RegisterControl:
                    return OperateLogQueryTypeDto.RegisterControl;

                case OperateLogQueryType.CustomString:
                    return OperateLogQueryTypeDto.CustomString;

                default:
                    // An undefined value, such as an integer cast to the enum, reaches this
                    // default and throws. The message names the enum type and gives the value's
                    // text.
                    throw new InvalidCastException("unknown type:" + operateLogQueryType.GetType()
                        + "." + operateLogQueryType);
            }
        }

        public static OperateLogQueryType FromDto(this OperateLogQueryTypeDto operateLogQueryTypeDto)
        {
            switch (operateLogQueryTypeDto)
            {
                case OperateLogQueryTypeDto.ByDate:
                    return OperateLogQueryType.ByDate;

                case OperateLogQueryTypeDto.ByTimeRange:
                    return OperateLogQueryType.ByTimeRange;

                case OperateLogQueryTypeDto.ByOrder:
                    return OperateLogQueryType.ByOrder;

                case OperateLogQueryTypeDto.ByUsername:
                    return OperateLogQueryType.ByUsername;

                case OperateLogQueryTypeDto.RegisterControl:
                    return OperateLogQueryType.RegisterControl;

                case OperateLogQueryTypeDto.CustomString:
                    return OperateLogQueryType.CustomString;

                default:
                    // A DTO value with no matching case throws here instead of being mapped to a
                    // default query kind.
                    throw new InvalidCastException("unknown type:" + operateLogQueryTypeDto.GetType()
                        + "." + operateLogQueryTypeDto);
            }
        }
    }
}
