/*
 * Gives a loop direction: None, ForwardLoop or ReverseLoop. None is the zero member, so an unset
 * field reads as None.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "LoopDirectionType",
Namespace = "http://schemas.designer.example/model/1")]
    public enum LoopDirectionTypeDto
    {
        [EnumMember(Value = "None")]
        None,
        [EnumMember(Value = "ForwardLoop")]
        ForwardLoop,
        [EnumMember(Value = "ReverseLoop")]
        ReverseLoop,
    }
}
