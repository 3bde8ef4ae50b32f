/*
 * Speed settings as a data contract enum; Normal is 0 and the default, followed by Fast and then
 * Slow.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "SpeedType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum SpeedTypeDto {

        [EnumMember(Value = "Normal")]
        Normal,

        [EnumMember(Value = "Fast")]
        Fast,

        [EnumMember(Value = "Slow")]
        Slow

    }

}
