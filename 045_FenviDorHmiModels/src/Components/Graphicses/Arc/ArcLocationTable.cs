/*
 * Names the tab frames that select an arc component's parts in location paths. Each getter returns
 * a new frame built from a fixed name.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Arc
{
    public static class ArcLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            get { return new TabItemLocationFrame("NormalInfo"); }
        }

        /// <summary>
        /// DynamicGraph, Lamp and DisplayInfo are the frames that ArcAddressProvider and ArcChecker
        /// append and that ArcLocationManager matches.
        /// </summary>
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
