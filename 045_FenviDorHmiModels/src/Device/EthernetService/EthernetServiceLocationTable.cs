namespace FenviDor.Hmi.Models.Device.EthernetService
{
    using FenviDor.Locating;

    /// <summary>
    /// Frames inside one Ethernet service of the service settings: its station-number address
    /// (NetServiceDetailsView locates it) and its serial address map (ServiceAddressSerialMapProvider).
    /// The frames are shared instances compared with ==.
    /// </summary>
    public static class EthernetServiceLocationTable
    {
        public static readonly IdentityLocationFrame AddressOfStationNo = new IdentityLocationFrame("AddressOfStationNo");

        public static readonly IdentityLocationFrame SerialAddrMap = new IdentityLocationFrame("SerialAddrMap");
    }
}
