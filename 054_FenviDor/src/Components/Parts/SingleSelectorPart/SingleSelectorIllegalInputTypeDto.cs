/*
 * Decides what a single selector does with illegal input: ShowErrorState or KeepCurrentState.
 * ShowErrorState is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    [DataContract(Name = "SingleSelectorIllegalInputType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SingleSelectorIllegalInputTypeDto
    {
        [EnumMember(Value = "ShowErrorState")]
        ShowErrorState,
        [EnumMember(Value = "KeepCurrentState")]
        KeepCurrentState,
    }
}
