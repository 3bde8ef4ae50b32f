/*
 * Register description: an address range with an addressing mode and number base, optional
 * sub-address and sub-index parts with their own base and limits, a BigEndian value, a default
 * data type and an OPC UA alias. IRegisterInfo adds an Id.
 */
namespace FenviDor.Hmi.Device.Configuration {
  public interface IRegister {

    uint RegisterId { get; }

    string Name { get;}

    AddressWidthType AddressWidth { get;}

    uint MinAddress { get;}

    uint MaxAddress { get;}

    AddressingModeType MainAddressingMode { get;}

    HexType MainType { get;}

    bool HasSubAddr { get;}

    bool HasSubIndex { get; }

    HexType SubType { get; }

    uint SubAddrLen { get;}

    HexType SubIndexType { get; }

    uint SubIndexMin { get; }

    uint SubIndexMax { get; }

    uint BigEndian { get; }

    DataType DefaultDataType { get; }

    string OpcUaAlias { get; }

  }

  public interface IRegisterInfo : IRegister{
    uint Id { get; }
  }
}
