/*
 * OPC UA security policy choices as a data contract enum, serialized under EnumMember strings
 * equal to the policy names.
 */
using System.Runtime.Serialization;

namespace FenviDor.OPCUA {
    [DataContract(Name = "OPCUASecurityPolicy", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum OPCUASecurityPolicyDto {

        /// <summary>
        /// None is 0, so an unassigned field of this type selects None.
        /// </summary>
        [EnumMember(Value = "None")]
        None,

        [EnumMember(Value = "Basic128Rsa15")]
        Basic128Rsa15,

        [EnumMember(Value = "Basic256")]
        Basic256,

        [EnumMember(Value = "Basic256Sha256")]
        Basic256Sha256,

        [EnumMember(Value = "Aes128Sha256RsaOaep")]
        Aes128Sha256RsaOaep,

        [EnumMember(Value = "Aes256Sha256RsaPss")]
        Aes256Sha256RsaPss

    }

}
