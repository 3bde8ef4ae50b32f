/*
 * Holds the three tab frames that name the parts of a meter in locations. The address provider,
 * the checker and the location manager all build or match locations with these same instances.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart
{
    public static class MeterLocationTable
    {
        public static TabItemLocationFrame MeterNormal = new TabItemLocationFrame("MeterNormal");
        public static TabItemLocationFrame DynamicGraph = new TabItemLocationFrame("DynamicGraph");
        public static TabItemLocationFrame DisplaySetting = new TabItemLocationFrame("DisplaySetting");

    }
}
