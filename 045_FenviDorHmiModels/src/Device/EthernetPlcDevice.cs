/*
 * Presents an Ethernet PLC connection model as a device that has a default station. It looks up
 * its configuration in the serial PLC catalogue by the model's PLC id. It also exposes the model's
 * station number settings and COM port id as live pass-through properties. If no configuration is
 * found, GetConfiguration shows the user a message and then throws.
 */
namespace FenviDor.Hmi.Models.Device
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;

    using global::ICSharpCode.Core;

    public class EthernetPlcDevice : IEthernetPlcDevice, IDevice, IHasDefaultStation
    {
        private readonly IEthernetPLCModel _ethernetPLCModel;

        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public EthernetPlcDevice([NotNull] IEthernetPLCModel ethernetPLCModel, [NotNull] IDeviceConfigurationService deviceConfigurationService)
        {
            if (ethernetPLCModel == null)
            {
                throw new ArgumentNullException("ethernetPLCModel");
            }

            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException("deviceConfigurationService");
            }

            this._ethernetPLCModel = ethernetPLCModel;
            this._deviceConfigurationService = deviceConfigurationService;
        }

        public Guid Id => this._ethernetPLCModel.DeviceId;

        public DeviceType DeviceType => DeviceType.EthernetPLC;

        public IDeviceConfiguration TryGetConfiguration()
        {
            // A remote PLC, reached through another panel's serial port, is a PLC of the serial catalogue (the
            // remote PLC dialogs pick it there, as the address device list reads it).
            return this._deviceConfigurationService.GetSerialPlcConfiguration(this._ethernetPLCModel.PLCID);
        }

        public IDeviceConfiguration GetConfiguration()
        {
            var config = this.TryGetConfiguration();

            if (config == null)
            {
                var msg = "Can not load the ethernet plc configuration. The plc id is " + this._ethernetPLCModel.PLCID;
                // The same text is shown to the user and put in the exception, so the user still
                // sees it if a caller catches the exception.
                MessageService.ShowMessage(msg);
                throw new DeviceConfigurationMissingException(msg);
            }

            return config;
        }

        /// <summary>
        /// This mirrors the model's UseAddressStation flag. StationId gives the fixed default
        /// station, and VariableStation gives the address that holds the station number.
        /// </summary>
        public bool IsVariableStation => this._ethernetPLCModel.UseAddressStation;

        public int StationId => this._ethernetPLCModel.DefaultStation;

        public IAddress VariableStation => this._ethernetPLCModel.AddressOfStationNo;

        /// <summary>
        /// Every property here reads the model on each access rather than keeping a copy.
        /// </summary>
        public int ComPortId => this._ethernetPLCModel.COMPortID;
    }
}
