using System.Collections.Generic;
using FenviDor.Hmi.DeviceTag;

namespace DeviceTagAccess
{
    /// <summary>
    /// The device tag library as the build reads it.
    /// </summary>
    internal interface IDeviceTagService
    {
        IEnumerable<IDeviceTagData> GetDeviceTags();

        bool IsTagDevice(int deviceId);

        uint GetRegIdByTagName(string tagName, int deviceId);
    }
}
