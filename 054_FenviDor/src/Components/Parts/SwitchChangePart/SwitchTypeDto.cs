/*
 * Names what a switch does: Open, Close, Not, Reset or ButtonTask, each stored by its text. Open
 * is the zero member and so the default when unset.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [DataContract(Name = "SwitchType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchTypeDto
    {
        [EnumMember(Value = "Open")]
        Open,
        [EnumMember(Value = "Close")]
        Close,
        [EnumMember(Value = "Not")]
        Not,
        [EnumMember(Value = "Reset")]
        Reset,
        [EnumMember(Value = "ButtonTask")]
        ButtonTask,
    }
}
