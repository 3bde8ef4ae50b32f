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
    /// Networked controller of the open project as DeviceService lists it: named by its device alias, and
    /// announcing a new Name when the alias is edited in the project.
    /// </summary>
    public class ObservableEthernetPlcDevice : EthernetPlcDevice, IObservableDevice
    {
        private readonly EthernetPLCInfo _info;

        public ObservableEthernetPlcDevice([NotNull] EthernetPLCInfo info, [NotNull] IDeviceConfigurationService deviceConfigurationService, [NotNull] IStringParser stringParser)
            : base(info, deviceConfigurationService)
        {
            _info = info;
            _info.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(EthernetPLCInfo.DeviceAlias))
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            };
        }

        public string Name => _info.DeviceAlias;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
