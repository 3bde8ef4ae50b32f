/*
 * Serializable numeric value description carrying a number type, a constant given as text, a
 * variable address and an enable flag. Members at their default value, such as a null Constant or
 * a false Enable, are not written.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Hmi.Address;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "DataInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class DataInfoDto
    {
        [DataMember(Name = "Type", EmitDefaultValue = false)]
        public NumberTypeDto Type { get; set; }

        [DataMember(Name = "Constant", EmitDefaultValue = false)]
        public string Constant { get; set; }

        [DataMember(Name = "Variable", EmitDefaultValue = false)]
        public AddressInfoDto Variable { get; set; }

        [DataMember(Name = "Enable", EmitDefaultValue = false)]
        public bool Enable { get; set; }
    }
}
