/*
 * Carries the pipe flow speed setting between PipeFlowSpeedType and PipeFlowSpeedTypeDto, mapping
 * Slow and Fast by name in both directions and throwing InvalidCastException for anything else.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     管流速度类型到指定值的扩展
    /// </summary>
    public static class PipeFlowSpeedTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static PipeFlowSpeedTypeDto ToDto(this PipeFlowSpeedType pipeFlowSpeedType)
        {
            // Because cases compare members, not numbers, the two enums may number Slow and Fast
            // differently and the result still matches by name.
            switch (pipeFlowSpeedType)
            {
                case PipeFlowSpeedType.Slow:
                    return PipeFlowSpeedTypeDto.Slow;
                case PipeFlowSpeedType.Fast:
                    return PipeFlowSpeedTypeDto.Fast;
                default:
                    throw new InvalidCastException("unknown type:" + pipeFlowSpeedType.GetType() + "." +
                                                   pipeFlowSpeedType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static PipeFlowSpeedType FromDto(this PipeFlowSpeedTypeDto pipeFlowSpeedTypeDto)
        {
            // FromDto mirrors ToDto case for case; a speed added to one enum needs a case in both
            // methods or it throws on conversion.
            switch (pipeFlowSpeedTypeDto)
            {
                case PipeFlowSpeedTypeDto.Slow:
                    return PipeFlowSpeedType.Slow;
                case PipeFlowSpeedTypeDto.Fast:
                    return PipeFlowSpeedType.Fast;
                default:
                    throw new InvalidCastException("unknown type:" + pipeFlowSpeedTypeDto.GetType() + "." +
                                                   pipeFlowSpeedTypeDto);
            }
        }
    }
}
