/*
 * The four frames naming data inside a BarExtensional model. The address provider appends them and
 * the location manager matches them, so both sides must use these fields.
 */
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional
{
    public class BarExtensionalLocationTable
    {
        public static IdentityLocationFrame TopBound = new IdentityLocationFrame("TopBound");

        public static IdentityLocationFrame BottomBound = new IdentityLocationFrame("BottomBound");

        public static IdentityLocationFrame BlockValue = new IdentityLocationFrame("BlockValue");

        public static IdentityLocationFrame BlockErrorValue = new IdentityLocationFrame("BlockErrorValue");
    }
}
