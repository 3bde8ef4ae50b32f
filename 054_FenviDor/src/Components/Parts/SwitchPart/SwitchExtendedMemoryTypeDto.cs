/*
 * Names the storage a switch targets, USB1, USB2 or SD, stored by name under
 * SwitchExtendedMemoryType.
 */
using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The type of extended memory.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchExtendedMemoryType")]
    public enum SwitchExtendedMemoryTypeDto
    {
        [EnumMember(Value = "USB1")]
        USB1 = 0,
        [EnumMember(Value = "USB2")]
        USB2 = 1,
        [EnumMember(Value = "SD")]
        SD = 2,
        /// <summary>
        /// None is 3, not 0, so a default-initialized field holds USB1 rather than None.
        /// </summary>
        [EnumMember(Value = "None")]
        None = 3,
    }
}
