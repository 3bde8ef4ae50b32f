/*
 * Converts date formats between DateFormat and DateFormatDto, matching DDMMYY, MMDDYY and YYMMDD
 * by name in both directions. Any other value throws InvalidCastException, so a format added to
 * one enum needs a case in both methods.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 日期格式 扩展方法类
    /// </summary>
    public static class DateFormatExtension
    { 
        public static DateFormatDto ToDto(this DateFormat dateFormat)
        {
            switch (dateFormat)
            {
                case DateFormat.DDMMYY:
                    return DateFormatDto.DDMMYY;
                case DateFormat.MMDDYY:
                    return DateFormatDto.MMDDYY;
                case DateFormat.YYMMDD:
                    return DateFormatDto.YYMMDD;
                default:
                    // The message ends with the value's text, which is a bare number when no
                    // member matches.
                    throw new System.InvalidCastException("unknown type:" + dateFormat.GetType() + "." + dateFormat);
            } // switch 
        }

        /// <summary>
        /// Inverse of ToDto: DateFormatDto.YYMMDD returns DateFormat.YYMMDD, and an unmatched value
        /// throws instead of picking a default format.
        /// </summary>
        public static DateFormat FromDto(this DateFormatDto dateFormatDto)
        {
            switch (dateFormatDto)
            {
                case DateFormatDto.DDMMYY:
                    return DateFormat.DDMMYY;
                case DateFormatDto.MMDDYY:
                    return DateFormat.MMDDYY;
                case DateFormatDto.YYMMDD:
                    return DateFormat.YYMMDD;
                default:
                    throw new System.InvalidCastException("unknown type:" + dateFormatDto.GetType() + "." + dateFormatDto);
            } // switch
        }
    }
}
