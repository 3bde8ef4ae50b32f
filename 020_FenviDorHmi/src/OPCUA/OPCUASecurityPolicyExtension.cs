/*
 * Maps OPC UA security policies between the FenviDor.OPCUA enum and its DTO enum, each named
 * member to its namesake in both directions: None, Basic128Rsa15, Basic256, Basic256Sha256,
 * Aes128Sha256RsaOaep and Aes256Sha256RsaPss. The two methods are inverses over these six values.
 * Neither method picks a default, and a value that matches no case throws. A new policy member
 * therefore has to be added to both switches, or conversion in that direction fails at run time.
 */
using System;
using FenviDor.OPCUA;

namespace FenviDor.Hmi.OPCUA
{
    public static class OPCUASecurityPolicyExtension
    {
        public static OPCUASecurityPolicyDto ToDto(this OPCUASecurityPolicy securityPolicy)
        {
            switch (securityPolicy)
            {
                case OPCUASecurityPolicy.None:
                    return OPCUASecurityPolicyDto.None;
                case OPCUASecurityPolicy.Basic128Rsa15:
                    return OPCUASecurityPolicyDto.Basic128Rsa15;
                case OPCUASecurityPolicy.Basic256:
                    return OPCUASecurityPolicyDto.Basic256;
                case OPCUASecurityPolicy.Basic256Sha256:
                    return OPCUASecurityPolicyDto.Basic256Sha256;
                case OPCUASecurityPolicy.Aes128Sha256RsaOaep:
                    return OPCUASecurityPolicyDto.Aes128Sha256RsaOaep;
                case OPCUASecurityPolicy.Aes256Sha256RsaPss:
                    return OPCUASecurityPolicyDto.Aes256Sha256RsaPss;
                // An undefined value such as (OPCUASecurityPolicy)42 lands here. The message ends
                // in ".42" because ToString of an unnamed enum value gives its number.
                default:
                    throw new System.InvalidCastException("unknown type:" + securityPolicy.GetType() + "." + securityPolicy.ToString());
            }
        }

        public static OPCUASecurityPolicy FromDto(this OPCUASecurityPolicyDto securityPolicyDto)
        {
            switch (securityPolicyDto)
            {
                case OPCUASecurityPolicyDto.None:
                    return OPCUASecurityPolicy.None;
                case OPCUASecurityPolicyDto.Basic128Rsa15:
                    return OPCUASecurityPolicy.Basic128Rsa15;
                case OPCUASecurityPolicyDto.Basic256:
                    return OPCUASecurityPolicy.Basic256;
                case OPCUASecurityPolicyDto.Basic256Sha256:
                    return OPCUASecurityPolicy.Basic256Sha256;
                case OPCUASecurityPolicyDto.Aes128Sha256RsaOaep:
                    return OPCUASecurityPolicy.Aes128Sha256RsaOaep;
                case OPCUASecurityPolicyDto.Aes256Sha256RsaPss:
                    return OPCUASecurityPolicy.Aes256Sha256RsaPss;
                default:
                    throw new System.InvalidCastException("unknown type:" + securityPolicyDto.GetType() + "." + securityPolicyDto.ToString());
            }
        }
    }
}
