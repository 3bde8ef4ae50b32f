/*
 * Converts the OPC UA update mode, read or subscribe, between the FenviDor.OPCUA enum and its DTO
 * enum. Each direction maps the two named members to their namesakes and throws
 * InvalidCastException for any other value, so the methods are exact inverses over ReadMode and
 * SubscribeMode.
 */
using System;
using FenviDor.OPCUA;

namespace FenviDor.Hmi.OPCUA
{
    public static class OPCUAUpdateModeExtension
    {
        public static OPCUAUpdateModeDto ToDto(this OPCUAUpdateMode updateMode)
        {
            switch (updateMode)
            {
                case OPCUAUpdateMode.ReadMode:
                    return OPCUAUpdateModeDto.ReadMode;
                case OPCUAUpdateMode.SubscribeMode:
                    return OPCUAUpdateModeDto.SubscribeMode;
                // The message carries the type name and the raw value.
                default:
                    throw new System.InvalidCastException("unknown type:" + updateMode.GetType() + "." + updateMode.ToString());
            }
        }

        public static OPCUAUpdateMode FromDto(this OPCUAUpdateModeDto updateModeDto)
        {
            switch (updateModeDto)
            {
                case OPCUAUpdateModeDto.ReadMode:
                    return OPCUAUpdateMode.ReadMode;
                case OPCUAUpdateModeDto.SubscribeMode:
                    return OPCUAUpdateMode.SubscribeMode;
                default:
                    throw new System.InvalidCastException("unknown type:" + updateModeDto.GetType() + "." + updateModeDto.ToString());
            }
        }
    }
}
