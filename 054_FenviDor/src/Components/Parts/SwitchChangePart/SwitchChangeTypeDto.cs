/*
 * Chooses whether a switch change acts on a Bit or a Word, stored by those names. Bit is the
 * default.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [DataContract(Name = "SwitchChangeType",
        Namespace = "http://schemas.designer.example/model/1")]
    public enum SwitchChangeTypeDto
    {
        [EnumMember(Value = "Bit")]
        Bit,
        [EnumMember(Value = "Word")]
        Word,
    }
}
