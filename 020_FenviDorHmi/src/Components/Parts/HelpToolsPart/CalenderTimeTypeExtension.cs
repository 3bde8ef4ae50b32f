/*
 * Converts the calendar's time format, HHMMSS or HHMM, between the HMI enum and its DTO enum. The
 * two switches mirror each other, so a round trip keeps the format. Any other value throws
 * InvalidCastException.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历时钟 时间显示格式类型
    /// </summary>
    public static class CalenderTimeTypeExtension
    {
        /// <summary>
        /// 日历时钟 时间显示格式类型转化为数据传输层的类型
        /// </summary>
        /// <param name="calenderTimeType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.HelpToolsPart.CalenderTimeTypeDto ToDto(this CalenderTimeType calenderTimeType)
        {
            // HHMMSS stays HHMMSS, so seconds are not dropped by the conversion itself.
            switch (calenderTimeType)
            {
                case CalenderTimeType.HHMMSS:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderTimeTypeDto.HHMMSS;
                case CalenderTimeType.HHMM:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderTimeTypeDto.HHMM;
            }
            // An undefined value ends here and prints as its number after the type name.
            throw new InvalidCastException("unknown type:" + calenderTimeType.GetType() + "." + calenderTimeType);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 日历时钟 时间显示格式类型
        /// </summary>
        /// <param name="calenderTimeTypeDto"></param>
        /// <returns></returns>
        public static CalenderTimeType FromDto(this FenviDor.Components.Parts.HelpToolsPart.CalenderTimeTypeDto calenderTimeTypeDto)
        {
            // Reverse of ToDto, with the same two cases.
            switch (calenderTimeTypeDto)
            {
                case FenviDor.Components.Parts.HelpToolsPart.CalenderTimeTypeDto.HHMMSS:
                    return CalenderTimeType.HHMMSS;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderTimeTypeDto.HHMM:
                    return CalenderTimeType.HHMM;
            }
            // The message names the DTO type.
            throw new InvalidCastException("unknown type:" + calenderTimeTypeDto.GetType() + "." + calenderTimeTypeDto);
        }
    }
}
