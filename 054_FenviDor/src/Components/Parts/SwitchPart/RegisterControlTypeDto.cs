/*
 * Chooses the register control kind: bit, word, combined bits, recipe index, bit string or NoUse.
 * BitRegister is the zero member, so NoUse must be set explicitly.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "RegisterControlType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum RegisterControlTypeDto
    {
        [EnumMember(Value = "BitRegister")]
        BitRegister,
        [EnumMember(Value = "WordRegister")]
        WordRegister,
        [EnumMember(Value = "MultiBitCombine")]
        MultiBitCombine,
        [EnumMember(Value = "RecipeIndex")]
        RecipeIndex,
        [EnumMember(Value = "NoUse")]
        NoUse,
        [EnumMember(Value = "BitString")]
        BitString
    }
}
