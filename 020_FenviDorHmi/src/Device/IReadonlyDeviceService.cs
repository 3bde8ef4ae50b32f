/*
 * Read-only device queries: the device collection keyed by Guid, the local device, and for a
 * device its PLC id, shift-address support, base address and variable-tag status. IServiceModel
 * lists the station settings of Ethernet services.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Collection;

namespace FenviDor.Hmi.Device {
  public interface IReadonlyDeviceService {
    [NotNull]
    IKeyBasedReadonlyCollection<Guid, IDevice> Devices { get; }
    
    [NotNull]
    ILocalDevice GetLocalDevice();
    /// <summary>
    /// The PLC id is nullable, so a device can have none.
    /// </summary>
    int? GetPLCIdByDeviceId(Guid id);

    /// <summary>
    /// 判断参数的设备是否<see cref="IHasShiftAddress"/>.
    /// </summary>
    /// <returns>true表示参数的设备是支持偏移地址,否则false。</returns>
    bool HasShiftAddress(Guid id);

    int GetBaseAddressByDeviceId(Guid id);

    bool IsVariableTagDevice(Guid id);
    Dictionary<string, int?> GetAllPLCIdDeviceId();
  }

  public interface IServiceModel {
    IEnumerable<IEthernetServiceModel> EthernetServiceInfos { get; }

  }
}
