/*
 * Interfaces describing an HMI panel model. IHmiConfiguration gathers the name, registers, color,
 * GPRS, gimped and port settings from the smaller interfaces and adds panel details such as pixel
 * size, color bits, touch panel type and sub CPUs.
 */
using System.Collections.ObjectModel;

namespace FenviDor.Hmi.Device.Configuration {

  public interface IDeviceConfiguration{
    string Name { get; }
  }

  public interface IColorAdjustable {
    bool ColorAdjustable { get; }
    int DefaultColor { get;  }
  }

  public interface IIsGimped {
    bool IsGimped { get; }
  }

  public interface IHmiConfiguration : IDeviceConfiguration, IHasRegisters, IColorAdjustable, ISupportGPRS, IIsGimped, IPortConfigAbles{

    int Id { get; }
    int PixelWidth { get; }
    int PixelHeight { get; }
    int ColorBits { get; }
    TPType TpType { get; }
    string RawName { get; }
    bool UseBgrFor16 { get; }
    int USBHostCount { get; }
    string SubType { get; }
    bool IsGimped { get; }
    string OEMID { get; }
    int SimulateRam { get; }
    Collection<ISubCPUConfiguration> SubCPUs { get; }
  }

}
