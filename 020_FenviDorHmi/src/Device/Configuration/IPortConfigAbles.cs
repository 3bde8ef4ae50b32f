/*
 * Exposes the port configurations of a device; IHmiConfiguration inherits it.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Device.Configuration {
  public interface IPortConfigAbles{
    IEnumerable<IPortConfig> IPortConfigs { get; }
  }
}
