using System.ComponentModel;
using FenviDor.Hmi.Window;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// One window in the window manager's lists. The manager swaps Settings when the window's editor opens
    /// (its live model) or closes (a fixed copy), and the lists' readers are told through PropertyChanged.
    /// </summary>
    public class WindowInformation : IWindowInformation
    {
        private IWindowSettings _settings;

        public IWindowSettings Settings
        {
            get { return _settings; }
            set
            {
                if (_settings == value)
                {
                    return;
                }
                _settings = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("Settings"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
