/*
 * Number source kinds as a data contract enum with implicit values 0 to 2; Variable is the
 * default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "NumberType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum NumberTypeDto {

        [EnumMember(Value = "Variable")]
        Variable,

        [EnumMember(Value = "Constant")]
        Constant,

        [EnumMember(Value = "Static")]
        Static

    }
}
