/*
 * Lists the directions a cursor-moving switch can take, each serialized as its own name under the
 * contract name SwitchCursorDirection rather than as its number.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The cursor moving direction of the cursor moving switch.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchCursorDirection")]
    public enum SwitchCursorDirectionDto
    {
        [EnumMember(Value = "MoveUp")]
        MoveUp = 0,
        [EnumMember(Value = "MoveDown")]
        MoveDown = 1,
        [EnumMember(Value = "MoveLeft")]
        MoveLeft = 2,
        [EnumMember(Value = "MoveRight")]
        MoveRight = 3,
        /// <summary>
        /// BOL and EOL are stored as exactly those strings, so saved text must match them letter
        /// for letter.
        /// </summary>
        [EnumMember(Value = "BOL")]
        BOL = 4,
        [EnumMember(Value = "EOL")]
        EOL = 5,
        [EnumMember(Value = "First")]
        First = 6,
        [EnumMember(Value = "Last")]
        Last = 7,
    }
}
