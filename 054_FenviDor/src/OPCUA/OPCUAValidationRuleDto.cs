/*
 * Validation rules as a data contract enum; Anonymous is 0, so an unassigned field of this type
 * selects it.
 */
using System.Runtime.Serialization;

namespace FenviDor.OPCUA {

    [DataContract(Name = "OPCUAValidationRule", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum OPCUAValidationRuleDto {

        [EnumMember(Value = "Anonymous")]
        Anonymous,

        [EnumMember(Value = "AccountPassword")]
        AccountPassword,

        [EnumMember(Value = "Certificate")]
        Certificate

    }
}
