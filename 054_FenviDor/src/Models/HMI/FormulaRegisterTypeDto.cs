/*
 * Formula register kinds as a data contract enum; serialization writes the EnumMember string, so
 * renaming a Value changes the serialized text, while reordering changes only the numeric values.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    [DataContract(Name = "FormulaRegisterType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum FormulaRegisterTypeDto {

        [EnumMember(Value = "Word")]
        Word,

        [EnumMember(Value = "Bit")]
        Bit,

        [EnumMember(Value = "Index")]
        Index,

        [EnumMember(Value = "WordIndex")]
        WordIndex,

        [EnumMember(Value = "BitIndex")]
        BitIndex,

        [EnumMember(Value = "FormulaData")]
        FormulaData,

        /// <summary>
        /// System is 6 and AdditionalSystem is 7.
        /// </summary>
        [EnumMember(Value = "System")]
        System,

        [EnumMember(Value = "AdditionalSystem")]
        AdditionalSystem

    }

}
