/*
 * Lists the text edits Copy, Cut, Paste and DeleteRow, each stored by name under the contract name
 * SwitchTextManipulationType, with Copy as the zero default.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The type of text management.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchTextManipulationType")]
    public enum SwitchTextManipulationTypeDto
    {
        [EnumMember(Value = "Copy")]
        Copy = 0,
        [EnumMember(Value = "Cut")]
        Cut = 1,
        [EnumMember(Value = "Paste")]
        Paste = 2,
        [EnumMember(Value = "DeleteRow")]
        DeleteRow = 3,
    }
}
