/*
 * Adapts an Ethernet service model to the IDevice interface, so code that works with devices can
 * read its identifier, station address and configuration without knowing the model type.
 * Configuration lookup goes through the injected configuration service, keyed by the model's PLC
 * ID.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device.EthernetService;

namespace FenviDor.Hmi.Models.Device
{
    /// <summary>
    /// IDevice wrapper over an Ethernet service model. Like InternetPlcDevice, it reports
    /// DeviceType.InternetPLC.
    /// </summary>
    public class EthernetServiceDevice:IDevice
    {
        private readonly EthernetServiceModel _ethernetServiceModel;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public Guid Id
        {
            get { return _ethernetServiceModel.DeviceId; }
        }

        public DeviceType DeviceType
        {
            get { return DeviceType.InternetPLC; }
        }

        public IAddress VariableStation
        {
            get { return _ethernetServiceModel.AddressOfStationNo; }
        }

        /// <summary>
        /// Passes PLCID straight to the service and returns its result unchanged; GetConfiguration
        /// is the variant that treats a null result as missing.
        /// </summary>
        public IDeviceConfiguration TryGetConfiguration()
        {
            return _deviceConfigurationService.GetEthernetServicePlcConfiguration(_ethernetServiceModel.PLCID);
        }

        /// <summary>
        /// A null result from TryGetConfiguration becomes a DeviceConfigurationMissingException
        /// whose message carries the PLC ID.
        /// </summary>
        public IDeviceConfiguration GetConfiguration()
        {
            var result = TryGetConfiguration();

            if(result ==null)
            {
                throw new DeviceConfigurationMissingException("Can not load the ethernet service configuration. The plc id is " + _ethernetServiceModel.PLCID);
            }

            return result;
        }

        public EthernetServiceDevice([NotNull]EthernetServiceModel ethernetServiceModel, [NotNull]IDeviceConfigurationService deviceConfigurationService)
        {
            if(ethernetServiceModel ==null)
            {
                throw new ArgumentNullException("ethernetServiceModel");
            }

            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException("deviceConfigurationService");
            }

            _ethernetServiceModel = ethernetServiceModel;
            _deviceConfigurationService = deviceConfigurationService;
        }
    }
}
