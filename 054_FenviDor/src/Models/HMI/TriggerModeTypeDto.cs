/*
 * Trigger mode kinds as a data contract enum; names shared with TriggerModeDto line up only by
 * name, since OnToOff is 1 in both but OffToOn differs.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "TriggerModeType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TriggerModeTypeDto {
        [EnumMember(Value = "TwoWay")]
        TwoWay,

        [EnumMember(Value = "OnToOff")]
        OnToOff,

        [EnumMember(Value = "OffToOn")]
        OffToOn,

        [EnumMember(Value = "Stable")]
        Stable
    }
}
