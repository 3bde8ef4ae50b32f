/*
 * Lists the operations of a word switch, from arithmetic such as Add and Subtract to ASCII,
 * Bitwise, Logic, AddrCompare, BitScale and the two assign kinds, each stored by name under
 * SwitchWordFuncType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The word function type of the word switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchWordFuncType")]
    public enum SwitchWordFuncTypeDto
    {
        /// <summary>
        /// Values run 0 through 11 without gaps, and Add is what an unset field holds.
        /// </summary>
        [EnumMember(Value = "Add")]
        Add = 0,
        [EnumMember(Value = "Subtract")]
        Subtract = 1,
        [EnumMember(Value = "Increase")]
        Increase = 2,
        [EnumMember(Value = "Decrease")]
        Decrease = 3,
        [EnumMember(Value = "Constant")]
        Constant = 4,
        [EnumMember(Value = "ASCII")]
        ASCII = 5,
        [EnumMember(Value = "Bitwise")]
        Bitwise = 6,
        [EnumMember(Value = "Logic")]
        Logic = 7,
        [EnumMember(Value = "AddrCompare")]
        AddrCompare = 8,
        [EnumMember(Value = "BitScale")]
        BitScale = 9,
        [EnumMember(Value = "AssignPlus")]
        AssignPlus = 10,
        [EnumMember(Value = "AssignMinus")]
        AssignMinus = 11,
    }
}
