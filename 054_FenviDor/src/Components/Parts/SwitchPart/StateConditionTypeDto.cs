/*
 * Chooses the state condition as Bit, Range or OnLine, saved by name. Bit is the default for an
 * unset field.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "StateConditionType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum StateConditionTypeDto
    {
        [EnumMember(Value = "Bit")]
        Bit,
        [EnumMember(Value = "Range")]
        Range,
        [EnumMember(Value = "OnLine")]
        OnLine
    }
}
