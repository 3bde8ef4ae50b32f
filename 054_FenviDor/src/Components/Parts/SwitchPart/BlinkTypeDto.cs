/*
 * Chooses what blinks: None, Text or Picture, saved by name. None is the default for an unset
 * field.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "BlinkType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum BlinkTypeDto
    {
        [EnumMember(Value = "None")]
        None,
        [EnumMember(Value = "Text")]
        Text,
        [EnumMember(Value = "Picture")]
        Picture
    }
}
