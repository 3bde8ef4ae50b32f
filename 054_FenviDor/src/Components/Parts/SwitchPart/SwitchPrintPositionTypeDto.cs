/*
 * Gives the three positions of a print function key, CurrentPage, NextPage and ObjectCenter, each
 * serialized as its name under SwitchPrintPositionType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The position of the print function keys.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchPrintPositionType")]
    public enum SwitchPrintPositionTypeDto
    {
        [EnumMember(Value = "CurrentPage")]
        CurrentPage = 0,
        [EnumMember(Value = "NextPage")]
        NextPage = 1,
        [EnumMember(Value = "ObjectCenter")]
        ObjectCenter = 2,
    }
}
