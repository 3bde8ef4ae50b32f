/*
 * Names each address of the normal meter settings with an identity frame. The address provider
 * labels search results with these instances and the location manager matches incoming frames
 * against them, so both must use the same fields.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal
{
    public class MeterNormalLocationTable
    {
        public static IdentityLocationFrame MinVariablesValue = new IdentityLocationFrame("MinVariablesValue");
        public static IdentityLocationFrame MaxVariablesValue = new IdentityLocationFrame("MaxVariablesValue");
        public static IdentityLocationFrame ReadAddress = new IdentityLocationFrame("ReadAddress");

        public static IdentityLocationFrame LowerVariablesValue = new IdentityLocationFrame("LowerVariablesValue");
        public static IdentityLocationFrame UpperVariablesValue = new IdentityLocationFrame("UpperVariablesValue ");
    }
}
