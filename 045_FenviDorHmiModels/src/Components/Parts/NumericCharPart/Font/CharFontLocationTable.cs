/*
 * Supplies the three named location frames that the numeric/char font location manager compares
 * incoming frames against. Each getter builds a new IdentityLocationFrame from its fixed name on
 * every read, so no instance is shared between callers.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font
{
    public static class CharFontLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame FontBox
        {
            get
            {
                return new IdentityLocationFrame(@"FontBox");
            }
        }

        [NotNull]
        public static IdentityLocationFrame GraphicalFont
        {
            get
            {
                return new IdentityLocationFrame(@"GraphicalFont");
            }
        }

        [NotNull]
        public static IdentityLocationFrame Aequilate
        {
            get
            {
                return new IdentityLocationFrame(@"Aequilate");
            }
        }
    }
}
