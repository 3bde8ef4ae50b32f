/*
 * Two IP address input kinds as a data contract enum, with Fixed at 0 and thus the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "IPAddressInputType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum IPAddressInputTypeDto {

        [EnumMember(Value = "Fixed")]
        Fixed,

        [EnumMember(Value = "Variable")]
        Variable

    }
}
