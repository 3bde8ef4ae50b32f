/*
 * Decides the switch-change reaction to illegal input, ShowErrorState or KeepCurrentState, under
 * its own contract name. ShowErrorState is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [DataContract(Name = "SwitchChangeIllegalInputType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchChangeIllegalInputTypeDto
    {
        [EnumMember(Value = "ShowErrorState")]
        ShowErrorState,
        [EnumMember(Value = "KeepCurrentState")]
        KeepCurrentState,
    }
}
