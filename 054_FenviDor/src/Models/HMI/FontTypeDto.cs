/*
 * Font kinds as a data contract enum whose members serialize as their EnumMember text, which here
 * equals each C# name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI {

    /// <summary>
    /// Values are implicit, 0 to 5 in declared order, so inserting a member shifts every later
    /// number.
    /// </summary>
    [DataContract(Name = "FontType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum FontTypeDto {

        [EnumMember(Value = "Vector")]
        Vector,

        [EnumMember(Value = "Lattice")]
        Lattice,

        [EnumMember(Value = "Graphic")]
        Graphic,

        [EnumMember(Value = "Library")]
        Library,
        [EnumMember(Value = "CodeText")]
        CodeText,
        [EnumMember(Value = "Bold")]
        Bold

    }

}
