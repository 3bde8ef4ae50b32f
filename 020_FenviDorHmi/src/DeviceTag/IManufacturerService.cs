/*
 * Returns manufacturers as a string-to-string dictionary for one HMI device type, Serial or
 * EtherNet.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag {
  public interface IManufacturerService {
    IDictionary<string, string> GetManufacturers(HmiDeviceType deviceType);
  }

  public enum HmiDeviceType {
    Serial, EtherNet
  }
}
