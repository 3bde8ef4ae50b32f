/*
 * Describes a PLC reached over the Internet as a data contract. It holds a COM port id and name,
 * the PLC id and name, station and broadcast numbering, advanced port settings, IP address and
 * port input, account details and an OPC UA client setup. Instances are kept in
 * EthernetConnectionInfoDto.InternetPLCInfos, which HMIProjectInfoDto.Default starts as an empty
 * list.
 */
namespace FenviDor.HMIWizard
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Models.HMI;
    using FenviDor.OPCUA;

    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract(Name = "InternetPLCInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class InternetPLCInfoDto 
    {
        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public Guid DeviceId { get; set; }

        [DataMember(Name = "COMPortID", EmitDefaultValue = false)]
        public int COMPortID { get; set; }

        [DataMember(Name = "COMPortName", EmitDefaultValue = false)]
        public string COMPortName { get; set; }

        /// <summary>
        /// PLCID is nullable, so only null is omitted when written. An id of 0 is still written and
        /// reads back as 0, while an unset id reads back as null.
        /// </summary>
        [DataMember(Name = "PLCID", EmitDefaultValue = false)]
        public int? PLCID { get; set; }

        [DataMember(Name = "PLCName", EmitDefaultValue = false)]
        public string PLCName { get; set; }

        [DataMember(Name = "IsSupportVariableTag", EmitDefaultValue = false)]
        public bool IsSupportVariableTag { get; set; }

        [DataMember(Name = "IsSupportFL5Tag", EmitDefaultValue = false)]
        public bool IsSupportFL5Tag { get; set; }

        [DataMember(Name = "DeviceAlias", EmitDefaultValue = false)]
        public string DeviceAlias { get; set; }

        [DataMember(Name = "UseBroadCast", EmitDefaultValue = false)]
        public bool UseBroadCast { get; set; }

        [DataMember(Name = "DefaultStation", EmitDefaultValue = false)]
        public int DefaultStation { get; set; }

        [DataMember(Name = "UseAddressStation", EmitDefaultValue = false)]
        public bool UseAddressStation { get; set; }

        [DataMember(Name = "AddressOfStationNo", EmitDefaultValue = false)]
        public AddressInfoDto AddressOfStationNo { get; set; }

        [DataMember(Name = "BoradCastNO", EmitDefaultValue = false)]
        public int BoradCastNO { get; set; }

        [DataMember(Name = "AdvanceSetting", EmitDefaultValue = false)]
        public PortInfoDto AdvanceSetting { get; set; }

        [DataMember(Name = "IPAddressInputInfo", EmitDefaultValue = false)]
        public IPAddressInputInfoDto IPAddressInputInfo { get; set; }

        [DataMember(Name = "IPPort", EmitDefaultValue = false)]
        public DataInfoDto IPPort { get; set; }

        [DataMember(Name = "AccountAndPasswordInfo", EmitDefaultValue = false)]
        public AccountAndPasswordInfoDto AccountAndPasswordInfo { get; set; }

        [DataMember(Name = "ClientInfo", EmitDefaultValue = false)]
        public OPCUAClientInfoDto ClientInfo { get; set; }

        /// <summary>
        /// Version has no DataMember attribute, so under this DataContract it is not part of the
        /// contract: it is neither written nor read, and it stays 0 after reading.
        /// </summary>
        public int Version { get; set; }
    }
}
