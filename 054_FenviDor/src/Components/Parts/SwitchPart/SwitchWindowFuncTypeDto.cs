/*
 * Lists what a window switch does: switching, closing, popping up, returning, showing the control
 * bar or going back home, each stored by name under SwitchWindowFuncType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The window function type of the window switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchWindowFuncType")]
    public enum SwitchWindowFuncTypeDto
    {
        [EnumMember(Value = "Switch")]
        Switch = 0,
        [EnumMember(Value = "Close")]
        Close = 1,
        [EnumMember(Value = "Popup")]
        Popup = 2,
        [EnumMember(Value = "Return")]
        Return = 3,
        [EnumMember(Value = "ControlBar")]
        ControlBar = 4,
        [EnumMember(Value = "BackHome")]
        BackHome = 5,
    }
}
