/*
 * The four frames naming data inside a BarGeneric model, which BarGenericLocationManager matches
 * on. Anything that builds locations for this part must use these same fields.
 */
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric
{
    public class BarGenericLocationTable
    {
        public static IdentityLocationFrame MaximunAddress = new IdentityLocationFrame("MaximunAddress");

        public static IdentityLocationFrame MinmunAddress = new IdentityLocationFrame("MinmunAddress");

        public static IdentityLocationFrame OriginAddress = new IdentityLocationFrame("OriginAddress");

        public static IdentityLocationFrame Address = new IdentityLocationFrame("Address");
    }
}
