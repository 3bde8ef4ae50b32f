/*
 * Holds the word switch logic modes, the operators AND through NOT followed by In, Out, On, Off
 * and Never, serialized as those strings under SwitchLogicMode.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The word logic function in Switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchLogicMode")]
    public enum SwitchLogicModeDto
    {
        /// <summary>
        /// AND through NOT are written in upper case, In through Never in mixed case.
        /// </summary>
        [EnumMember(Value = "AND")]
        AND = 0,
        [EnumMember(Value = "OR")]
        OR = 1,
        [EnumMember(Value = "XOR")]
        XOR = 2,
        [EnumMember(Value = "NOT")]
        NOT = 3,
        [EnumMember(Value = "In")]
        In = 4,
        [EnumMember(Value = "Out")]
        Out = 5,
        [EnumMember(Value = "On")]
        On = 6,
        [EnumMember(Value = "Off")]
        Off = 7,
        [EnumMember(Value = "Never")]
        Never = 8,
    }
}
