/*
 * Service contract for device configurations: PLC settings looked up by id for each connection
 * kind, printer and keyboard lists, manufacturer device maps, and device names and gimped flags by
 * id. HMI panel models are reached through HmiProvider. GetManufacturers comes from
 * IManufacturerService.
 */
namespace FenviDor.Hmi.Device.Configuration {
  using System.Collections.Generic;
  using FenviDor.Hmi.DeviceTag;
  using Torvoto.Annotations;

  public interface IDeviceConfigurationService : IManufacturerService{
    [NotNull]
    IHmiConfigurationProvider HmiProvider { get; }
    /// <summary>
    /// Each PLC lookup is marked CanBeNull, so callers must handle an id that has no configuration
    /// of that kind.
    /// </summary>
    [CanBeNull]
    IPlcConfiguration GetInternetPlcConfiguration(int plcId);

    [CanBeNull]
    IPlcConfiguration GetSerialPlcConfiguration(int plcId);
    [CanBeNull]
    IPlcConfiguration GetEthernetPlcConfiguration(int plcId);
    [CanBeNull]
    IPlcConfiguration GetSlaveSerialPlcConfiguration(int plcId);
    [CanBeNull]
    IPlcConfiguration GetEthernetServicePlcConfiguration(int plcId);

    IEnumerable<IPrinterConfiguration> GetPrinterConfiguration();

    IEnumerable<IKeyboardConfiguration> GetKeyboardConfiguration();

    IDictionary<int, string> GetHmiDevicesByManufacture(string manufacture, HmiDeviceType deviceType);

    string GetDeviceNameByDeviceId(int deviceId);

    bool IsDeviceGimped(int hmiId);
  }
}
