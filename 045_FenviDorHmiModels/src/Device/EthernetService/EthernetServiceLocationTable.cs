using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Device.EthernetService
{
    /// <summary>
    /// Frames of the service settings: the Ethernet service list, then the service's index in it,
    /// then its station-number address. ServiceAddressProvider builds these locations and
    /// ServiceLocationManager dequeues them; SerialAddrMap heads a serial service's mapped addresses.
    /// The frames are shared instances compared with ==.
    /// </summary>
    public static class EthernetServiceLocationTable
    {
        [NotNull]
        public static readonly IdentityLocationFrame EthernetServiceInfos = new IdentityLocationFrame("EthernetServiceInfos");

        [NotNull]
        public static readonly IdentityLocationFrame AddressOfStationNo = new IdentityLocationFrame("AddressOfStationNo");

        [NotNull]
        public static readonly IdentityLocationFrame SerialAddrMap = new IdentityLocationFrame("SerialAddrMap");
    }
}
