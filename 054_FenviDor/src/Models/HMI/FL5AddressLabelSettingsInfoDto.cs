/*
 * Lowercase-named data contracts for FL5 address label settings. A settings root holds a list of
 * map entries and one RTU serial block, and each map entry gives a name, type, start address as
 * text, quantity, station and offset.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// With no Name or Namespace given, the contract name is the class name and the namespace is
    /// derived from the CLR namespace. A Map or Rtu left null is omitted.
    /// </summary>
    [DataContract]
    public class FL5AddressLabelSettingsInfoDto
    {
        [DataMember(Name = "map", EmitDefaultValue = false)]
        public System.Collections.Generic.List<FL5AddressLabelMapInfoDto> Map { get; set; }

        [DataMember(Name = "rtu", EmitDefaultValue = false)]
        public FL5AddressLabelRTUInfoDto Rtu { get; set; }
    }

    [DataContract]
    public class FL5AddressLabelRTUInfoDto
    {
        /// <summary>
        /// These members keep the default EmitDefaultValue, so zero and null values are written
        /// out, unlike the members of the settings root.
        /// </summary>
        [DataMember(Name = "baudrate")]
        public int BaudRate { get; set; }

        [DataMember(Name = "dataBits")]
        public int DataBits { get; set; }

        [DataMember(Name = "stopBits")]
        public int StopBits { get; set; }

        [DataMember(Name = "parity")]
        public string Parity { get; set; }
    }

    [DataContract]
    public class FL5AddressLabelMapInfoDto
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "modbusStartAddr")]
        public string ModbusStartAddr { get; set; }

        [DataMember(Name = "modbusQuantity")]
        public int ModbusQuantity { get; set; }

        [DataMember(Name = "stationId")]
        public int StationId { get; set; }

        [DataMember(Name = "offset")]
        public int Offset { get; set; }
    }
}
