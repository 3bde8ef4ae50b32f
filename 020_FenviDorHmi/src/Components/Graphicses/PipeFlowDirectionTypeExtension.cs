/*
 * Maps the pipe flow direction between PipeFlowDirectionType and PipeFlowDirectionTypeDto,
 * covering the two diagonal directions by name in each direction; ToDto and FromDto undo each
 * other for those two values and throw InvalidCastException on any other.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     管流方向类型到指定值的扩展
    /// </summary>
    public static class PipeFlowDirectionTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static PipeFlowDirectionTypeDto ToDto(this PipeFlowDirectionType pipeFlowDirectionType)
        {
            // The direction is carried over as is, never reversed: TopLeftToLowerRight stays
            // TopLeftToLowerRight on the Dto side.
            switch (pipeFlowDirectionType)
            {
                case PipeFlowDirectionType.TopLeftToLowerRight:
                    return PipeFlowDirectionTypeDto.TopLeftToLowerRight;
                case PipeFlowDirectionType.LowerRightToTopLeft:
                    return PipeFlowDirectionTypeDto.LowerRightToTopLeft;
                default:
                    // Reaching here means the value matches neither diagonal direction, for
                    // example an integer cast into the enum; the message joins the enum's type
                    // name and the value.
                    throw new InvalidCastException("unknown type:" + pipeFlowDirectionType.GetType() + "." +
                                                   pipeFlowDirectionType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static PipeFlowDirectionType FromDto(this PipeFlowDirectionTypeDto pipeFlowDirectionTypeDto)
        {
            switch (pipeFlowDirectionTypeDto)
            {
                case PipeFlowDirectionTypeDto.TopLeftToLowerRight:
                    return PipeFlowDirectionType.TopLeftToLowerRight;
                case PipeFlowDirectionTypeDto.LowerRightToTopLeft:
                    return PipeFlowDirectionType.LowerRightToTopLeft;
                default:
                    throw new InvalidCastException("unknown type:" + pipeFlowDirectionTypeDto.GetType() + "." +
                                                   pipeFlowDirectionTypeDto);
            }
        }
    }
}
