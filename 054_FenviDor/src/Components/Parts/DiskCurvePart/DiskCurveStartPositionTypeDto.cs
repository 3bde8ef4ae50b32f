/*
 * Names where a disk curve starts. The serializer writes each member as its quoted text, and an
 * unset field reads as Up, the zero member.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    [DataContract(Name = "DiskCurveStartPositionType",
Namespace = "http://schemas.designer.example/model/1")]
    public enum DiskCurveStartPositionTypeDto
    {
        [EnumMember(Value = "Up")]
        Up,
        [EnumMember(Value = "Right")]
        Right,
        [EnumMember(Value = "Down")]
        Down,
        [EnumMember(Value = "Left")]
        Left,
        [EnumMember(Value = "Point")]
        Point,
    }
}
