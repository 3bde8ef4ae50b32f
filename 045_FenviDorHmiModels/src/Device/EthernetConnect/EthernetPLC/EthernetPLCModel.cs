/*
 * Serializable model of an Ethernet PLC connection that converts to and from EthernetPLCInfoDto,
 * following the same Load and Save pattern as the HMI model. Load builds a fresh model from a DTO,
 * and Save writes into a DTO the caller supplies. Optional nested parts are copied only when
 * present. Unlike the HMI model, it also holds station and broadcast settings and an
 * AdvanceSetting port model, whose loading depends on the DTO's Version field. Save always stamps
 * that field, so a saved DTO later loads its advance settings back rather than defaults.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.IPAddressInput;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using System;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC
{
    [Serializable]
    public class EthernetPLCModel : ModelBaseModel, IEthernetPLCModel
    {
        public IPAddressInputModel IPAddressInputInfo { get; set; }

        public DataModel IPPort { get; set; }

        public DataModel FlexLINKInfo { get; set; }

        public DataModel FlexLINKPort { get; set; }

        /// <summary>
        /// After Load this is never null: it is either loaded from the DTO or built by
        /// GetDefaultPort.
        /// </summary>
        public PortModel AdvanceSetting { get; set; }

        public Guid DeviceId { get; set; }

        public int COMPortID { get; set; }

        public string COMPortName { get; set; }

        public int PLCID { get; set; }

        public string PLCName { get; set; }

        public string DeviceAlias { get; set; }

        public bool UseBroadCast { get; set; }

        public int DefaultStation { get; set; }

        public bool UseAddressStation { get; set; }

        public AddressModel AddressOfStationNo { get; set; }
        /// <summary>
        /// The explicit interface members expose the station address, the port and the IP input
        /// under their interface types.
        /// </summary>
        IWritableAddress IEthernetPLCModel.AddressOfStationNo { get { return AddressOfStationNo; } }

        /// <summary>
        /// Copied one-to-one to and from the DTO field of the same name.
        /// </summary>
        public int BoradCastNO { get; set; }

        public HMIAddressSources HMIAddressSource { get; set; }

        IDataModel IEthernetPLCModel.IPPort { get { return IPPort; } }

        IIPAddressInputModel IEthernetPLCModel.IPAddressInputInfo { get { return IPAddressInputInfo; } }

        [NotNull]
        public static EthernetPLCModel Load([NotNull]EthernetPLCInfoDto ethernetPLCInfoDto)
        {
            if (ethernetPLCInfoDto == null)
            {
                throw new ArgumentNullException("ethernetPLCInfoDto");
            }
            var ret = new EthernetPLCModel();
            ret.LoadCore(ethernetPLCInfoDto);
            return ret;
        }

        /// <summary>
        /// Scalars are copied unconditionally; nested parts are copied only when the DTO has them.
        /// </summary>
        private void LoadCore(EthernetPLCInfoDto ethernetPLCInfoDto)
        {
            if (ethernetPLCInfoDto.IPAddressInputInfo != null)
            {
                IPAddressInputInfo = IPAddressInputModel.Load(ethernetPLCInfoDto.IPAddressInputInfo);
            }

            if (ethernetPLCInfoDto.IPPort != null)
            {
                IPPort = DataModel.Load(ethernetPLCInfoDto.IPPort);
            }

            if (ethernetPLCInfoDto.FlexLINKInfo != null)
            {
                FlexLINKInfo = DataModel.Load(ethernetPLCInfoDto.FlexLINKInfo);
            }

            if (ethernetPLCInfoDto.FlexLINKPort != null)
            {
                FlexLINKPort = DataModel.Load(ethernetPLCInfoDto.FlexLINKPort);
            }

            DeviceId = ethernetPLCInfoDto.DeviceId;
            COMPortID = ethernetPLCInfoDto.COMPortID;
            COMPortName = ethernetPLCInfoDto.COMPortName;
            PLCID = ethernetPLCInfoDto.PLCID;
            PLCName = ethernetPLCInfoDto.PLCName;
            DeviceAlias = ethernetPLCInfoDto.DeviceAlias;
            UseBroadCast = ethernetPLCInfoDto.UseBroadCast;
            DefaultStation = ethernetPLCInfoDto.DefaultStation;
            UseAddressStation = ethernetPLCInfoDto.UseAddressStation;

            // A missing station address stays null rather than being defaulted.
            if (ethernetPLCInfoDto.AddressOfStationNo != null)
            {
                AddressOfStationNo = AddressModel.Load(ethernetPLCInfoDto.AddressOfStationNo);
            }

            BoradCastNO = ethernetPLCInfoDto.BoradCastNO;
            HMIAddressSource = ethernetPLCInfoDto.HMIAddressSource.FromDto();
            // Defaults replace the stored port settings whenever Version is below 1, even when
            // AdvanceSetting is present. For example, Version 0 with settings gives defaults,
            // Version 1 with settings loads them, and Version 1 with a null AdvanceSetting gives
            // defaults.
            AdvanceSetting = ethernetPLCInfoDto.Version < 1 || ethernetPLCInfoDto.AdvanceSetting == null ? GetDefaultPort() : PortModel.Load(ethernetPLCInfoDto.AdvanceSetting);
        }

        /// <summary>
        /// Each call builds a new PortModel with a freshly generated DeviceId and two word
        /// addresses from separate AddressModel.Load calls. The station, broadcast and order
        /// numbers are fixed starting values.
        /// </summary>
        private static PortModel GetDefaultPort()
        {
            return new PortModel
            {
                DeviceId = Guid.NewGuid(),
                AddressStation = AddressModel.Load(AddressInfoDto.GetWordAddress()),
                ServiceAddressStation = AddressModel.Load(AddressInfoDto.GetWordAddress()),
                DefaultStation = 1,
                ServiceStation = 1,
                BoradCastNO = 1,
                WordOrder = 1,
                DWordOrder = 3,
                FloatOrder = 3
            };
        }

        public void Save([NotNull]EthernetPLCInfoDto ethernetPLCInfoDto)
        {
            if (ethernetPLCInfoDto == null)
            {
                throw new ArgumentNullException("ethernetPLCInfoDto");
            }

            // As in the HMI model, DTO parts are reused when present, created when missing, and
            // left untouched when the model part is null.
            if(IPAddressInputInfo != null)
            {
                if (ethernetPLCInfoDto.IPAddressInputInfo == null)
                {
                    ethernetPLCInfoDto.IPAddressInputInfo = new IPAddressInputInfoDto();
                }

                IPAddressInputInfo.Save(ethernetPLCInfoDto.IPAddressInputInfo);
            }

            if (IPPort != null)
            {
                if (ethernetPLCInfoDto.IPPort == null)
                {
                    ethernetPLCInfoDto.IPPort = new DataInfoDto();
                }

                IPPort.Save(ethernetPLCInfoDto.IPPort);
            }

            if (FlexLINKInfo != null)
            {
                if (ethernetPLCInfoDto.FlexLINKInfo == null)
                {
                    ethernetPLCInfoDto.FlexLINKInfo = new DataInfoDto();
                }

                FlexLINKInfo.Save(ethernetPLCInfoDto.FlexLINKInfo);
            }

            if (FlexLINKPort != null)
            {
                if (ethernetPLCInfoDto.FlexLINKPort == null)
                {
                    ethernetPLCInfoDto.FlexLINKPort = new DataInfoDto();
                }

                FlexLINKPort.Save(ethernetPLCInfoDto.FlexLINKPort);
            }

            ethernetPLCInfoDto.DeviceId = DeviceId;
            ethernetPLCInfoDto.COMPortID = COMPortID;
            ethernetPLCInfoDto.COMPortName = COMPortName;
            ethernetPLCInfoDto.PLCID = PLCID;
            ethernetPLCInfoDto.PLCName = PLCName;
            ethernetPLCInfoDto.DeviceAlias = DeviceAlias;
            ethernetPLCInfoDto.UseBroadCast = UseBroadCast;
            ethernetPLCInfoDto.DefaultStation = DefaultStation;
            ethernetPLCInfoDto.UseAddressStation = UseAddressStation;

            if (AddressOfStationNo != null)
            {
                if (ethernetPLCInfoDto.AddressOfStationNo == null)
                {
                    ethernetPLCInfoDto.AddressOfStationNo = new AddressInfoDto();
                }

                AddressOfStationNo.Save(ethernetPLCInfoDto.AddressOfStationNo);
            }

            ethernetPLCInfoDto.BoradCastNO = BoradCastNO;
            ethernetPLCInfoDto.HMIAddressSource = HMIAddressSource.ToDto();
            // Stamping Version 1 means a later Load reads AdvanceSetting from the DTO. If
            // AdvanceSetting is null here and the DTO had none, Load still falls back to defaults.
            ethernetPLCInfoDto.Version = 1;

            // This is written last, after Version. A null AdvanceSetting leaves any existing DTO
            // settings in place.
            if (AdvanceSetting != null)
            {
                if (ethernetPLCInfoDto.AdvanceSetting == null)
                {
                    ethernetPLCInfoDto.AdvanceSetting = new PortInfoDto();
                }

                AdvanceSetting.Save(ethernetPLCInfoDto.AdvanceSetting);
            }
        }
    }
}
