/*
 * Serializable device record giving an id, a name, a numeric device id and a device type. The
 * label file DTOs list these records beside their labels, and default values such as a DeviceId of
 * 0 are omitted on write.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.HMIWizard;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "DeviceCoreInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class DeviceCoreInfoDto
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public int DeviceId { get; set; }

        [DataMember(Name = "DeviceType", EmitDefaultValue = false)]
        public DeviceTypeDto DeviceType { get; set; }
    }
}
