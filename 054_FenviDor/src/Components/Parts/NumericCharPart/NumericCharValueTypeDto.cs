/*
 * Marks a value as Constant or Variable, stored by those names. An unset field reads as Constant,
 * the zero member.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "NumericCharValueType",
        Namespace = "http://schemas.designer.example/model/1")]
   public enum NumericCharValueTypeDto
    {
        [EnumMember(Value = "Constant")]
        Constant,
        [EnumMember(Value = "Variable")]
        Variable,
    }
}
