/*
 * Trigger modes as a data contract enum; OffToOn is 0 here but 2 in TriggerModeTypeDto.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "TriggerMode", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TriggerModeDto {

        [EnumMember(Value = "OffToOn")]
        OffToOn,

        [EnumMember(Value = "OnToOff")]
        OnToOff,

        [EnumMember(Value = "OnOff")]
        OnOff

    }
}
