/*
 * Lists the actions a keyboard switch can send, from Return and Backspace to cursor moves, text
 * selection, text editing and keyboard mapping, stored by name under SwitchKeyboardFuncType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The keyboard function type of the keyboard switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchKeyboardFuncType")]
    public enum SwitchKeyboardFuncTypeDto
    {
        [EnumMember(Value = "Return")]
        Return = 0,
        [EnumMember(Value = "Backspace")]
        Backspace = 1,
        [EnumMember(Value = "Clear")]
        Clear = 2,
        [EnumMember(Value = "Cancel")]
        Cancel = 3,
        [EnumMember(Value = "Unicode")]
        Unicode = 4,
        [EnumMember(Value = "MoveCursor")]
        MoveCursor = 5,
        [EnumMember(Value = "SelectText")]
        SelectText = 6,
        [EnumMember(Value = "ManipulateText")]
        ManipulateText = 7,
        [EnumMember(Value = "MapKeyboard")]
        MapKeyboard = 8,
        /// <summary>
        /// None is 9, the last value, so zero, the default, means Return rather than no action.
        /// </summary>
        [EnumMember(Value = "None")]
        None = 9,
    }
}
