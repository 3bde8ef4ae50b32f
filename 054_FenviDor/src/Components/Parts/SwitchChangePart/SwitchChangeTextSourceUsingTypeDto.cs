/*
 * Chooses where switch-change text comes from: TextLib, Tag or None. TextLib, not None, is the
 * unset default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [DataContract(Name = "SwitchChangeTextSourceUsingType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchChangeTextSourceUsingTypeDto
    {
        [EnumMember(Value = "TextLib")]
        TextLib,
        [EnumMember(Value = "Tag")]
        Tag,
        [EnumMember(Value = "None")]
        None,
    }
}
