/*
 * Holds the four identity frames that name a normal switch-change part's addresses in location
 * paths. NormalAddressPriovider appends them when building locations, and NormalLocationManager
 * compares incoming frames against them when resolving.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal
{
    public static class SwitchChangeNormalLactionTable
    {
        public static IdentityLocationFrame ReadBitAddress = new IdentityLocationFrame("ReadBitAddress");
        public static IdentityLocationFrame ReadWordAddress = new IdentityLocationFrame("ReadWordAddress");
        public static IdentityLocationFrame WriteBitAddress = new IdentityLocationFrame("WriteBitAddress");
        public static IdentityLocationFrame WriteWordAddress = new IdentityLocationFrame("WriteWordAddress");
    }
}
