/*
 * Names the identity frames for the logic display, visibility condition and output address of this
 * part.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition
{
    using Torvoto.Annotations;
    using FenviDor.Locating;

    public static class DisplaySettingsWithConditionLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame LogicDisplay
        {
            // Each get builds a new frame, unlike the shared static instances in
            // DiskCurveLocationTable, so callers get no single instance to compare by reference.
            get
            {
                return new IdentityLocationFrame("LogicDisplay");
            }
        }
        [NotNull]
        public static IdentityLocationFrame GraphicsVisibilityCondition
        {
            get
            {
                return new IdentityLocationFrame("GraphicsVisibilityCondition");
            }
        }
        public static IdentityLocationFrame OutputAddress
        {
            get
            {
                return new IdentityLocationFrame("OutputAddress");
            }
        }
    }
}
