/*
 * Register lookup shared by HMI and PLC configurations, where a register is named by its id
 * together with an address width.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Collection;

namespace FenviDor.Hmi.Device.Configuration {
  public interface IHasRegisters {

    [CanBeNull]
    IRegister GetRegister(uint registerId, AddressWidthType addressWidthType);

    [NotNull]
    IEnumerable<IRegister> Registers { get;}

    bool RegisterExists(uint registerId, AddressWidthType addressWidthType);
  }
}
