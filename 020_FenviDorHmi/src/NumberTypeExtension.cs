/*
 * Converts NumberType to NumberTypeDto and back by matching the Variable, Constant and Static
 * members by name.
 */
namespace FenviDor.Hmi
{
    using System;

    using FenviDor.Models.HMI;

    public static class NumberTypeExtension
    {
        public static NumberTypeDto ToDto(this NumberType numberType)
        {
            switch (numberType) {
                case NumberType.Variable:
                    return NumberTypeDto.Variable;

                case NumberType.Constant:
                    return NumberTypeDto.Constant;

                case NumberType.Static:
                    return NumberTypeDto.Static;

                default:
                    // Reached by any value outside the three cases, such as an integer cast to
                    // NumberType; the message then ends in the type name and the number.
                    throw new InvalidCastException("unknown type:" + numberType.GetType() + "." + numberType.ToString());
            }
        }

        public static NumberType FromDto(this NumberTypeDto numberTypeDto)
        {
            switch (numberTypeDto) {
                case NumberTypeDto.Variable:
                    return NumberType.Variable;

                case NumberTypeDto.Constant:
                    return NumberType.Constant;

                case NumberTypeDto.Static:
                    return NumberType.Static;

                default:
                    // A new member on either side needs a case in both switches to survive the
                    // round trip.
                    throw new InvalidCastException("unknown type:" + numberTypeDto.GetType() + "." + numberTypeDto.ToString());
            }
        }
    }
}
