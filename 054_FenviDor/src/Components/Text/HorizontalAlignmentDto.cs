/*
 * Text horizontal alignment for the data contract; Stretch is a fourth choice beside Left, Center
 * and Right, each stored by its string.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Text
{
    [DataContract(Name = "HorizontalAlignment", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HorizontalAlignmentDto
    {
        [EnumMember(Value = "Left")] Left,
        [EnumMember(Value = "Center")] Center,
        [EnumMember(Value = "Right")] Right,
        [EnumMember(Value = "Stretch")] Stretch
    }
}
