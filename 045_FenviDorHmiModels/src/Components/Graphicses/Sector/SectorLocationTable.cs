/*
 * Names the tab frames that address the parts of a sector graphic. Each property builds a new
 * frame on every read, so code comparing against them with == only matches if that comparison is
 * by value. NormalInfo is defined here but is not one of the frames SectorLocationManager
 * dispatches on.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Sector
{
    public static class SectorLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            get { return new TabItemLocationFrame("NormalInfo"); }
        }
        [NotNull]
        public static TabItemLocationFrame DynamicGraph
        {
            get { return new TabItemLocationFrame("DynamicGraph"); }
        }
        [NotNull]
        public static TabItemLocationFrame Lamp
        {
            get { return new TabItemLocationFrame("Lamp"); }
        }
        [NotNull]
        public static TabItemLocationFrame DisplayInfo
        {
            get { return new TabItemLocationFrame("DisplayInfo"); }
        }
    }
}
