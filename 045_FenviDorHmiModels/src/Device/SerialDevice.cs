/*
 * Presents a serial-port PLC connection as a device. Identity, station settings and the PLC id
 * come from the port model passed in, and configuration is looked up from the device configuration
 * service by that PLC id. Lookups try the slave serial table first and fall back to the serial PLC
 * table.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Models.Device
{
    public class SerialDevice : IDevice, IHasDefaultStation
    {
        private readonly IPortModel _portModel;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public SerialDevice([NotNull] IPortModel portModel, [NotNull] IDeviceConfigurationService deviceConfigurationService)
        {
            if (portModel == null) {
                throw new ArgumentNullException("portModel");
            }
            if (deviceConfigurationService == null) {
                throw new ArgumentNullException("deviceConfigurationService");
            }
            // The id is validated and captured once here, so Id keeps this value even if the port
            // model's DeviceId changes later.
            IdentifierConstraint.Device.CheckIdArgument(portModel.DeviceId, "portModel");
            _portModel = portModel;
            Id = portModel.DeviceId;
            _deviceConfigurationService = deviceConfigurationService;
        }

        #region IDevice Members

        public Guid Id { get; }

        public DeviceType DeviceType {
            get { return DeviceType.COM; }
        }
        #endregion
        
        public IDeviceConfiguration TryGetConfiguration() {
            return _deviceConfigurationService.GetSlaveSerialPlcConfiguration(_portModel.PLCID)
                ?? _deviceConfigurationService.GetSerialPlcConfiguration(_portModel.PLCID);
        }

        public IDeviceConfiguration GetConfiguration() {
            var configuration = TryGetConfiguration();
            if (configuration == null) {
                var message = "Can not load the serial plc configuration. The plc id is " + _portModel.PLCID;
                // Shows the message through ICSharpCode.Core's message service before throwing, so
                // the user is told as well as the caller receiving a
                // DeviceConfigurationMissingException.
                ICSharpCode.Core.MessageService.ShowMessage(message);
                throw new DeviceConfigurationMissingException(message);
            }
            return configuration;
        }

        #region IHasDefaultStation
        /// <summary>
        /// Station values are read from the port model on each access, so edits to the port show up
        /// immediately.
        /// </summary>
        public bool IsVariableStation {
            get {
                return _portModel.UseAddressStation;
            }
        }

        public int StationId {
            get {
                return _portModel.DefaultStation;
            }
        }

        public IAddress VariableStation {
            get {
                return _portModel.AddressStation;
            }
        }
        #endregion
    }
}
