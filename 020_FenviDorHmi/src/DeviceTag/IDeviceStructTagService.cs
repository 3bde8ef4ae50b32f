/*
 * Separates read-only struct tag queries from a library service that extends them with opening a
 * manager, looking up a tag id by name and loading tags per port.
 */
using FenviDor.Hmi.Device.Configuration;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag
{
    public interface IDeviceStructTagLibraryService : IReadonlyDeviceStructTagService
    {
        System.Nullable<bool> OpenDeviceStructTagLibManager();

        int GetTagIdByName(string tagName, Guid deviceId);
        List<DeviceStructTagItemUIData> LoadStructTags(int portId);
    }

    public interface IReadonlyDeviceStructTagService
    {
        /// <summary>
        /// Takes an int device id, while the other members here take a Guid.
        /// </summary>
        bool IsStructTagDevice(int deviceId);
        bool IsTagNameExists(string tagName, Guid deviceId);
        DeviceStructTagItemUIData GetTagById(int tagId, Guid deviceId);
        AddressWidthType GetAddressTypeByTagName(string tagName, Guid deviceId);
        string GetTagDataTypeByTagName(string tagName, Guid deviceId);
    }
}
