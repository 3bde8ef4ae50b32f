/*
 * Translates line-type values between LineType and LineTypeDto in both directions; Any, Horizontal
 * and Vertical each map to the member of the same name, and the two methods undo each other for
 * those three values.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     线形类型到指定值的扩展
    /// </summary>
    public static class LineTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static LineTypeDto ToDto(this LineType lineType)
        {
            switch (lineType)
            {
                case LineType.Any:
                    return LineTypeDto.Any;
                case LineType.Horizontal:
                    return LineTypeDto.Horizontal;
                case LineType.Vertical:
                    return LineTypeDto.Vertical;
                default:
                    // For an integer cast into the enum with no named member, say (LineType)9, the
                    // message is "unknown type:", the enum's full type name, a dot and 9, since
                    // enum formatting falls back to the number.
                    throw new InvalidCastException("unknown type:" + lineType.GetType() + "." + lineType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static LineType FromDto(this LineTypeDto lineTypeDto)
        {
            switch (lineTypeDto)
            {
                case LineTypeDto.Any:
                    return LineType.Any;
                case LineTypeDto.Horizontal:
                    return LineType.Horizontal;
                case LineTypeDto.Vertical:
                    return LineType.Vertical;
                default:
                    throw new InvalidCastException("unknown type:" + lineTypeDto.GetType() + "." + lineTypeDto);
            }
        }
    }
}
