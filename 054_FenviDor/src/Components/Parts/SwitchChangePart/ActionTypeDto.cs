/*
 * Names the switch action Down, Up or None. Down is the zero member, so None is not the default
 * for an unset field.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [DataContract(Name = "ActionType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum ActionTypeDto
    {
        [EnumMember(Value = "Down")]
        Down,
        [EnumMember(Value = "Up")]
        Up,
        [EnumMember(Value = "None")]
        None,
    }
}
