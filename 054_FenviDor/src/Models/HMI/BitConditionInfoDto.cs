/*
 * Serializable settings for a bit condition: the trigger mode and whether it reverses
 * automatically. A false IsAutoReverse is omitted on write and reads back as false.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "BitConditionInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class BitConditionInfoDto
    {
        [DataMember(Name = "TriggerMode", EmitDefaultValue = false)]
        public TriggerModeTypeDto TriggerMode { get; set; }

        [DataMember(Name = "IsAutoReverse", EmitDefaultValue = false)]
        public bool IsAutoReverse { get; set; }
    }
}
