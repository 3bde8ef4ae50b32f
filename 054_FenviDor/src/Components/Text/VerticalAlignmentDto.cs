/*
 * Text vertical alignment stored by string; unlike TitleVerticalAlignmentDto, it offers Stretch
 * beyond Top, Center and Bottom.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Text
{
    [DataContract(Name = "VerticalAlignment", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum VerticalAlignmentDto
    {
        [EnumMember(Value = "Top")] Top,
        [EnumMember(Value = "Center")] Center,
        [EnumMember(Value = "Bottom")] Bottom,
        [EnumMember(Value = "Stretch")] Stretch
    }
}
