/*
 * Holds the shared static location frames for watch table paths: the WatchTable and AddressInfo
 * identity frames, plus a factory for the index frame that names an item's position.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.WatchAddressTable
{
    public class WatchAddressLocationTable
    {
        public static IdentityLocationFrame AddressInfo = new IdentityLocationFrame("AddressInfo");
        public static IdentityLocationFrame WatchTable = new IdentityLocationFrame("WatchTable");

        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }
    }
}
