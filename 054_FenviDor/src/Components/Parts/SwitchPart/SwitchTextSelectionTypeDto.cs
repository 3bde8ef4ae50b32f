/*
 * Marks the Begin or End of a text selection. Begin is 0, so an unset field means Begin, and both
 * are stored under SwitchTextSelectionType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The type of text selection.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchTextSelectionType")]
    public enum SwitchTextSelectionTypeDto
    {
        [EnumMember(Value = "Begin")]
        Begin = 0,
        [EnumMember(Value = "End")]
        End = 1,
    }
}
