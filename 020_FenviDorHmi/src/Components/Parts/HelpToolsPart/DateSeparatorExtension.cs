/*
 * Maps the date separator, Slash, Line or Dot, between the HMI enum and its DTO enum by name. The
 * reverse method is named FromDTO, so callers write dto.FromDTO() for this type, unlike the
 * FromDto of the other converters. Each direction throws InvalidCastException on a value without a
 * case.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日期分隔符 扩展
    /// </summary>
    public static class DateSeparatorExtension
    {
        /// <summary>
        /// 日期分隔符转化为数据传输层的类型
        /// </summary>
        /// <param name="dateSeparator"></param>
        /// <returns></returns>
        public static FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto ToDto(this DateSeparator dateSeparator)
        {
            // Each separator maps to its namesake; the enums are not converted to characters here.
            switch (dateSeparator)
            {
                case DateSeparator.Slash:
                    return FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Slash;
                case DateSeparator.Line:
                    return FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Line;
                case DateSeparator.Dot:
                    return FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Dot;
            }
            // Only an undefined value reaches this line, and no default separator is chosen for
            // it.
            throw new InvalidCastException("unknown type:" + dateSeparator.GetType() + "." + dateSeparator);
        }

        /// <summary>
        /// 数据传输层的类型 转化为 日期分隔符
        /// </summary>
        /// <param name="dateSeparatorDto"></param>
        /// <returns></returns>
        public static DateSeparator FromDTO(this FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto dateSeparatorDto)
        {
            // Inverse of ToDto, so a round trip returns the same separator.
            switch (dateSeparatorDto)
            {
                case FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Slash:
                    return DateSeparator.Slash;
                case FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Line:
                    return DateSeparator.Line;
                case FenviDor.Components.Parts.HelpToolsPart.DateSeparatorDto.Dot:
                    return DateSeparator.Dot;
            }
            // The message names the DTO type and the value.
            throw new InvalidCastException("unknown type:" + dateSeparatorDto.GetType() + "." + dateSeparatorDto);
        }
    }
}
