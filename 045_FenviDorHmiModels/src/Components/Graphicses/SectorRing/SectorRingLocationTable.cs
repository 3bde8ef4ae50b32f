/*
 * Names the tab frames that mark a sector ring's parts in locations. Each getter builds a new
 * TabItemLocationFrame on every read, so comparing two reads depends on how TabItemLocationFrame
 * defines equality, not on instance identity.
 */
#region using

using Torvoto.Annotations;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.SectorRing
{
    public class SectorRingLocationTable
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
