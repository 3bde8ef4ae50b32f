/*
 * Serializable IP address input setting: an input type, a fixed address as text, a variable
 * address and an enable flag. The fixed text is stored as given without parsing, and members at
 * their default value are omitted on write.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Hmi.Address;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "IPAddressInputInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class IPAddressInputInfoDto
    {
        [DataMember(Name = "Type", EmitDefaultValue = false)]
        public IPAddressInputTypeDto Type { get; set; }

        [DataMember(Name = "Fixed", EmitDefaultValue = false)]
        public string Fixed { get; set; }

        [DataMember(Name = "Variable", EmitDefaultValue = false)]
        public AddressInfoDto Variable { get; set; }

        [DataMember(Name = "IsEnable", EmitDefaultValue = false)]
        public bool IsEnable { get; set; }
    }
}
