/*
 * Converts OPC UA message security modes between the FenviDor.OPCUA enum and its DTO enum, in both
 * directions. Each of None, Sign and SignAndEncrypt maps to the member of the same name, so ToDto
 * and FromDto are inverses over these three values and a round trip returns the starting value.
 */
using System;
using FenviDor.OPCUA;

namespace FenviDor.Hmi.OPCUA
{
    public static class OPCUAMessageSecurityModeExtension
    {
        public static OPCUAMessageSecurityModeDto ToDto(this OPCUAMessageSecurityMode messageSecurityMode)
        {
            switch (messageSecurityMode)
            {
                case OPCUAMessageSecurityMode.None:
                    return OPCUAMessageSecurityModeDto.None;
                case OPCUAMessageSecurityMode.Sign:
                    return OPCUAMessageSecurityModeDto.Sign;
                case OPCUAMessageSecurityMode.SignAndEncrypt:
                    return OPCUAMessageSecurityModeDto.SignAndEncrypt;
                // Reached only by a value outside the three named members, such as an integer cast
                // to the enum. The message then ends in the raw number, e.g. ".99".
                default:
                    throw new System.InvalidCastException("unknown type:" + messageSecurityMode.GetType() + "." + messageSecurityMode.ToString());
            }
        }

        public static OPCUAMessageSecurityMode FromDto(this OPCUAMessageSecurityModeDto messageSecurityModeDto)
        {
            switch (messageSecurityModeDto)
            {
                case OPCUAMessageSecurityModeDto.None:
                    return OPCUAMessageSecurityMode.None;
                case OPCUAMessageSecurityModeDto.Sign:
                    return OPCUAMessageSecurityMode.Sign;
                case OPCUAMessageSecurityModeDto.SignAndEncrypt:
                    return OPCUAMessageSecurityMode.SignAndEncrypt;
                // Same rule as ToDto: an unnamed DTO value throws instead of falling back to None.
                default:
                    throw new System.InvalidCastException("unknown type:" + messageSecurityModeDto.GetType() + "." + messageSecurityModeDto.ToString());
            }
        }
    }
}
