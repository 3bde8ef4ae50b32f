using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The project's printer as DeviceService lists it, named as the printer settings name it.
    /// </summary>
    public class ObservablePrinterDevice : PrinterDevice, IObservableDevice
    {
        private readonly PrinterInfo _printerInfo;

        public ObservablePrinterDevice([NotNull] PrinterInfo printerInfo, [NotNull] IDeviceConfigurationService deviceConfigurationService)
            : base(printerInfo, deviceConfigurationService)
        {
            _printerInfo = printerInfo;
            _printerInfo.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(PrinterInfo.Name))
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            };
        }

        public string Name => _printerInfo.Name;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
