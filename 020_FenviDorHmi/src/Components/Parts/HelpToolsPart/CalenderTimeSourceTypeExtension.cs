/*
 * Maps where the calendar takes its time from, SystemTime, PaymentTime or AddressTime, between the
 * HMI enum and its DTO enum. Each method returns the same-named member of the other enum, so the
 * three sources round-trip unchanged. A value outside them throws InvalidCastException instead of
 * defaulting to any source.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 时间来源扩展
    /// </summary>
    public static class CalenderTimeSourceTypeExtension
    {
        /// <summary>
        /// 时间来源类型状态转化为数据传输层的类型
        /// </summary>
        /// <param name="calenderTimeSource"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto ToDto(this CalenderTimeSourceType calenderTimeSource)
        {
            // Matched by name, so the numeric values of the two enums need not agree.
            switch (calenderTimeSource)
            {
                case CalenderTimeSourceType.SystemTime:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto.SystemTime;
                case CalenderTimeSourceType.PaymentTime:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto.PaymentTime;
                case CalenderTimeSourceType.AddressTime:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto.AddressTime;
            }
            // Reached only for a value with no case. For example, an undefined value 4 gives a
            // message ending in ".4".
            throw new InvalidCastException("unknown type:" + calenderTimeSource.GetType() + "." + calenderTimeSource);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 时间来源类型状态
        /// </summary>
        /// <param name="calenderTimeSourceDto"></param>
        /// <returns></returns>
        public static CalenderTimeSourceType FromDto(this FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto calenderTimeSourceDto)
        {
            // Inverse of ToDto, with the same three cases.
            switch (calenderTimeSourceDto)
            {
                case FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto.SystemTime:
                    return CalenderTimeSourceType.SystemTime;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto.PaymentTime:
                    return CalenderTimeSourceType.PaymentTime;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderTimeSourceTypeDto.AddressTime:
                    return CalenderTimeSourceType.AddressTime;
            }
            // This path mirrors the one above, but the message names the DTO type.
            throw new InvalidCastException("unknown type:" + calenderTimeSourceDto.GetType() + "." + calenderTimeSourceDto);
        }
    }
}
