/*
 * One port of a device, with its id, device name and a collection of communication types.
 */
using System.Collections.ObjectModel;

namespace FenviDor.Hmi.Device.Configuration {
  public interface IPortConfig {
    int ID { get; }
    string DeviceName { get; }
    Collection<CommunicationType> CommunicationTypes { get;}
  }
}
