/*
 * Declares the three location frames that name a mode box's word address, bit address and trigger
 * condition; the provider and the location manager both compare against these instances.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.ModeBox
{
    public class ModeBoxLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame WordAdd = new IdentityLocationFrame("WordAdd");
        [NotNull]
        public static IdentityLocationFrame BitAdd = new IdentityLocationFrame("BitAdd");
        [NotNull]
        public static IdentityLocationFrame TB = new IdentityLocationFrame("TB");
    }
}
