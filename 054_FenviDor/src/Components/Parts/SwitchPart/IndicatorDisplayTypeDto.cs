/*
 * Chooses an indicator display mode: RegisterMode, AutoLoopMode, FaultStepSelect or
 * DisplayingSystemState, each stored by its full member name. RegisterMode is the default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "IndicatorDisplayType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum IndicatorDisplayTypeDto
    {
        [EnumMember(Value = "RegisterMode")]
        RegisterMode,
        [EnumMember(Value = "AutoLoopMode")]
        AutoLoopMode,
        [EnumMember(Value = "FaultStepSelect")]
        FaultStepSelect,
        [EnumMember(Value = "DisplayingSystemState")]
        DisplayingSystemState,
    }
}
