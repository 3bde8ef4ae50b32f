/*
 * Converts the calendar clock's display style between the HMI enum and its DTO enum. The styles
 * are NumberCalender, TableClocks, AmPmTime and AmPmShortTime. Both methods are switches returning
 * the namesake member, so the four styles round-trip unchanged. A value outside them throws
 * InvalidCastException whose message carries the type name and the value.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历时钟类型
    /// </summary>
    public static class CalenderClocksTypeExtension
    {
        /// <summary>
        /// 日历时钟类型转化为数据传输层的类型
        /// </summary>
        /// <param name="calenderClocksType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto ToDto(this CalenderClocksType calenderClocksType)
        {
            // Matched by name, so AmPmTime and AmPmShortTime stay distinct and never swap,
            // whatever numbers they carry.
            switch (calenderClocksType)
            {
                case CalenderClocksType.NumberCalender:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.NumberCalender;
                case CalenderClocksType.TableClocks:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.TableClocks;
                case CalenderClocksType.AmPmTime:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.AmPmTime;
                case CalenderClocksType.AmPmShortTime:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.AmPmShortTime;
            }
            // Only a value without a case reaches this line. It gets no fallback style and prints
            // as its number if undefined.
            throw new InvalidCastException("unknown type:" + calenderClocksType.GetType() + "." + calenderClocksType);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 日历时钟类型
        /// </summary>
        /// <param name="calenderClocksTypeDto"></param>
        /// <returns></returns>
        public static CalenderClocksType FromDto(this FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto calenderClocksTypeDto)
        {
            // Reverse of ToDto, with the same four cases; a style added on one side needs a case
            // in both switches.
            switch (calenderClocksTypeDto)
            {
                case FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.NumberCalender:
                    return CalenderClocksType.NumberCalender;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.TableClocks:
                    return CalenderClocksType.TableClocks;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.AmPmTime:
                    return CalenderClocksType.AmPmTime;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderClocksTypeDto.AmPmShortTime:
                    return CalenderClocksType.AmPmShortTime;
            }
            // The message here names the DTO enum type, so it shows which conversion direction
            // failed.
            throw new InvalidCastException("unknown type:" + calenderClocksTypeDto.GetType() + "." + calenderClocksTypeDto);
        }
    }
}
