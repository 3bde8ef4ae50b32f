/*
 * Full device service of a project. On top of the read-only lookups it exposes the local and
 * recipe device ids, the observable and variable-tag device collections and the change events. It
 * also provides address search, replacement and locating for project-wide search and navigation.
 * Device Guids, PLC ids and ports are mapped to one another, and COM, Internet and Ethernet PLC
 * devices are removed through their own methods.
 */
using Torvoto.Core;

namespace FenviDor.Hmi.Device {
  using System;
  using Torvoto.Annotations;
  using Torvoto.Collection;
  using ContinuousLinq;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Threading;
  using FenviDor.Asynchronous;
  using FenviDor.Hmi.Address;
  using FenviDor.Hmi.Device.Configuration;
  using FenviDor.Hmi.Locating;
  using FenviDor.Hmi.Project;
  using FenviDor.Hmi.SearchAndReplace;
  using FenviDor.Hmi.SearchAndReplace.Address;
  using FenviDor.Locating;
  using System.Threading.Tasks;

  public interface IDeviceService : IReadonlyDeviceService {
    Guid GetLocalDeviceId();

    Guid GetRecipeDeviceId();

    [NotNull]
    IDictionary<Guid, DeviceType> GetDeviceTypes();

    [NotNull]
    ReadOnlyContinuousCollection<IObservableDevice> ObservableDevices { get; }

    /// <summary>
    /// VariableTagDevices is keyed by device Guid and can be set, unlike the Devices collection
    /// inherited from IReadonlyDeviceService.
    /// </summary>
    [NotNull]
    IKeyBasedReadonlyCollection<Guid, IDevice> VariableTagDevices { get; set; }

    event EventHandler<LocalDeviceChangedEventArgs> LocalDeviceChanged;

    event NotifyCollectionChangedEventHandler DevicesChanged;

    /// <summary>
    /// Locate returns a Task that can be cancelled through token, and it reports errors through
    /// errorCallback; CanLocate lets a caller test the same LocatingContext first.
    /// </summary>
    [NotNull]
    Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback, LocatingOption option);

    bool CanLocate([NotNull] LocatingContext locatingContext);

    [NotNull]
    IEnumerable<IWritableAddress> GetAddresses();

    /// <summary>
    /// FindAddress reports progress through progressMonitor and hands results to callback as
    /// AddressSearchResult values.
    /// </summary>
    void FindAddress([NotNull] AddressSearchOptions option, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<AddressSearchResult> callback, [NotNull] Location parentLocation);

    [NotNull]
    IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options);

    /// <summary>
    /// Batch form of ReplaceAddress; replacedAction is given a LocationParameter together with an
    /// IAddress.
    /// </summary>
    void ReplaceAddresses([NotNull] IEnumerable<LocationParameter> locations, [NotNull] AddressReplaceOptions options,
                          [NotNull] IHmiProject project, [NotNull] Action<LocationParameter, IAddress> replacedAction);

    void Save();

    #region 变量

    [NotNull]
    ReadOnlyContinuousCollection<DeviceItem> GetDeviceItemsForAddress();

    #endregion
    bool Exists(Guid id);

    IEnumerable<IDeviceCoreInfo> GetDeviceCoreInfos();

    IEnumerable<IRegisterInfo> GetRegInfosByDeviceId(int plcId);

    IEnumerable<IRegisterInfo> GetSlaveRegInfosByDeviceId(int plcId);

    IDevice GetDeviceByDeviceId(Guid deviceId);

    string GetDeviceAliasByDeviceId(Guid deviceId);

    /// <summary>
    /// GetDeviceIdByPlcId returns one Guid while GetDeviceIdsByPlcId returns a sequence, so one PLC
    /// id may stand for several devices.
    /// </summary>
    Guid GetDeviceIdByPlcId(int plcId);

    string GetPLCNameByPlcId(int plcId);

    IEnumerable<Guid> GetDeviceIdsByPlcId(int plcId);

    IEnumerable<string> GetOutputDeviceCOMs();

    bool IsExistKeyboardId(int keyboardId);

    int GetDefaultUSBKeyboardConfigId();

    void RemoveComDevice(Guid deviceId);

    void RemoveInternetPlcDevice(Guid deviceId);

    void RemoveEthernetPlcDevice(Guid deviceId);

    /// <summary>
    /// GetPortId and GetDeviceIdByPort convert between a device Guid and a port number.
    /// </summary>
    int GetPortId(Guid deviceId);

    Guid GetDeviceIdByPort(int port);
  }
}
