/*
 * Picks AND, OR or XOR, saved in upper case exactly as written. Reading "and" fails, and AND is
 * the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "NumericalLogicType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum NumericalLogicTypeDto
    {
        [EnumMember(Value = "AND")]
        AND,
        [EnumMember(Value = "OR")]
        OR,
        [EnumMember(Value = "XOR")]
        XOR,
    }
}
