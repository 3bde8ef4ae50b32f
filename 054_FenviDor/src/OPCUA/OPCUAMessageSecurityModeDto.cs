/*
 * OPC UA message security modes as a data contract enum; None is 0 and therefore the default
 * value.
 */
using System.Runtime.Serialization;

namespace FenviDor.OPCUA {
    [DataContract(Name = "OPCUAMessageSecurityMode", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum OPCUAMessageSecurityModeDto {

        [EnumMember(Value = "None")]
        None,

        [EnumMember(Value = "Sign")]
        Sign,

        [EnumMember(Value = "SignAndEncrypt")]
        SignAndEncrypt

    }
}
