namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The page that HMISettingService.OpenCommunicationSetting shows (the project tree's nodes and the Setup menu
    /// name it). COM1 to COM4 are the serial ports, matched to a port by name.
    /// </summary>
    public enum CommunicationSettingType
    {
        COM1,
        COM2,
        COM3,
        COM4,
        UART,
        LocalCom,
        Ethernet,
        ETHERNET,
        EthernetPLC,
        EthernetHMI,
        NETPLC,
        IP,
        Internet,
        HMIWeb,
        Service,
        LocalService,
        RemoteService,
        RemoteConnection,
        Link,
        FlexLINK,
        Printer,
        LocalPrinter,
        Keyboard,
        OtherDevice
    }
}
