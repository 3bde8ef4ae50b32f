/*
 * PLC trigger condition kinds as a data contract enum; BitStatus is 0 and therefore the value that
 * an unassigned field holds.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "PLCTriggerConditionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PLCTriggerConditionTypeDto {

        [EnumMember(Value = "BitStatus")]
        BitStatus,

        [EnumMember(Value = "WordValue")]
        WordValue,

        [EnumMember(Value = "Condition")]
        Condition,

        [EnumMember(Value = "Indifferent")]
        Indifferent

    }
}
