namespace FenviDor.Hmi.Models.Device.EthernetConnect
{
    using Torvoto.Annotations;
    using FenviDor.Locating;

    /// <summary>
    /// Frames of the Ethernet connection lists (HMIs, PLCs, Internet PLCs): a list frame after the
    /// device tab, then the device's index in that list. DeviceAddressProvider builds these locations
    /// and DeviceLocationManager dequeues them; the list frames are shared instances compared with ==.
    /// </summary>
    public static class EthernetConnectionLocationTable
    {
        public static readonly IdentityLocationFrame EthernetHMIInfos = new IdentityLocationFrame("EthernetHMIInfos");

        public static readonly IdentityLocationFrame EthernetPLCInfos = new IdentityLocationFrame("EthernetPLCInfos");

        public static readonly IdentityLocationFrame InternetPLCInfos = new IdentityLocationFrame("InternetPLCInfos");

        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }
    }
}
