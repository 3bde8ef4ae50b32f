using FenviDor.HMI.HMISetting;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>The communication settings dialog (056 CommunicationSettingViewModel.Select) opens on the tab of the name
    /// it knows; the names its callers pass (project tree nodes, Setup menu commands, the PLC change dialog) carry the
    /// value of the tab they mean.</summary>
    public class CommunicationSettingTypeTests
    {
        [Theory]
        [InlineData(CommunicationSettingType.Ethernet, CommunicationSettingType.ETHERNET)]
        [InlineData(CommunicationSettingType.EthernetPLC, CommunicationSettingType.ETHERNET)]
        [InlineData(CommunicationSettingType.EthernetHMI, CommunicationSettingType.HMIWeb)]
        [InlineData(CommunicationSettingType.RemoteConnection, CommunicationSettingType.HMIWeb)]
        [InlineData(CommunicationSettingType.IP, CommunicationSettingType.NETPLC)]
        [InlineData(CommunicationSettingType.Internet, CommunicationSettingType.NETPLC)]
        [InlineData(CommunicationSettingType.LocalService, CommunicationSettingType.Service)]
        [InlineData(CommunicationSettingType.RemoteService, CommunicationSettingType.Service)]
        [InlineData(CommunicationSettingType.FlexLINK, CommunicationSettingType.Link)]
        [InlineData(CommunicationSettingType.LocalPrinter, CommunicationSettingType.Printer)]
        [InlineData(CommunicationSettingType.OtherDevice, CommunicationSettingType.Keyboard)]
        public void ACallersNameSelectsTheTabItMeans(CommunicationSettingType caller, CommunicationSettingType tab)
        {
            Assert.Equal((int)tab, (int)caller);
        }
    }
}
