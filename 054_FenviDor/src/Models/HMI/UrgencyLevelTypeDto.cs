/*
 * Urgency levels as a data contract enum; values rise from HIGH_LEVEL at 0 to LOW_LEVEL at 2, and
 * HIGH_LEVEL is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "UrgencyLevelType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum UrgencyLevelTypeDto {

        [EnumMember(Value = "HIGH_LEVEL")]
        HIGH_LEVEL,

        [EnumMember(Value = "NORMAL_LEVEL")]
        NORMAL_LEVEL,

        [EnumMember(Value = "LOW_LEVEL")]
        LOW_LEVEL

    }
}
