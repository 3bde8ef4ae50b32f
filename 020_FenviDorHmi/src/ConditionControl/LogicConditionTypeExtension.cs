using System;
using FenviDor.Components.Common.Condition;

namespace FenviDor.Hmi.ConditionControl
{
    /// <summary>
    ///     逻辑条件类型与 Dto 之间的转换
    /// </summary>
    public static class LogicConditionTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static LogicConditionTypeDto ToDto(this LogicConditionType logicConditionType)
        {
            switch (logicConditionType)
            {
                case LogicConditionType.Bit:
                    return LogicConditionTypeDto.Bit;
                case LogicConditionType.Word:
                    return LogicConditionTypeDto.Word;
                default:
                    throw new InvalidCastException("unknown type:" + logicConditionType.GetType() + "." + logicConditionType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static LogicConditionType FromDto(this LogicConditionTypeDto logicConditionTypeDto)
        {
            switch (logicConditionTypeDto)
            {
                case LogicConditionTypeDto.Bit:
                    return LogicConditionType.Bit;
                case LogicConditionTypeDto.Word:
                    return LogicConditionType.Word;
                default:
                    throw new InvalidCastException("unknown type:" + logicConditionTypeDto.GetType() + "." + logicConditionTypeDto);
            }
        }
    }
}
