/*
 * Shared identity frames that name the IP address input and port parts of an Ethernet HMI model,
 * used both when building and when resolving locations.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI
{
    public class EthernetHMILocationTable
    {
        [NotNull]
        public static IdentityLocationFrame IPAddressInputInfo = new IdentityLocationFrame("IPAddressInputInfo");
        [NotNull]
        public static IdentityLocationFrame IPPort = new IdentityLocationFrame("IPPort");
    }
}
