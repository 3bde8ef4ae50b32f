/*
 * Serializable model of an Ethernet HMI connection that converts to and from EthernetHMIInfoDto.
 * Load creates a model and copies the DTO into it; Save writes the model back into an existing
 * DTO. The nested parts (the IP address input, the port and the two FlexLINK data parts) are
 * copied only when present, so a missing part stays null on either side. The id, alias and
 * address-source scalars are always copied. Consumers that go through IEthernetHMIModel see only
 * the IP input and port parts.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.IPAddressInput;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using System;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI
{
    [Serializable]
    public class EthernetHMIModel : ModelBaseModel, IEthernetHMIModel
    {
        public IPAddressInputModel IPAddressInputInfo { get; set; }

        public NumberModel IPPort { get; set; }

        public DataModel FlexLINKInfo { get; set; }

        public DataModel FlexLINKPort { get; set; }

        public Guid DeviceId { get; set; }

        public int HMIID { get; set; }

        public string DeviceAlias { get; set; }

        public HMIAddressSources HMIAddressSource { get; set; }

        /// <summary>
        /// The explicit interface members return the concrete parts under their interface types,
        /// while the public setters stay concretely typed.
        /// </summary>
        IIPAddressInputModel IEthernetHMIModel.IPAddressInputInfo { get { return IPAddressInputInfo; } }
        INumberModel IEthernetHMIModel.IPPort { get { return IPPort; } }

        [NotNull]
        public static EthernetHMIModel Load([NotNull]EthernetHMIInfoDto ethernetHMIInfoDto)
        {
            if (ethernetHMIInfoDto == null)
            {
                throw new ArgumentNullException("ethernetHMIInfoDto");
            }
            var ret = new EthernetHMIModel();
            ret.LoadCore(ethernetHMIInfoDto);
            return ret;
        }

        private void LoadCore(EthernetHMIInfoDto ethernetHMIInfoDto)
        {
            // A null DTO part leaves the property at its default null; nothing is created in its
            // place.
            if (ethernetHMIInfoDto.IPAddressInputInfo != null)
            {
                IPAddressInputInfo = IPAddressInputModel.Load(ethernetHMIInfoDto.IPAddressInputInfo);
            }

            if (ethernetHMIInfoDto.IPPort != null)
            {
                IPPort = NumberModel.Load(ethernetHMIInfoDto.IPPort);
            }

            if (ethernetHMIInfoDto.FlexLINKInfo != null)
            {
                FlexLINKInfo = DataModel.Load(ethernetHMIInfoDto.FlexLINKInfo);
            }

            if (ethernetHMIInfoDto.FlexLINKPort != null)
            {
                FlexLINKPort = DataModel.Load(ethernetHMIInfoDto.FlexLINKPort);
            }

            DeviceId = ethernetHMIInfoDto.DeviceId;
            HMIID = ethernetHMIInfoDto.HMIID;
            DeviceAlias = ethernetHMIInfoDto.DeviceAlias;
            // The address source is held as a model value and converted from the DTO form here
            // with FromDto, and back with ToDto in Save.
            HMIAddressSource = ethernetHMIInfoDto.HMIAddressSource.FromDto();
        }

        public void Save([NotNull]EthernetHMIInfoDto ethernetHMIInfoDto)
        {
            if (ethernetHMIInfoDto == null)
            {
                throw new ArgumentNullException("ethernetHMIInfoDto");
            }
            if (IPAddressInputInfo != null)
            {
                // An existing DTO part is reused and overwritten in place, and a new one is
                // created only when it is missing. When the model part is null, the DTO part is
                // left as it was rather than cleared. For example, a DTO whose IPPort is already
                // set keeps that value after saving a model whose IPPort is null.
                if (ethernetHMIInfoDto.IPAddressInputInfo == null)
                {
                    ethernetHMIInfoDto.IPAddressInputInfo = new IPAddressInputInfoDto();
                }

                IPAddressInputInfo.Save(ethernetHMIInfoDto.IPAddressInputInfo);
            }

            if (IPPort != null)
            {
                if (ethernetHMIInfoDto.IPPort == null)
                {
                    ethernetHMIInfoDto.IPPort = new NumberInfoDto();
                }

                IPPort.Save(ethernetHMIInfoDto.IPPort);
            }

            if (FlexLINKInfo != null)
            {
                if (ethernetHMIInfoDto.FlexLINKInfo == null)
                {
                    ethernetHMIInfoDto.FlexLINKInfo = new DataInfoDto();
                }

                FlexLINKInfo.Save(ethernetHMIInfoDto.FlexLINKInfo);
            }

            if (FlexLINKPort != null)
            {
                if (ethernetHMIInfoDto.FlexLINKPort == null)
                {
                    ethernetHMIInfoDto.FlexLINKPort = new DataInfoDto();
                }

                FlexLINKPort.Save(ethernetHMIInfoDto.FlexLINKPort);
            }

            ethernetHMIInfoDto.DeviceId = DeviceId;
            ethernetHMIInfoDto.HMIID = HMIID;
            ethernetHMIInfoDto.DeviceAlias = DeviceAlias;
            ethernetHMIInfoDto.HMIAddressSource = HMIAddressSource.ToDto();
        }
    }
}
