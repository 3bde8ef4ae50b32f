/*
 * Presents an Ethernet HMI connection model as a device. It takes its Id from the model and loads
 * its configuration from the HMI provider of the configuration service, using the model's HMI id.
 */
namespace FenviDor.Hmi.Models.Device
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;

    public class EthernetHmiDevice : IDevice
    {
        private readonly IEthernetHMIModel _ethernetHmiModel;

        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public EthernetHmiDevice([NotNull] IEthernetHMIModel ethernetHmiModel, [NotNull] IDeviceConfigurationService deviceConfigurationService)
        {
            if (ethernetHmiModel == null)
            {
                throw new ArgumentNullException("ethernetHmiModel");
            }

            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException("deviceConfigurationService");
            }

            this._ethernetHmiModel = ethernetHmiModel;
            this._deviceConfigurationService = deviceConfigurationService;
        }

        /// <summary>
        /// The Id is read from the model on each access, so it follows later changes to the model.
        /// </summary>
        public Guid Id => this._ethernetHmiModel.DeviceId;

        public DeviceType DeviceType => DeviceType.EthernetHMI;

        /// <summary>
        /// GetConfiguration treats a null result from this lookup as a missing configuration.
        /// </summary>
        public IDeviceConfiguration TryGetConfiguration()
        {
            return this._deviceConfigurationService.HmiProvider.TryGetConfig(this._ethernetHmiModel.HMIID);
        }

        public IDeviceConfiguration GetConfiguration()
        {
            // GetConfiguration returns the configuration or throws
            // DeviceConfigurationMissingException with the HMI id in its message, so callers never
            // get null from it.
            var config = this.TryGetConfiguration();

            if (config == null)
            {
                throw new DeviceConfigurationMissingException("Can not load the ethernet hmi configuration. The hmi id is " + this._ethernetHmiModel.HMIID);
            }

            return config;
        }
    }
}
