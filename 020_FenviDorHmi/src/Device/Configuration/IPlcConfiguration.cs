/*
 * PLC configuration with a name, registers from IHasRegisters, an id and a default station number.
 */
namespace FenviDor.Hmi.Device.Configuration {

  public interface IPlcConfiguration : IDeviceConfiguration, IHasRegisters {
    int Id { get;}
    int DefaultStationNo { get; }
  }
}
