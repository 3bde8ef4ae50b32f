using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using Torvoto.Services;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device;
using FenviDor.HMIWizard;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The panel itself as DeviceService lists it, under the local registers' name that the address
    /// device list gives it.
    /// </summary>
    public class ObservableLocalDevice : LocalDevice, IObservableDevice
    {
        public ObservableLocalDevice([NotNull] HMIProjectInfo hmiProjectInfo, [NotNull] IDeviceConfigurationService deviceConfigurationService, [NotNull] IStringParser stringParser)
            : base(hmiProjectInfo, deviceConfigurationService, stringParser)
        {
            Name = stringParser.Parse("${res:LOCAL:[本地寄存器]}");
        }

        public string Name { get; }

        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
    }
}
