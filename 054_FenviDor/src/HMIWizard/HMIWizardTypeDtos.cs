/*
 * Holds the enums for device and communication settings: branding, cloud connection, serial link,
 * CPU connection, device kinds, display rotation, address sources, keyboards, modes, parity,
 * printers, retry and station numbering. Each has a DataContract name in the shared contract
 * namespace and EnumMember strings equal to the member names, so stored text follows those names
 * and numbers follow declaration order. The first member of each enum is its default, which
 * matters wherever a None or Undefined member sits later in the list.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMIWizard
{
    [DataContract(Name = "BandingType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BandingTypeDto
    {
        /// <summary>
        /// Change is 0 and Bind is 1; the contract name keeps the spelling BandingType exactly as
        /// written.
        /// </summary>
        [EnumMember(Value = "Change")]
        Change,
        [EnumMember(Value = "Bind")]
        Bind
    }

    [DataContract(Name = "BrandType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum BrandTypeDto
    {
        [EnumMember(Value = "TORVOTO")]
        TORVOTO,
        [EnumMember(Value = "FLEXEMATIC")]
        FLEXEMATIC
    }

    /// <summary>
    /// Link kinds (FourG, WIFI, Ethernet) and online levels (Disable onward) share one list. FourG
    /// is 0 and so is the default, not Disable or NoOnline, which are 3 and 4.
    /// </summary>
    [DataContract(Name = "CloudServiceOnlineType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum CloudServiceOnlineTypeDto
    {
        [EnumMember(Value = "FourG")]
        FourG,
        [EnumMember(Value = "WIFI")]
        WIFI,
        [EnumMember(Value = "Ethernet")]
        Ethernet,

        [EnumMember(Value = "Disable")]
        Disable,
        [EnumMember(Value = "NoOnline")]
        NoOnline,
        [EnumMember(Value = "BasicOnline")]
        BasicOnline,
        [EnumMember(Value = "AdvancedOnline")]
        AdvancedOnline,
        [EnumMember(Value = "FBoxCooperate")]
        FBoxCooperate
    }

    /// <summary>
    /// None sits at 4 and USB after it at 5. An unassigned field therefore holds RS232, and USB
    /// keeps its number only while None stays before it.
    /// </summary>
    [DataContract(Name = "CommunicationType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum CommunicationTypeDto
    {
        [EnumMember(Value = "RS232")]
        RS232,
        /// <summary>
        /// RS485_4 and RS485_2 keep their underscores in the stored strings, because the
        /// underscores are part of the member names.
        /// </summary>
        [EnumMember(Value = "RS485_4")]
        RS485_4,
        [EnumMember(Value = "RS485_2")]
        RS485_2,
        [EnumMember(Value = "CAN")]
        CAN,
        [EnumMember(Value = "None")]
        None,
        [EnumMember(Value = "USB")]
        USB
    }

    /// <summary>
    /// PG is 0 and the default connection; BackPlane is 3.
    /// </summary>
    [DataContract(Name = "CpuConnectionType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum CpuConnectionTypeDto
    {
        [EnumMember(Value = "PG")]
        PG,
        [EnumMember(Value = "OP")]
        OP,
        [EnumMember(Value = "PC")]
        PC,
        [EnumMember(Value = "BackPlane")]
        BackPlane
    }

    /// <summary>
    /// Local is 0 and the default, and Undefined is 14, so an unassigned device type reads as Local
    /// rather than Undefined.
    /// </summary>
    [DataContract(Name = "DeviceType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DeviceTypeDto
    {
        [EnumMember(Value = "Local")]
        Local,
        [EnumMember(Value = "COM")]
        COM,
        [EnumMember(Value = "EthernetHMI")]
        EthernetHMI,
        [EnumMember(Value = "EthernetPLC")]
        EthernetPLC,
        [EnumMember(Value = "InternetPLC")]
        InternetPLC,
        [EnumMember(Value = "EthernetService")]
        EthernetService,
        [EnumMember(Value = "Recipe")]
        Recipe,
        [EnumMember(Value = "Printer")]
        Printer,
        [EnumMember(Value = "Keyboard")]
        Keyboard,
        [EnumMember(Value = "Control")]
        Control,
        [EnumMember(Value = "Device")]
        Device,
        [EnumMember(Value = "PLC")]
        PLC,
        [EnumMember(Value = "AreaBlock")]
        AreaBlock,
        [EnumMember(Value = "PLCModel")]
        PLCModel,
        [EnumMember(Value = "Undefined")]
        Undefined,
        [EnumMember(Value = "Tag")]
        Tag,
        [EnumMember(Value = "Modbus")]
        Modbus,
        [EnumMember(Value = "IOTHubDevice")]
        IOTHubDevice,
        [EnumMember(Value = "File")]
        File,
        [EnumMember(Value = "VirtualDevice")]
        VirtualDevice,
        [EnumMember(Value = "OPC")]
        OPC,
        [EnumMember(Value = "CnsPC")]
        CnsPC,
        [EnumMember(Value = "OmronPC")]
        OmronPC,
        [EnumMember(Value = "PanasonicPC")]
        PanasonicPC,
        [EnumMember(Value = "CodesysModbusTcp")]
        CodesysModbusTcp,
        [EnumMember(Value = "CodesysModbusRtu")]
        CodesysModbusRtu,
        [EnumMember(Value = "KeyenceModbusTcp")]
        KeyenceModbusTcp,
        /// <summary>
        /// RS485 is the last member; appending new members after it keeps the numbers of the
        /// existing ones unchanged.
        /// </summary>
        [EnumMember(Value = "RS485")]
        RS485
    }

    /// <summary>
    /// Normal is 0, so an unset orientation is Normal.
    /// </summary>
    [DataContract(Name = "DisplayType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DisplayTypeDto
    {
        [EnumMember(Value = "Normal")]
        Normal,

        [EnumMember(Value = "Clockwise")]
        Clockwise,

        [EnumMember(Value = "Counterclockwise")]
        Counterclockwise,

        [EnumMember(Value = "Reverse")]
        Reverse
    }

    [DataContract(Name = "HMIAddressSources", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum HMIAddressSourcesDto
    {
        /// <summary>
        /// IP is 0, so an address source that is never assigned is IP.
        /// </summary>
        [EnumMember(Value = "IP")]
        IP,
        [EnumMember(Value = "FlexLink")]
        FlexLink
    }

    [DataContract(Name = "IPObtainWay", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum IPObtainWayDto
    {
        /// <summary>
        /// Automatic is 0 and therefore the default.
        /// </summary>
        [EnumMember(Value = "Automatic")]
        Automatic,

        [EnumMember(Value = "Static")]
        Static
    }

    [DataContract(Name = "IPValueType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum IPValueTypeDto
    {
        [EnumMember(Value = "Fixed")]
        Fixed,

        [EnumMember(Value = "Variable")]
        Variable
    }

    /// <summary>
    /// None is last here at 2, unlike ParityTypeDto where it is 0, so an unset keyboard port is
    /// Serial.
    /// </summary>
    [DataContract(Name = "KeyboardPortType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum KeyboardPortTypeDto
    {
        [EnumMember(Value = "Serial")]
        Serial,
        [EnumMember(Value = "USB")]
        USB,
        [EnumMember(Value = "None")]
        None
    }

    /// <summary>
    /// None is 3 here, so an unset keyboard type is EXT, not None; USB follows None at 4.
    /// </summary>
    [DataContract(Name = "KeyboardType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum KeyboardTypeDto
    {
        [EnumMember(Value = "EXT")]
        EXT,
        [EnumMember(Value = "AscII")]
        AscII,
        [EnumMember(Value = "KeyBoard")]
        KeyBoard,
        [EnumMember(Value = "None")]
        None,
        [EnumMember(Value = "USB")]
        USB
    }

    /// <summary>
    /// Master is 0 and the default; Source_Station keeps its underscore in the stored text.
    /// </summary>
    [DataContract(Name = "ModeType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ModeTypeDto
    {
        [EnumMember(Value = "Master")]
        Master,

        [EnumMember(Value = "Slave")]
        Slave,

        [EnumMember(Value = "Serial")]
        Serial,

        [EnumMember(Value = "HMI")]
        HMI,

        [EnumMember(Value = "Source_Station")]
        Source_Station
    }

    /// <summary>
    /// None is 0, so a parity field left unassigned is None.
    /// </summary>
    [DataContract(Name = "ParityType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum ParityTypeDto
    {
        [EnumMember(Value = "None")]
        None,

        [EnumMember(Value = "Odd")]
        Odd,

        [EnumMember(Value = "Even")]
        Even
    }

    [DataContract(Name = "PrinterType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum PrinterTypeDto
    {
        /// <summary>
        /// The stored string keeps the lowercase s of the member name smallPrint.
        /// </summary>
        [EnumMember(Value = "smallPrint")]
        smallPrint,
        [EnumMember(Value = "UsbPrint")]
        UsbPrint,
        [EnumMember(Value = "WebPrint")]
        WebPrint
    }

    [DataContract(Name = "RetryType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum RetryTypeDto
    {
        /// <summary>
        /// Retry is 0 and the default.
        /// </summary>
        [EnumMember(Value = "Retry")]
        Retry,

        [EnumMember(Value = "Cut")]
        Cut
    }

    [DataContract(Name = "StationNoType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum StationNoTypeDto
    {
        /// <summary>
        /// Constant is 0, so a station number type that is never assigned is Constant.
        /// </summary>
        [EnumMember(Value = "Constant")]
        Constant,

        [EnumMember(Value = "Variable")]
        Variable
    }
}
