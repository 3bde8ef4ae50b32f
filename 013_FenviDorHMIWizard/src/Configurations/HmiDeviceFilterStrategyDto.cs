using System.Runtime.Serialization;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// Name and Namespace fix the serialized contract; changing either, or a member's value, breaks
    /// reading previously stored OEM settings.
    /// </summary>
    [DataContract(Name = "HmiDeviceFilterStrategy", Namespace = "http://schemas.hmivendor.example/studio/hmiconfig/oem")]
    public enum HmiDeviceFilterStrategyDto
    {
        /// <summary>
        /// All devices can be added
        /// </summary>
        [EnumMember] NoFilter = 0,
        /// <summary>
        /// Only devices within the specified white list can be added
        /// </summary>
        [EnumMember] White = 1,
    }
}
