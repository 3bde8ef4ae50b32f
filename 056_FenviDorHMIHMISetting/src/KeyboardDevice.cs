/*
 * Wraps a keyboard description as a device that can look up its own configuration. The constructor
 * rejects null arguments and keeps both. TryGetConfiguration searches the service's keyboard
 * configurations for a matching ID, and GetConfiguration calls it and throws when nothing matches.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;

namespace FenviDor.HMI.HMISetting
{
    public class KeyboardDevice : IDevice
    {
        public Guid Id
        {
            get { return _id; }
        }

        private readonly KeyboardInfo _keyboardInfo;

        private readonly IDeviceConfigurationService _deviceConfigurationService;

        /// <summary>
        /// Static, so every keyboard instance reports this same Id, whichever keyboard it wraps.
        /// </summary>
        private static readonly Guid _id = new Guid("61297B2D-B71A-4ED7-A7CC-AED7D140F5CD");

        public KeyboardDevice(
            [NotNull] KeyboardInfo keyboardInfo,
            [NotNull] IDeviceConfigurationService deviceConfigurationService)
        {
            if (keyboardInfo == null)
            {
                throw new ArgumentNullException("keyboardInfo");
            }

            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException("deviceConfigurationService");
            }

            _keyboardInfo = keyboardInfo;

            _deviceConfigurationService = deviceConfigurationService;
        }

        public DeviceType DeviceType
        {
            get { return DeviceType.Keyboard; }
        }

        public IDeviceConfiguration TryGetConfiguration()
        {
            // Gives the first configuration whose ID equals the keyboard's ID, or null if none
            // match; later duplicates are ignored.
            return
                _deviceConfigurationService.GetKeyboardConfiguration().FirstOrDefault(
                    t => _keyboardInfo.KeyboardID == t.ID);
        }

        public IDeviceConfiguration GetConfiguration()
        {
            var c = TryGetConfiguration();

            if (c == null)
            {
                // The message names the keyboard by its name, not by the ID used in the search.
                throw new DeviceConfigurationMissingException("Can not find keyboard: " + _keyboardInfo.KeyboardName);
            }

            return c;
        }
    }
}
