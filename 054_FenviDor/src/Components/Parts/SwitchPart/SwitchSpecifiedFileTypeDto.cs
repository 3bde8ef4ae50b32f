using System.Runtime.Serialization;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// The file path to execute the execution of the program.
    /// </summary>
    [DataContract(Namespace = "http://schemas.model.example/fs/model/1", Name = "SwitchSpecifiedFileType")]
    public enum SwitchSpecifiedFileTypeDto
    {
        /// <summary>
        /// The first three names and numbers match the extended-memory enum, and HMI is added as 3.
        /// </summary>
        [EnumMember(Value = "USB1")]
        USB1 = 0,
        [EnumMember(Value = "USB2")]
        USB2 = 1,
        [EnumMember(Value = "SD")]
        SD = 2,
        [EnumMember(Value = "HMI")]
        HMI = 3,
    }
}
