/*
 * Printer model settings, named through IDeviceConfiguration, with a driver and serial line
 * values, most of them held as strings.
 */
namespace FenviDor.Hmi.Device.Configuration {
  public interface IPrinterConfiguration : IDeviceConfiguration {
    int ID { get; }
    string Driver { get; }
    int Serial { get; }
    string Parity { get; }
    string Char { get; }
    string WorkMode { get; }
  }

}
