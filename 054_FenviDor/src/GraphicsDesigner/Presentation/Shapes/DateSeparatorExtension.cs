/*
 * Converts date separators between DateSeparator and DateSeparatorDto, matching Slash, Line and
 * Dot by name in both directions. Both switches share the same three cases, so a round trip
 * returns the starting value. Any other value throws InvalidCastException naming the enum type and
 * the value.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 日期分隔符 扩展方法类
    /// </summary>
    public static class DateSeparatorExtension
    {
        public static DateSeparatorDto ToDto(this DateSeparator dateSeparator)
        {
            switch (dateSeparator)
            {
                case DateSeparator.Slash:
                    return DateSeparatorDto.Slash;
                case DateSeparator.Line:
                    return DateSeparatorDto.Line;
                case DateSeparator.Dot:
                    return DateSeparatorDto.Dot;
                default:
                    throw new System.InvalidCastException("unknown type:" + dateSeparator.GetType() + "." + dateSeparator);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto: DateSeparatorDto.Line returns DateSeparator.Line, and an unmatched
        /// value throws rather than falling back to Slash.
        /// </summary>
        public static DateSeparator FromDto(this DateSeparatorDto dateSeparatorDto)
        {
            switch (dateSeparatorDto)
            {
                case DateSeparatorDto.Slash:
                    return DateSeparator.Slash;
                case DateSeparatorDto.Line:
                    return DateSeparator.Line;
                case DateSeparatorDto.Dot:
                    return DateSeparator.Dot;
                default:
                    throw new System.InvalidCastException("unknown type:" + dateSeparatorDto.GetType() + "." + dateSeparatorDto);
            } // switch
        }
    }
}
