/*
 * Settings of one keyboard model, named through IDeviceConfiguration, with its work mode, baud,
 * data and stop bits, parity and port type.
 */
namespace FenviDor.Hmi.Device.Configuration {
  public interface IKeyboardConfiguration : IDeviceConfiguration {
    int ID { get; }
    CommunicationType WorkMode { get; }
    int Baud { get; }
    int DataBits { get; }
    int StopBits { get; }
    ParityType ParityType { get; }
    KeyboardPortType PortType { get; }
  }
}
