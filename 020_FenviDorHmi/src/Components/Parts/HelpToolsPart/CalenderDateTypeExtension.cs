/*
 * Converts the calendar's date order, YYMMDD, MMDDYY or DDMMYY, between the HMI enum
 * CalenderDateType and the DTO enum CalenderDataTypeDto. The two names differ, but the members
 * pair up by name. ToDto then FromDto returns the input, and any other value throws
 * InvalidCastException.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历时钟 日期显示格式类型
    /// </summary>
    public static class CalenderDateTypeExtension
    {
        /// <summary>
        /// 日历时钟 日期显示格式类型转化为数据传输层的类型
        /// </summary>
        /// <param name="calenderDateType"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto ToDto(this CalenderDateType calenderDateType)
        {
            // Each order maps to its namesake, so MMDDYY is never turned into DDMMYY.
            switch (calenderDateType)
            {
                case CalenderDateType.YYMMDD:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto.YYMMDD;
                case CalenderDateType.MMDDYY:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto.MMDDYY;
                case CalenderDateType.DDMMYY:
                    return FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto.DDMMYY;
            }
            // An unmatched value ends here; the message joins the HMI type name and the value.
            throw new InvalidCastException("unknown type:" + calenderDateType.GetType() + "." + calenderDateType);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 日历时钟 日期显示格式类型
        /// </summary>
        /// <param name="calenderDataTypeDto"></param>
        /// <returns></returns>
        public static CalenderDateType FromDto(this FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto calenderDataTypeDto)
        {
            // Mirror of ToDto; both switches must list the same three orders.
            switch (calenderDataTypeDto)
            {
                case FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto.YYMMDD:
                    return CalenderDateType.YYMMDD;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto.MMDDYY:
                    return CalenderDateType.MMDDYY;
                case FenviDor.Components.Parts.HelpToolsPart.CalenderDataTypeDto.DDMMYY:
                    return CalenderDateType.DDMMYY;
            }
            // The message names CalenderDataTypeDto and the value.
            throw new InvalidCastException("unknown type:" + calenderDataTypeDto.GetType() + "." + calenderDataTypeDto);
        }
    }
}
