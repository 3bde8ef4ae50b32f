/*
 * Aligns text vertically to Top, Center or Bottom. This Center belongs to a separate contract type
 * from the horizontal Center, though both save the same text.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "NumericCharVerticalAlignmentType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum NumericCharVerticalAlignmentTypeDto
    {
        [EnumMember(Value = "Top")]
        Top,
        [EnumMember(Value = "Center")]
        Center,
        [EnumMember(Value = "Bottom")]
        Bottom,
    }
}
