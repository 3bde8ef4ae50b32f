using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Device.EthernetService
{
    /// <summary>
    /// An Ethernet service of the HMI (the HMI serving a PLC protocol or OPC UA on an IP port); values are
    /// copied between this model and its DTO in both directions.
    /// </summary>
    [Serializable]
    public class EthernetServiceModel : ModelBaseModel, IEthernetServiceModel
    {
        public Guid DeviceId { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public int PLCID { get; set; }

        public string PLCName { get; set; }

        public int SlaveDeviceNo { get; set; }

        public bool UseVariableAsSlaveDeviceNo { get; set; }

        public AddressModel AddressOfStationNo { get; set; }
        IWritableAddress IEthernetServiceModel.AddressOfStationNo { get { return AddressOfStationNo; } }

        public bool UseAddrMap { get; set; }

        public PortModel AdvanceSetting { get; set; }

        public bool IsOPCUAService { get; set; }

        public OPCUAConfigInfoDto OPCUAConfigInfo { get; set; }

        public int Version { get; set; }

        [NotNull]
        public static EthernetServiceModel Load([NotNull] EthernetServiceInfoDto ethernetServiceInfoDto)
        {
            if (ethernetServiceInfoDto == null)
            {
                throw new ArgumentNullException("ethernetServiceInfoDto");
            }
            var ret = new EthernetServiceModel();
            ret.LoadCore(ethernetServiceInfoDto);
            return ret;
        }

        private void LoadCore(EthernetServiceInfoDto ethernetServiceInfoDto)
        {
            DeviceId = ethernetServiceInfoDto.DeviceId;
            IP = ethernetServiceInfoDto.IP;
            Port = ethernetServiceInfoDto.Port;
            PLCID = ethernetServiceInfoDto.PLCID;
            PLCName = ethernetServiceInfoDto.PLCName;
            SlaveDeviceNo = ethernetServiceInfoDto.SlaveDeviceNo;
            UseVariableAsSlaveDeviceNo = ethernetServiceInfoDto.UseVariableAsSlaveDeviceNo;
            if (ethernetServiceInfoDto.AddressOfStationNo != null)
            {
                AddressOfStationNo = AddressModel.Load(ethernetServiceInfoDto.AddressOfStationNo);
            }
            UseAddrMap = ethernetServiceInfoDto.UseAddrMap;
            if (ethernetServiceInfoDto.AdvanceSetting != null)
            {
                AdvanceSetting = PortModel.Load(ethernetServiceInfoDto.AdvanceSetting);
            }
            IsOPCUAService = ethernetServiceInfoDto.IsOPCUAService;
            OPCUAConfigInfo = ethernetServiceInfoDto.OPCUAConfigInfo;
            Version = ethernetServiceInfoDto.Version;
        }

        public void Save([NotNull] EthernetServiceInfoDto ethernetServiceInfoDto)
        {
            if (ethernetServiceInfoDto == null)
            {
                throw new ArgumentNullException("ethernetServiceInfoDto");
            }

            ethernetServiceInfoDto.DeviceId = DeviceId;
            ethernetServiceInfoDto.IP = IP;
            ethernetServiceInfoDto.Port = Port;
            ethernetServiceInfoDto.PLCID = PLCID;
            ethernetServiceInfoDto.PLCName = PLCName;
            ethernetServiceInfoDto.SlaveDeviceNo = SlaveDeviceNo;
            ethernetServiceInfoDto.UseVariableAsSlaveDeviceNo = UseVariableAsSlaveDeviceNo;
            if (AddressOfStationNo != null)
            {
                if (ethernetServiceInfoDto.AddressOfStationNo == null)
                {
                    ethernetServiceInfoDto.AddressOfStationNo = new AddressInfoDto();
                }
                AddressOfStationNo.Save(ethernetServiceInfoDto.AddressOfStationNo);
            }
            ethernetServiceInfoDto.UseAddrMap = UseAddrMap;
            if (AdvanceSetting != null)
            {
                if (ethernetServiceInfoDto.AdvanceSetting == null)
                {
                    ethernetServiceInfoDto.AdvanceSetting = new PortInfoDto();
                }
                AdvanceSetting.Save(ethernetServiceInfoDto.AdvanceSetting);
            }
            ethernetServiceInfoDto.IsOPCUAService = IsOPCUAService;
            ethernetServiceInfoDto.OPCUAConfigInfo = OPCUAConfigInfo;
            ethernetServiceInfoDto.Version = Version;
        }
    }
}
