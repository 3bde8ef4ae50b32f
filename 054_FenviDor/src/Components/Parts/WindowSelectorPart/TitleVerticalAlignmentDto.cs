/*
 * Stores a title's vertical alignment as its EnumMember string, so changing a Value, not the
 * member order, stops existing serialized data from reading back.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.WindowSelectorPart
{
    [DataContract(Name = "TitleVerticalAlignment", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TitleVerticalAlignmentDto
    {
        [EnumMember(Value = "Top")] Top,
        [EnumMember(Value = "Center")] Center,
        [EnumMember(Value = "Bottom")] Bottom
    }
}
