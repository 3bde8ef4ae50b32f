/*
 * Names the identity frames that tag each normal single-selector address in a location path. The
 * address provider, checker and location manager all build or compare frames against these static
 * fields.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal
{
    public static class SingleSelectorNormalLocationTable
    {
        public static IdentityLocationFrame ReadAddress = new IdentityLocationFrame("ReadAddress");
        public static IdentityLocationFrame WriteAddress = new IdentityLocationFrame("WriteAddress");
        public static IdentityLocationFrame AuthorizedReadWriteAddress = new IdentityLocationFrame("AuthorizedReadWriteAddress");
        public static IdentityLocationFrame SamplingHistory = new IdentityLocationFrame("SamplingHistory");
        public static IdentityLocationFrame WriteControlAddress = new IdentityLocationFrame("WriteControlAddress");
    }
}
