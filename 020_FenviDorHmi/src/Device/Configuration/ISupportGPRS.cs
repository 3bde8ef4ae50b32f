/*
 * Flags whether a configuration supports GPRS; IHmiConfiguration inherits it.
 */
namespace FenviDor.Hmi.Device.Configuration {
  public interface ISupportGPRS {
    bool Gprs { get; }
  }
}
