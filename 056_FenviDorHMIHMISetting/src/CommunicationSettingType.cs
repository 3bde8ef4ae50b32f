namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The page that HMISettingService.OpenCommunicationSetting shows (the project tree's nodes and the Setup menu
    /// name it). COM1 to COM4 are the serial ports, matched to a port by name. CommunicationSettingViewModel.Select
    /// knows one name per tab; the callers' other names for the same tab carry its value. UART and LocalCom (a
    /// serial port, whichever) select no tab, so the dialog opens on its first serial port.
    /// </summary>
    public enum CommunicationSettingType
    {
        COM1,
        COM2,
        COM3,
        COM4,
        UART,
        LocalCom,
        ETHERNET,
        Ethernet = ETHERNET,
        EthernetPLC = ETHERNET,
        HMIWeb,
        EthernetHMI = HMIWeb,
        RemoteConnection = HMIWeb,
        NETPLC,
        IP = NETPLC,
        Internet = NETPLC,
        Service,
        LocalService = Service,
        RemoteService = Service,
        Link,
        FlexLINK = Link,
        Printer,
        LocalPrinter = Printer,
        Keyboard,
        OtherDevice = Keyboard
    }
}
