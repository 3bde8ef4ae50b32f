/*
 * Adapts an Internet PLC model to IDevice and IHasDefaultStation, exposing its identifier, station
 * settings and configuration. Every property reads through to the wrapped model on each access, so
 * changes to the model show up without rebuilding the device.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;

namespace FenviDor.Hmi.Models.Device
{
    public class InternetPlcDevice:IDevice,IHasDefaultStation
    {
        private readonly IInternetPLCModel _internetPlcModel;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public Guid Id
        {
            get { return _internetPlcModel.DeviceId; }
        }

        public DeviceType DeviceType
        {
            get { return DeviceType.InternetPLC; }
        }

        public bool IsVariableStation
        {
            get { return _internetPlcModel.UseAddressStation; }
        }

        public int StationId
        {
            get { return _internetPlcModel.DefaultStation; }
        }

        public IAddress VariableStation
        {
            get { return _internetPlcModel.AddressOfStationNo; }
        }

        /// <summary>
        /// PLCID is nullable here, unlike on the Ethernet service device; without an ID, no lookup
        /// is made and null is returned.
        /// </summary>
        public IDeviceConfiguration TryGetConfiguration()
        {
            if (_internetPlcModel.PLCID != null)
            {
                return _deviceConfigurationService.GetInternetPlcConfiguration(_internetPlcModel.PLCID.Value);
            }

            return null;
        }

        /// <summary>
        /// Throws DeviceConfigurationMissingException when TryGetConfiguration yields null, whether
        /// the PLCID is absent or has no configuration; an absent PLCID is shown as -1 in the
        /// message.
        /// </summary>
        public IDeviceConfiguration GetConfiguration()
        {
            var result = TryGetConfiguration();

            if(result ==null)
            {
                throw new DeviceConfigurationMissingException("Can not load the internet plc configuration. The plc id is " + (_internetPlcModel.PLCID ?? -1));
            }

            return result;
        }


        public InternetPlcDevice([NotNull]IInternetPLCModel internetPlcModel, [NotNull]IDeviceConfigurationService deviceConfigurationService)
        {
            if(internetPlcModel == null)
            {
                throw new ArgumentNullException("internetPlcModel");
            }

            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException("deviceConfigurationService");
            }

            _internetPlcModel = internetPlcModel;
            _deviceConfigurationService = deviceConfigurationService;
        }
    }
}
