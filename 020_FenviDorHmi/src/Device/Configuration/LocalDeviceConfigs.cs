using System;
using System.Xml.Serialization;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;

namespace FenviDor.Hmi.Device.Configuration {
  using System.Collections.Generic;

  public interface IHmiConfigurationProvider {
    [NotNull]
    IEnumerable<IHmiConfiguration> GetConfigs();
    [CanBeNull]
    IHmiConfiguration TryGetConfig(int hmiId);
    [NotNull]
    IHmiConfiguration GetConfig(int hmiId);
    /// <summary>
    /// Name matching defaults to ordinal, which is case-sensitive.
    /// </summary>
    [CanBeNull]
    IHmiConfiguration TryGetConfig([NotNull] string hmiName, StringComparison stringComparison = StringComparison.Ordinal) ;
    [NotNull]
    IHmiConfiguration GetConfig([NotNull] string hmiName, StringComparison stringComparison = StringComparison.Ordinal);
  }

  /// <summary>
  /// The member order fixes the underlying integer values; inserting a member shifts every later
  /// value.
  /// </summary>
  public enum DeviceType {
    Local, 
    COM, EthernetHMI, EthernetPLC, InternetPLC, EthernetService ,
    Recipe,
    Printer,
    Keyboard,
    Control,
    Device, PLC, AreaBlock, PLCModel,
    Undefined,
    // A device whose addresses are variable tags (read by 008's register builder and 017's
    // AddressRawInfo).
    Tag,
    // Read by 019's CSV tag export (labels on Modbus devices are skipped).
    Modbus,
    // Read by 019's MQTT monitor-point CSV export (points on IoT hub devices are skipped).
    IOTHubDevice,
    // A file device (no station number), read by 015's address search dialog.
    File,
    // Read by 058's alarm CSV export (items on a virtual device are skipped, as ignored).
    VirtualDevice,
    // Offered for addressing by 056's DeviceService (the devices an address may name).
    OPC,
    // Read by 008's IoT/MQTT JSON build (a monitor point's station and link type), no plain pairing.
    CnsPC, OmronPC, PanasonicPC, CodesysModbusTcp, CodesysModbusRtu, KeyenceModbusTcp,
    // Read by 030's batch address replace (a station device whose speed stays hidden).
    RS485
  }

  public enum AddressingModeType {
        Bit,
        Byte,
        Word,
        DWord,
        QWord,
        Double
  }

  public enum AddressWidthType {
        Bit,
        Word,
        DWord,
        QWord,
        Custom,
        // The width 017's NewAddressInfo starts from before it finds the register.
        None,
        // Read by 017's DeviceTagSettingsView.
        Byte,
        // The default width of 008's AddressBinding.
        Auto,
        // Read by 017's struct tag library (float registers, beside DWord ones).
        Float,
        // A 32-bit register whose two words are in reverse order, offered beside DWord ones by
        // 056's TargetRegistersConverter.
        Address32rev
  }

  /// <summary>
  /// The ids are explicit and not in order; SRW and SRB go above 255.
  /// </summary>
  public enum LocalRegisterID {
    LW = 255,
    LB = 254,
    RW = 253,
    SRW = 256,
    SRB = 257,
    SRWR = 252,
    SRBR = 251
  }
}
