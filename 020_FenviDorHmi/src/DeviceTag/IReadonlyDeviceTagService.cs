/*
 * Read-only checks on a device tag library, keyed by an int device id: predefined data types, tag
 * devices, tag names and a tag's address width.
 */
namespace FenviDor.Hmi.DeviceTag {
  using FenviDor.Hmi.Device.Configuration;

  public interface IReadonlyDeviceTagService {
    bool IsPreDefinedDataTypeExists(int deviceId, string baseDataType);

    bool IsTagDevice(int deviceId);
    bool IsTagNameExists(string tagName, int deviceId);

    AddressWidthType GetAddressTypeByTagName(string addressModelTagName, int plcIdValue);
  }
}
