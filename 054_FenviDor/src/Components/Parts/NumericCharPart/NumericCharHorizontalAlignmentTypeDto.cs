/*
 * Aligns text horizontally to Left, Center or Right. An unset field means Left, saved as that
 * text.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "NumericCharHorizontalAlignmentType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum NumericCharHorizontalAlignmentTypeDto
    {
        [EnumMember(Value = "Left")]
        Left,
        [EnumMember(Value = "Center")]
        Center,
        [EnumMember(Value = "Right")]
        Right,
    }

}
