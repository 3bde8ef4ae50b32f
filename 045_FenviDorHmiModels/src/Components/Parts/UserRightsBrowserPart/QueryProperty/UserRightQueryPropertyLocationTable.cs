/*
 * Frames naming the query trigger bit and the query register; the address provider builds
 * locations from them and the location manager matches against them.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty
{
    public static class UserRightQueryPropertyLocationTable
    {
        public static IdentityLocationFrame QueryTriggerBit =
            new IdentityLocationFrame("QueryTriggerBit");

        public static IdentityLocationFrame QueryRegister =
            new IdentityLocationFrame("QueryRegister");
    }
}
