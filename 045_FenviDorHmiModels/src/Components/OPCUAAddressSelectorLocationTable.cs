/*
 * Supplies four named location frames, each built from a fixed identity string. Every property
 * read returns a new IdentityLocationFrame, so no frame object is shared between reads.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components
{
    public class OPCUAAddressSelectorLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame OPCUAAddressSelector
        {
            get
            {
                return new IdentityLocationFrame("OPCUAAddressSelector");
            }
        }

        [NotNull]
        public static IdentityLocationFrame BitConditionAddress
        {
            get
            {
                return new IdentityLocationFrame("bitConditionAddress");
            }
        }

        [NotNull]
        public static IdentityLocationFrame WordConditionAddress
        {
            get
            {
                return new IdentityLocationFrame("wordConditionAddress");
            }
        }

        [NotNull]
        public static IdentityLocationFrame WordCondition
        {
            get
            {
                return new IdentityLocationFrame("wordCondition");
            }
        }
    }
}
