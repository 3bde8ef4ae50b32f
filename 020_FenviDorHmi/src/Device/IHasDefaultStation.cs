/*
 * Device contracts: a station that is either a fixed StationId or read from the VariableStation
 * address, which may be null; Ethernet PLC devices built on it; and the local panel device with
 * its IP, port and HMI configuration. Also observable devices, the IP enums and the station
 * settings of an Ethernet service.
 */
namespace FenviDor.Hmi.Device {
  using Torvoto.Annotations;
  using FenviDor.Hmi.Address;

  public interface IHasDefaultStation {
    bool IsVariableStation { get; }

    int StationId { get; }

    [CanBeNull]
    IAddress VariableStation { get; }
  }

  public interface IEthernetPlcDevice : IDevice, IHasDefaultStation {
    int ComPortId { get; }
  }

  public interface ILocalDevice : IDevice {

    string IP { get; }

    int Port { get; }

    /// <summary>
    /// TryGetConfiguration may return null, while GetConfiguration is marked NotNull.
    /// </summary>
    [CanBeNull]
    Configuration.IHmiConfiguration TryGetConfiguration();

    [NotNull]
    Configuration.IHmiConfiguration GetConfiguration();

    int ColorBits { get; }

    DisplayType DisplayType { get; }

  }

  public interface IObservableDevice:IDevice,System.ComponentModel.INotifyPropertyChanged {
    string Name { get; }
  }

  public enum IPObtainWay {
    Automatic, Static
  }

  public enum IPValueType{
    Fixed,Variable
  }

  public interface IEthernetServiceModel {
    bool UseVariableAsSlaveDeviceNo { get; }
    FenviDor.Hmi.Address.IWritableAddress AddressOfStationNo { get; }
  }
}
