/*
 * Numeric display bases as a data contract enum; Oct is 0, so it is the default value.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "HexType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HexTypeDto {

        [EnumMember(Value = "Oct")]
        Oct,

        [EnumMember(Value = "Dec")]
        Dec,

        [EnumMember(Value = "Hex")]
        Hex

    }
}
