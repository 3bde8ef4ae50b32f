using System;
using FenviDor.Components.Common.Condition;

namespace FenviDor.Hmi.ConditionControl
{
    /// <summary>
    ///     位状态与 Dto 之间的转换
    /// </summary>
    public static class BitStatusTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static BitStatusTypeDto ToDto(this BitStatusType bitStatusType)
        {
            switch (bitStatusType)
            {
                case BitStatusType.On:
                    return BitStatusTypeDto.On;
                case BitStatusType.Off:
                    return BitStatusTypeDto.Off;
                default:
                    throw new InvalidCastException("unknown type:" + bitStatusType.GetType() + "." + bitStatusType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static BitStatusType FromDto(this BitStatusTypeDto bitStatusTypeDto)
        {
            switch (bitStatusTypeDto)
            {
                case BitStatusTypeDto.On:
                    return BitStatusType.On;
                case BitStatusTypeDto.Off:
                    return BitStatusType.Off;
                default:
                    throw new InvalidCastException("unknown type:" + bitStatusTypeDto.GetType() + "." + bitStatusTypeDto);
            }
        }
    }
}
