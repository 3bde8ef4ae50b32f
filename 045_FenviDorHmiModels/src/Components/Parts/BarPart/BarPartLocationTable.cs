using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart
{
    /// <summary>
    /// Tab frames for the bar sections. The checker, the address provider and the location manager
    /// all depend on these same instances.
    /// </summary>
    public static class BarPartlocationTable
    {
        /// <summary>
        /// the location of the BarGeneric
        /// </summary>
        public static TabItemLocationFrame BarGeneric = new TabItemLocationFrame("BarGeneric");

        /// <summary>
        /// the location of the extension of bar
        /// </summary>
        public static TabItemLocationFrame BarExtensional = new TabItemLocationFrame("BarExtensional");

        /// <summary>
        /// the location of the dynamicgraph containing in the bar
        /// </summary>
        public static TabItemLocationFrame DynamicGraph = new TabItemLocationFrame("DynamicGraph");

        /// <summary>
        /// the loaction of the displaysetting containning in the bar
        /// </summary>
        public static TabItemLocationFrame DisplaySetting = new TabItemLocationFrame("DisplaySetting");
    }

}
