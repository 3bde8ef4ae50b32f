/*
 * Lists the moves and actions of a keyboard mapping key, each stored by its name under
 * SwitchMapKeyboardFunction.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The function type of the keyboard mapping function key.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchMapKeyboardFunction")]
    public enum SwitchMapKeyboardFunctionDto
    {
        [EnumMember(Value = "Forward")]
        Forward = 0,
        [EnumMember(Value = "Backward")]
        Backward = 1,
        [EnumMember(Value = "Upward")]
        Upward = 2,
        [EnumMember(Value = "Downward")]
        Downward = 3,
        /// <summary>
        /// Cancel and Return here are 4 and 5, not the numbers they have in
        /// SwitchKeyboardFuncTypeDto.
        /// </summary>
        [EnumMember(Value = "Cancel")]
        Cancel = 4,
        [EnumMember(Value = "Return")]
        Return = 5,
    }
}
