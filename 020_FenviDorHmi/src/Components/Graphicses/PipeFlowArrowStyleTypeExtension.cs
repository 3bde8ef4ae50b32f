/*
 * Converts the pipe-flow arrow style between its enum and Dto forms, accepting only the Arrow
 * member in each direction.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     管流箭头样式类型到指定值的扩展
    /// </summary>
    public static class PipeFlowArrowStyleTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static PipeFlowArrowStyleTypeDto ToDto(this PipeFlowArrowStyleType pipeFlowArrowStyleType)
        {
            // A single equality test is the whole mapping: Arrow returns Arrow, and every other
            // value of the enum, named or not, falls through to the throw below.
            if (pipeFlowArrowStyleType == PipeFlowArrowStyleType.Arrow)
            {
                return PipeFlowArrowStyleTypeDto.Arrow;
            }
            throw new InvalidCastException("unknown type:" + pipeFlowArrowStyleType.GetType() + "." +
                                           pipeFlowArrowStyleType);
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static PipeFlowArrowStyleType FromDto(this PipeFlowArrowStyleTypeDto pipeFlowArrowStyleTypeDto)
        {
            // The same one-value rule in reverse, so ToDto followed by FromDto returns Arrow
            // unchanged.
            if (pipeFlowArrowStyleTypeDto == PipeFlowArrowStyleTypeDto.Arrow)
            {
                return PipeFlowArrowStyleType.Arrow;
            }
            throw new InvalidCastException("unknown type:" + pipeFlowArrowStyleTypeDto.GetType() + "." +
                                           pipeFlowArrowStyleTypeDto);
        }
    }
}
