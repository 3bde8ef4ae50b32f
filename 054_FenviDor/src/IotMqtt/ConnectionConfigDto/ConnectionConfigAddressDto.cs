/*
 * Holds a Guid key, a status AddressInfoDto and a control AddressInfoDto, each paired with a bool
 * flag, as a data contract. Members at their default (Guid.Empty, null, false) are left out when
 * serialized and read back as those same defaults.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{ 
    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "ConnectionConfigAddressDto")]
    [Serializable]
    public class ConnectionConfigAddressDto
    {       
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AddressInfoDto StatusAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AddressInfoDto ControlAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsStatusAddress { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public bool IsControlAddress { get; set; }
    }
}
