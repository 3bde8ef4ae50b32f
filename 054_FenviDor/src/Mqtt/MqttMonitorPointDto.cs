/*
 * Describes one monitored MQTT point: a name, the address and data types, decimal and
 * string-length settings, a read/write mode and a target address. Unlike the HMI types, it holds
 * the newer AddressDto directly, the form that AddressInfoDto.ToNewAddress produces. A DecimalBit
 * or StringLength of zero is omitted on write.
 */
using System.Runtime.Serialization;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Mqtt
{
    [DataContract(Name = "MqttMonitorPoint", Namespace = DataContractConstants.Namespace)]
    public class MqttMonitorPointDto
    {

        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "AddressType", EmitDefaultValue = false)]
        public AddressTypeDto AddressType { get; set; }

        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public DataTypeDto DataType { get; set; }

        [DataMember(Name = "DecimalBit", EmitDefaultValue = false)]
        public int DecimalBit { get; set; }

        [DataMember(Name = "StringLength", EmitDefaultValue = false)]
        public int StringLength { get; set; }

        [DataMember(Name = "IsReadAndWrite", EmitDefaultValue = false)]
        public ReadAndWriteTypeDto IsReadAndWrite { get; set; }

        [DataMember(Name = "Address", EmitDefaultValue = false)]
        public AddressDto Address { get; set; }
    }
}
