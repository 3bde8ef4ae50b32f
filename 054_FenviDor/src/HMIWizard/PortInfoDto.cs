/*
 * Holds the settings for one communication port as a data contract: the PLC and device alias it
 * talks to, station and broadcast numbering, serial line parameters, timeouts, packet limits,
 * retry behaviour, byte orders for multi-word values, CPU and base address options, and address
 * mapping. HMIProjectInfoDto.Default fills LocalConnectionInfo.Ports with four instances from
 * Default. The same type serves as AdvanceSetting on Ethernet service and Internet PLC entries.
 * Members carry Order values from none up to 6 and are written in that order, alphabetically
 * within each group.
 */
namespace FenviDor.HMIWizard
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Models.HMI;

    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract(Name = "PortInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class PortInfoDto 
    {
        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public Guid DeviceId { get; set; }

        /// <summary>
        /// PortID is the index passed to Default. Port 0 has PortID 0, which EmitDefaultValue =
        /// false leaves out when written and which reads back as 0.
        /// </summary>
        [DataMember(Name = "PortID", EmitDefaultValue = false)]
        public int PortID { get; set; }

        [DataMember(Name = "PortName", EmitDefaultValue = false)]
        public string PortName { get; set; }

        [DataMember(Name = "IsSupportVariableTag", EmitDefaultValue = false)]
        public bool IsSupportVariableTag { get; set; }

        [DataMember(Name = "IsSupportFL5Tag", EmitDefaultValue = false)]
        public bool IsSupportFL5Tag { get; set; }

        [DataMember(Name = "IsUsed", EmitDefaultValue = false)]
        public bool IsUsed { get; set; }

        [DataMember(Name = "Mode", EmitDefaultValue = false)]
        public ModeTypeDto Mode { get; set; }

        [DataMember(Name = "PLCID", EmitDefaultValue = false)]
        public int PLCID { get; set; }

        [DataMember(Name = "PLCName", EmitDefaultValue = false)]
        public string PLCName { get; set; }

        [DataMember(Name = "DeviceAlias", EmitDefaultValue = false)]
        public string DeviceAlias { get; set; }

        [DataMember(Name = "UseBroadCast", EmitDefaultValue = false)]
        public bool UseBroadCast { get; set; }

        [DataMember(Name = "DefaultStation", EmitDefaultValue = false)]
        public int DefaultStation { get; set; }

        /// <summary>
        /// UseAddressStation pairs with AddressStation, and UseServiceAddressStation pairs with
        /// ServiceAddressStation. Each flag and its address are stored separately. Default fills
        /// both addresses but leaves both flags false, so the flags are omitted when written.
        /// </summary>
        [DataMember(Name = "UseAddressStation", EmitDefaultValue = false)]
        public bool UseAddressStation { get; set; }

        [DataMember(Name = "AddressStation", EmitDefaultValue = false)]
        public AddressInfoDto AddressStation { get; set; }

        [DataMember(Name = "UseServiceAddressStation", EmitDefaultValue = false)]
        public bool UseServiceAddressStation { get; set; }

        [DataMember(Name = "ServiceAddressStation", EmitDefaultValue = false)]
        public AddressInfoDto ServiceAddressStation { get; set; }

        [DataMember(Name = "ServiceStation", EmitDefaultValue = false)]
        public int ServiceStation { get; set; }

        [DataMember(Name = "BoradCastNO", EmitDefaultValue = false)]
        public int BoradCastNO { get; set; }

        [DataMember(Name = "WorkMode", EmitDefaultValue = false)]
        public CommunicationTypeDto WorkMode { get; set; }

        [DataMember(Name = "Baud", EmitDefaultValue = false)]
        public int Baud { get; set; }

        [DataMember(Name = "DataBits", EmitDefaultValue = false)]
        public int DataBits { get; set; }

        [DataMember(Name = "StopBits", EmitDefaultValue = false)]
        public int StopBits { get; set; }

        [DataMember(Name = "ParityType", EmitDefaultValue = false)]
        public ParityTypeDto ParityType { get; set; }

        /// <summary>
        /// The timeout, interval, packet size and retry fields are plain ints with no unit or range
        /// enforced here, and any of them left at 0 is omitted when written.
        /// </summary>
        [DataMember(Name = "PLCResponceTimeout", EmitDefaultValue = false)]
        public int PLCResponceTimeout { get; set; }

        [DataMember(Name = "ProtocolTimeout1", EmitDefaultValue = false)]
        public int ProtocolTimeout1 { get; set; }

        [DataMember(Name = "ProtocolTimeout2", EmitDefaultValue = false)]
        public int ProtocolTimeout2 { get; set; }

        [DataMember(Name = "WordsBrokeInterval", EmitDefaultValue = false)]
        public int WordsBrokeInterval { get; set; }

        [DataMember(Name = "BitsBrokeInterval", EmitDefaultValue = false)]
        public int BitsBrokeInterval { get; set; }

        [DataMember(Name = "PacketMaxBit", EmitDefaultValue = false)]
        public int PacketMaxBit { get; set; }

        [DataMember(Name = "PacketMaxWord", EmitDefaultValue = false)]
        public int PacketMaxWord { get; set; }

        [DataMember(Name = "CommunicationInterval" , EmitDefaultValue = false)]
        public int CommunicationInterval { get; set; }

        [DataMember(Name = "ErrorMessgeDisplayTime", EmitDefaultValue = false)]
        public int ErrorMessgeDisplayTime { get; set; }

        [DataMember(Name = "RetryTimes", EmitDefaultValue = false)]
        public int RetryTimes { get; set; }

        [DataMember(Name = "RetryType", EmitDefaultValue = false)]
        public RetryTypeDto RetryType { get; set; }

        /// <summary>
        /// The five byte-order fields share Order = 1 with Version, so they are written after all
        /// unordered members, alphabetically among themselves.
        /// </summary>
        [DataMember(Name="WordOrder",EmitDefaultValue=false,Order=1)]
        public int WordOrder { get; set; }

        [DataMember(Name = "DWordOrder", EmitDefaultValue = false,Order=1)]
        public int DWordOrder { get; set; }

        [DataMember(Name = "FloatOrder", EmitDefaultValue = false,Order=1)]
        public int FloatOrder { get; set; }

        [DataMember(Name = "QWordOrder", EmitDefaultValue = false,Order=1)]
        public int QWordOrder { get; set; }

        [DataMember(Name = "DoubleOrder", EmitDefaultValue = false,Order=1)]
        public int DoubleOrder { get; set; }

        [DataMember(Name="Version",EmitDefaultValue=false,Order=1)]
        public int Version { get; set; }

        [DataMember(Name = "MasterStationNo", EmitDefaultValue = false,Order=2)]
        public int MasterStationNo { get; set; }

        /// <summary>
        /// LTSPA and RTSPA are nullable, so only null is omitted. An explicit 0 is written and
        /// reads back as 0 rather than null.
        /// </summary>
        [DataMember(Name = "LTSPA", EmitDefaultValue = false,Order=3)]
        public int? LTSPA { get; set; }

        [DataMember(Name = "RTSPA", EmitDefaultValue = false,Order=3)]
        public int? RTSPA { get; set; }

        /// <summary>
        /// The CPU fields form the Order = 4 group. CpuBase and CpuSlot are kept even when
        /// CpuSettingEnabled is false, and are omitted only when they are 0.
        /// </summary>
        [DataMember(Name = "CpuSettingEnabled", EmitDefaultValue = false, Order = 4)]
        public bool CpuSettingEnabled { get; set; }

        [DataMember(Name = "CpuConnectionType", EmitDefaultValue = false, Order = 4)]
        public CpuConnectionTypeDto CpuConnectionType { get; set; }

        [DataMember(Name = "CpuBase", EmitDefaultValue = false, Order = 4)]
        public int CpuBase { get; set; }

        [DataMember(Name = "CpuSlot", EmitDefaultValue = false, Order = 4)]
        public int CpuSlot { get; set; }

        [DataMember(Name = "HasBaseAddress", EmitDefaultValue = false, Order = 5)]
        public bool HasBaseAddress { get; set; }

        [DataMember(Name = "BaseAddressNo", EmitDefaultValue = false, Order = 5)]
        public int BaseAddressNo { get; set; }

        /// <summary>
        /// Order = 6 makes UseAddrMap the last member written.
        /// </summary>
        [DataMember(Name="UseAddrMap",EmitDefaultValue=false,Order=6)]
        public bool UseAddrMap { get; set; }

        /// <summary>
        /// Builds a new port for index portNo. PortName is "COM" plus portNo + 1, so 0 gives COM1
        /// and 3 gives COM4, while PortID keeps the raw index. portNo has no range check, so -1
        /// gives COM0. Each call draws a new DeviceId. BoradCastNO, DefaultStation and
        /// ServiceStation start at 1, and as non-zero values they are written unless changed to 0.
        /// Everything not set here, such as Mode, Baud and the timeouts, stays at its default and
        /// is omitted.
        /// </summary>
        [NotNull]
        public static PortInfoDto Default(int portNo)
        {
            return new PortInfoDto
            {
                BoradCastNO = 1,
                DefaultStation = 1,
                DeviceAlias = string.Empty,
                DeviceId = Guid.NewGuid(),
                PLCName = string.Empty,
                PortID = portNo,
                PortName = "COM" + (portNo + 1),
                ServiceStation = 1,
                AddressStation = AddressInfoDto.GetWordAddress(),
                ServiceAddressStation = AddressInfoDto.GetWordAddress(),
            };
        }
    }
}
