/*
 * Converts the IP address input mode between the IPAddressInputType model enum and
 * IPAddressInputTypeDto in both directions. Members are matched by name, Fixed to Fixed and
 * Variable to Variable, so the two enums need not share numeric values.
 */
namespace FenviDor.Hmi
{
    using System;

    using FenviDor.Models.HMI;

    public static class IPAddressInputTypeExtension
    {
        public static IPAddressInputTypeDto ToDto(this IPAddressInputType iPAddressInputType)
        {
            switch (iPAddressInputType) {
                case IPAddressInputType.Fixed:
                    return IPAddressInputTypeDto.Fixed;

                case IPAddressInputType.Variable:
                    return IPAddressInputTypeDto.Variable;

                default:
                    // Reached by a value outside Fixed and Variable, such as an integer cast to
                    // the enum; ToString then yields the number, so the message ends in the enum's
                    // full type name followed by that number.
                    throw new InvalidCastException("unknown type:" + iPAddressInputType.GetType() + "." + iPAddressInputType.ToString());
            }
        }

        public static IPAddressInputType FromDto(this IPAddressInputTypeDto iPAddressInputTypeDto)
        {
            switch (iPAddressInputTypeDto) {
                case IPAddressInputTypeDto.Fixed:
                    return IPAddressInputType.Fixed;

                case IPAddressInputTypeDto.Variable:
                    return IPAddressInputType.Variable;

                default:
                    // Same rule for the DTO side; any new member needs a case in both switches.
                    throw new InvalidCastException("unknown type:" + iPAddressInputTypeDto.GetType() + "." + iPAddressInputTypeDto.ToString());
            }
        }
    }
}
