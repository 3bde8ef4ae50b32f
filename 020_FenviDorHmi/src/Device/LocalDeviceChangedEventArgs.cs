using System;

namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// Raised by the device service when the local device (the HMI itself) is changed.
    /// </summary>
    public class LocalDeviceChangedEventArgs : EventArgs
    {
        public LocalDeviceChangedEventArgs(ILocalDevice localDevice)
        {
            LocalDevice = localDevice;
        }

        public ILocalDevice LocalDevice { get; }
    }
}
