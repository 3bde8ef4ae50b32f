/*
 * Gives the pop-up position as a three-by-three grid, named column first, then row, such as
 * Left_Up or Right_Center. Members run column by column, so Center_Center has numeric position 4.
 * The saved text keeps the underscore, and Left_Up is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    [DataContract(Name = "KeyPopPosition",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum KeyPopPositionDto
    {
        [EnumMember(Value = "Left_Up")]
        Left_Up,
        [EnumMember(Value = "Left_Center")]
        Left_Center,
        [EnumMember(Value = "Left_Down")]
        Left_Down,
        [EnumMember(Value = "Center_Up")]
        Center_Up,
        [EnumMember(Value = "Center_Center")]
        Center_Center,
        [EnumMember(Value = "Center_Down")]
        Center_Down,
        [EnumMember(Value = "Right_Up")]
        Right_Up,
        [EnumMember(Value = "Right_Center")]
        Right_Center,
        [EnumMember(Value = "Right_Down")]
        Right_Down,
    }
}
