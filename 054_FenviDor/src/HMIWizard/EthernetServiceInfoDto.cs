/*
 * Describes one Ethernet service entry as a serializable data contract: the target IP and port,
 * the PLC it maps to, how its slave station number is found, and optional advanced port and OPC UA
 * settings. HMIProjectInfoDto.Default starts the list of these under ServiceInfo as empty. Every
 * member sets EmitDefaultValue = false, so zero, false, null and Guid.Empty values are left out
 * when written and come back as those same defaults when read. IsOPCUAService and OPCUAConfigInfo
 * are stored independently, and nothing here ties one to the other.
 */
namespace FenviDor.HMIWizard
{
    using System;
    using FenviDor.Models.HMI;
    using FenviDor.Hmi;

    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract(Name = "EthernetServiceInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class EthernetServiceInfoDto 
    {
        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public Guid DeviceId { get; set; }

        [DataMember(Name = "IP", EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(Name="Port",EmitDefaultValue=false)]
        public int Port { get; set; }

        [DataMember(Name = "PLCID", EmitDefaultValue = false)]
        public int PLCID { get; set; }

        [DataMember(Name = "PLCName", EmitDefaultValue = false)]
        public string PLCName { get; set; }

        [DataMember(Name = "SlaveDeviceNo", EmitDefaultValue = false)]
        public int SlaveDeviceNo { get; set; }

        [DataMember(Name = "UseVariableAsSlaveDeviceNo", EmitDefaultValue = false)]
        public bool UseVariableAsSlaveDeviceNo { get; set; }

        [DataMember(Name = "AddressOfStationNo", EmitDefaultValue = false)]
        public AddressInfoDto AddressOfStationNo { get; set; }

        /// <summary>
        /// Order = 1 places UseAddrMap and Version after all members without an Order, so these two
        /// are written last.
        /// </summary>
        [DataMember(Name = "UseAddrMap", EmitDefaultValue = false,Order=1)]
        public bool UseAddrMap { get; set; }

        [DataMember(Name = "AdvanceSetting", EmitDefaultValue = false)]
        public PortInfoDto AdvanceSetting { get; set; }

        [DataMember(Name = "IsOPCUAService", EmitDefaultValue = false)]
        public bool IsOPCUAService { get; set; }

        [DataMember(Name = "OPCUAConfigInfo", EmitDefaultValue = false)]
        public OPCUAConfigInfoDto OPCUAConfigInfo { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
