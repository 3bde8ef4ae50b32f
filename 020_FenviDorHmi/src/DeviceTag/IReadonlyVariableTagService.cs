/*
 * Tag library contracts. Variable tag lookups name a device by Guid, while device tag library
 * lookups use an int device id; both give an AddressWidthType for a tag name.
 * IDeviceTagLibraryService and IVariableTagLibraryService add the manager dialogs, data types, tag
 * lists, a library update from a project directory and a cache clear on top of the read-only
 * services.
 */
namespace FenviDor.Hmi.DeviceTag {
  using Torvoto.Annotations;
  using Torvoto;
  using System.Collections.Generic;
  using System;
  using Device.Configuration;

  public interface IReadonlyVariableTagService {

    /// <summary>
    /// Unlike the other lookups here, this check takes a port number instead of a device Guid.
    /// </summary>
    bool IsVariableTagDevice(int port);

    bool IsVariableTagNameExists(string tagName, Guid deviceId);

    VariableTagItemData GetVariableTagByName(string tagName, Guid deviceId);

    AddressWidthType GetAddressTypeByTagName(string tagName, Guid deviceId);

    string GetTagDataTypeByTagName(string tagName, Guid deviceId);

    /// <summary>
    /// deviceId is nullable here, unlike in the other variable tag lookups.
    /// </summary>
    bool IsIndexPositionValidForVariableTag(Guid? deviceId, string tagName, int indexPosition);

    /// <summary>
    /// Returns the register matching a variable tag data type on the given device.
    /// </summary>
    IRegisterInfo GetRegisterByVariableTagItemDataType(Guid deviceId, string dataType);
  }

  public enum PreDefinedABDataType {
    BOOL,
    DINT,
    INT,
    LINT,
    REAL,
    SINT
  }

  public interface IDataTypeData{
    string Name { get; }
    string Description { get; }
  }

  public interface IDeviceTagItemData {
    string Name { get; }
    string Type { get; }
    int StationNo { get;}
  }

  public interface IDeviceTagData {
    int DeviceId { get; }
    IEnumerable<IDeviceTagItemData> TagItemsData { get; }
  }

  public interface IDeviceTagLibraryService: IReadonlyDeviceTagService {
    /// <summary>
    /// The result is a nullable bool, so there are three outcomes to handle.
    /// </summary>
    bool? OpenDeviceTagLibManager();

    [NotNull]
    IEnumerable<IDataTypeData> GetPreDefinedDataTypesByDeviceId(int deviceId);

    IList<string> GetDataTypeCategorys(int deviceId);

    IEnumerable<IDeviceTagData> GetDeviceTags();

    string GetActualDataType(string tagName, int deviceId);

    string GetDataType(string tagName, int deviceId);

    void UpdateDeviceTagLibraryData(DirectoryName projectDirectory);

    string GetDataMemberType(string tagName, int deviceId, string dataMemberType);
  }

  public interface IVariableTagLibraryService : IReadonlyVariableTagService{
    bool? OpenVariableTagLibManager();
    void ClearVariableTagCache();
  }
}
