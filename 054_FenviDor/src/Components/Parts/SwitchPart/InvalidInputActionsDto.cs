/*
 * Decides the reaction to invalid input, ShowErrorState or KeepCurrentState. The error state is
 * the zero member and the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "InvalidInputActions",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum InvalidInputActionsDto
    {
        [EnumMember(Value = "ShowErrorState")]
        ShowErrorState,
        [EnumMember(Value = "KeepCurrentState")]
        KeepCurrentState
    }
}
