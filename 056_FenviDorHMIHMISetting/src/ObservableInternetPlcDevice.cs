using System;
using System.ComponentModel;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;
using FenviDor.Hmi.Models.Device;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// Internet controller of the open project as DeviceService lists it: named by its device alias, and
    /// announcing a new Name when the alias is edited in the project.
    /// </summary>
    public class ObservableInternetPlcDevice : InternetPlcDevice, IObservableDevice
    {
        private readonly InternetPLCInfo _info;

        public ObservableInternetPlcDevice([NotNull] InternetPLCInfo info, [NotNull] IDeviceConfigurationService deviceConfigurationService, [NotNull] IStringParser stringParser)
            : base(info, deviceConfigurationService)
        {
            _info = info;
            _info.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(InternetPLCInfo.DeviceAlias))
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            };
        }

        public string Name => _info.DeviceAlias;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
