/*
 * Converts logic operators between LogicType and LogicTypeDto in both directions by matching
 * member names.
 */
namespace FenviDor.Hmi
{
    using System;

    using FenviDor.Models.HMI;

    /// <summary>
    /// Round-trips AND, OR and the None that 004's visibility conditions list first.
    /// </summary>
    public static class LogicTypeExtension
    {
        /// <summary>
        /// Maps each of the three members to the DTO member of the same name, whatever their
        /// numeric values.
        /// </summary>
        public static LogicTypeDto ToDto(this LogicType switchType)
        {
            switch (switchType) {
                case LogicType.AND:
                    return LogicTypeDto.AND;

                case LogicType.OR:
                    return LogicTypeDto.OR;
                case LogicType.None:
                    return LogicTypeDto.None;

                default:
                    // Reached by any value other than AND, OR or None; for an integer cast to the
                    // enum the message ends in that number.
                    throw new InvalidCastException("unknown type:" + switchType.GetType() + "." + switchType.ToString());
            }
        }

        public static LogicType FromDto(this LogicTypeDto switchTypeDto)
        {
            switch (switchTypeDto) {
                case LogicTypeDto.AND:
                    return LogicType.AND;

                case LogicTypeDto.OR:
                    return LogicType.OR;
                case LogicTypeDto.None:
                    return LogicType.None;

                default:
                    // A member added to either enum needs a case here and in ToDto, or it throws
                    // on conversion.
                    throw new InvalidCastException("unknown type:" + switchTypeDto.GetType() + "." + switchTypeDto.ToString());
            }
        }
    }
}
