/*
 * Chooses between RegisterSetup and Fixed for the broadcast information text, each serialized as
 * its name, and RegisterSetup is 0, the default.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// A broadcast information display type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "StringInfoType")]
    public enum StringInfoTypeDto
    {
        [EnumMember(Value = "RegisterSetup")]
        RegisterSetup = 0,
        [EnumMember(Value = "Fixed")]
        Fixed = 1,
    }
}
