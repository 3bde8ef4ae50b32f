/*
 * Presents the project's local panel as a device: identity and connection values are read on each
 * access from the project model and its Local settings, and configuration is looked up from the
 * device configuration service's HMI provider by the project's ID. The typed GetConfiguration and
 * TryGetConfiguration also back the IDevice versions, so both paths share one lookup.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.Hmi.Models.Device
{
    public class LocalDevice : ILocalDevice
    {
        private readonly IHMIProjectModel _hmiProjectModel;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public LocalDevice([NotNull] IHMIProjectModel hmiProjectModel, [NotNull] IDeviceConfigurationService deviceConfigurationService, [NotNull] IStringParser stringParser)
        {
            if (hmiProjectModel == null) {
                throw new ArgumentNullException("hmiProjectModel");
            }
            if (deviceConfigurationService == null) {
                throw new ArgumentNullException("deviceConfigurationService");
            }
            if (stringParser == null) {
                throw new ArgumentNullException("stringParser");
            }
            _hmiProjectModel = hmiProjectModel;
            _deviceConfigurationService = deviceConfigurationService;
        }
        
        #region ILocalDevice Members
        /// <summary>
        /// Id comes from the project's DeviceId, while the configuration lookup below uses the
        /// project's ID property; these are two separate values.
        /// </summary>
        public Guid Id {
            get { return _hmiProjectModel.DeviceId; }
        }

        public DeviceType DeviceType {
            get { return DeviceType.Local; }
        }

        public string IP {
            get { return _hmiProjectModel.Local.IP; }
        }

        public int Port {
            get { return _hmiProjectModel.Local.Port; }
        }

        public int ColorBits {
            get { return _hmiProjectModel.AdjustedColor; }
        }

        public DisplayType DisplayType {
            get {
                return _hmiProjectModel.Local.DisplayType;
            }
        }
        #endregion
        
        /// <summary>
        /// Returns whatever the HMI provider yields for the project ID, possibly null; each call
        /// repeats the lookup.
        /// </summary>
        public IHmiConfiguration TryGetConfiguration() {
            return _deviceConfigurationService.HmiProvider.TryGetConfig(_hmiProjectModel.ID);
        }

        /// <summary>
        /// Strict variant: a missing configuration becomes a DeviceConfigurationMissingException
        /// that names the project ID, instead of a null result.
        /// </summary>
        public IHmiConfiguration GetConfiguration() {
            var configuration = TryGetConfiguration();
            if (configuration == null) {
                throw new DeviceConfigurationMissingException("Can not load the local hmi configuration. The hmi id is " + _hmiProjectModel.ID);
            }
            return configuration;
        }

        IDeviceConfiguration IDevice.TryGetConfiguration() {
            return TryGetConfiguration();
        }

        IDeviceConfiguration IDevice.GetConfiguration() {
            return GetConfiguration();
        }
    }
}
