/*
 * Converts the pipe drawing style, TwoDimension or ThreeDimension, between its enum and Dto forms;
 * the two methods are inverses over those members and throw InvalidCastException on any other
 * value.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     管路样式类型到指定值的扩展
    /// </summary>
    public static class PipeStyleTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static PipeStyleTypeDto ToDto(this PipeStyleType pipeStyleType)
        {
            switch (pipeStyleType)
            {
                case PipeStyleType.TwoDimension:
                    return PipeStyleTypeDto.TwoDimension;
                case PipeStyleType.ThreeDimension:
                    return PipeStyleTypeDto.ThreeDimension;
                default:
                    // The message is "unknown type:" followed by the enum's full type name, a dot
                    // and the value's name or, for an unnamed value, its number.
                    throw new InvalidCastException("unknown type:" + pipeStyleType.GetType() + "." + pipeStyleType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static PipeStyleType FromDto(this PipeStyleTypeDto pipeStyleTypeDto)
        {
            switch (pipeStyleTypeDto)
            {
                case PipeStyleTypeDto.TwoDimension:
                    return PipeStyleType.TwoDimension;
                case PipeStyleTypeDto.ThreeDimension:
                    return PipeStyleType.ThreeDimension;
                default:
                    // The Dto side fails the same way, so an unmapped value throws in either
                    // direction rather than turning into one of the two styles.
                    throw new InvalidCastException("unknown type:" + pipeStyleTypeDto.GetType() + "." + pipeStyleTypeDto);
            }
        }
    }
}
