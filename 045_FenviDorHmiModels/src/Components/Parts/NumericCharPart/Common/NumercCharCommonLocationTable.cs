/*
 * Names the two location frames, ReadAddress and WriteAddress, that the provider, checker and
 * location manager use to point at a common-property address. Each getter builds a new frame on
 * every access.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Common
{
    using Torvoto.Annotations;
    using FenviDor.Locating;

    public static class NumercCharCommonLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame ReadAddress
        {
            get
            {
                return new IdentityLocationFrame("ReadAddress");
            }
        }

        [NotNull]
        public static IdentityLocationFrame WriteAddress
        {
            get
            {
                return new IdentityLocationFrame("WriteAddress");
            }
        }
    }
}
