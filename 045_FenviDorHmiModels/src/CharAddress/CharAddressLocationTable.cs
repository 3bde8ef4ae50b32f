/*
 * Defines the location frames that address parts of a char-address model: one shared AddressInfo
 * frame, plus index frames built on demand.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.CharAddress
{
    public class CharAddressLocationTable
    {
        public static IdentityLocationFrame AddressInfo = new IdentityLocationFrame("AddressInfo");

        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }
    }
}
