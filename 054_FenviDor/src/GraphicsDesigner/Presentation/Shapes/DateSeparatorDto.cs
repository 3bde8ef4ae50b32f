/*
 * Separator between date parts, stored by EnumMember string; Slash is value 0 and therefore the
 * default when unset.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "DateSeparator", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DateSeparatorDto
    {
        [EnumMember(Value = "Slash")] Slash,
        [EnumMember(Value = "Line")] Line,
        [EnumMember(Value = "Dot")] Dot
    }
}
