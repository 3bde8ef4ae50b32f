/*
 * Gives an offset direction, Left or Right, saved by name. An unset field means Left.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "OffSetType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum OffSetTypeDto
    {
        [EnumMember(Value = "Left")]
        Left,
        [EnumMember(Value = "Right")]
        Right,
    }
}
