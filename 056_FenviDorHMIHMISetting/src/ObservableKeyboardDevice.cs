using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The project's keyboard as DeviceService lists it, under the keyboard's name.
    /// </summary>
    public class ObservableKeyboardDevice : KeyboardDevice, IObservableDevice
    {
        private readonly KeyboardInfo _keyboardInfo;

        public ObservableKeyboardDevice([NotNull] KeyboardInfo keyboardInfo, [NotNull] IDeviceConfigurationService deviceConfigurationService)
            : base(keyboardInfo, deviceConfigurationService)
        {
            _keyboardInfo = keyboardInfo;
            _keyboardInfo.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(KeyboardInfo.KeyboardName))
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            };
        }

        public string Name => _keyboardInfo.KeyboardName;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
