/*
 * Describes the HMI's own network settings as a data contract. It holds how the IP is obtained,
 * value types for the IP, subnet mask, gateway and first DNS, the address strings themselves, an
 * optional second Ethernet interface, the display type and the list of port settings.
 * HMIProjectInfoDto.Default fills Ports with four PortInfoDto defaults and leaves every other
 * member at its default.
 */
namespace FenviDor.HMIWizard
{
    using System.Collections.Generic;

    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract(Name = "LocalConnectionInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class LocalConnectionInfoDto
    {
        [DataMember(Name = "IPObtainWay", EmitDefaultValue = false)]
        public IPObtainWayDto IPObtainWay { get; set; }

        [DataMember(Name = "IPType", EmitDefaultValue = false)]
        public IPValueTypeDto IPType { get; set; }

        [DataMember(Name = "SubnetMaskType", EmitDefaultValue = false)]
        public IPValueTypeDto SubnetMaskType { get; set; }

        [DataMember(Name = "GateWayType", EmitDefaultValue = false)]
        public IPValueTypeDto GateWayType { get; set; }

        [DataMember(Name = "DNS1Type", EmitDefaultValue = false)]
        public IPValueTypeDto DNS1Type { get; set; }

        /// <summary>
        /// Addresses are kept as strings, with no parsing or validation here.
        /// </summary>
        [DataMember(Name = "IP", EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(Name = "GateWay", EmitDefaultValue = false)]
        public string GateWay { get; set; }

        [DataMember(Name = "SubnetMask", EmitDefaultValue = false)]
        public string SubnetMask { get; set; }

        [DataMember(Name="Port",EmitDefaultValue=false)]
        public int Port { get; set; }

        [DataMember(Name = "DNS1", EmitDefaultValue = false)]
        public string DNS1 { get; set; }

        [DataMember(Name = "DNS2", EmitDefaultValue = false)]
        public string DNS2 { get; set; }

        /// <summary>
        /// Ethernet2Checked and the IP2, GateWay2 and SubnetMask2 strings are stored independently,
        /// and nothing here clears the second set when the flag is false.
        /// </summary>
        [DataMember(Name = "Ethernet2Checked", EmitDefaultValue = false)]
        public bool Ethernet2Checked { get; set; }

        [DataMember(Name = "IP2", EmitDefaultValue = false)]
        public string IP2 { get; set; }

        [DataMember(Name = "GateWay2", EmitDefaultValue = false)]
        public string GateWay2 { get; set; }

        [DataMember(Name = "SubnetMask2", EmitDefaultValue = false)]
        public string SubnetMask2 { get; set; }

        [DataMember(Name = "DisplayType", EmitDefaultValue = false)]
        public DisplayTypeDto DisplayType { get; set; }

        /// <summary>
        /// A null list is omitted when written and reads back as null, while an empty list is
        /// written and reads back empty.
        /// </summary>
        [DataMember(Name = "Ports", EmitDefaultValue = false)]
        public List<PortInfoDto> Ports { get; set; }

        /// <summary>
        /// Order = 1 writes LanIP and Version after all the unordered members.
        /// </summary>
        [DataMember(Name = "LanIP", EmitDefaultValue = false,Order=1)]
        public string LanIP { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false,Order=1)]
        public int Version { get; set; }

    }
}
