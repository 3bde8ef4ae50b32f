/*
 * Names the three tab frames that select an ellipse's sub-settings in location paths. Each
 * property builds a new TabItemLocationFrame on every read, so no caller shares an instance.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Ellipse{
    public static class EllipseLocationTable{
        [NotNull]
        public static TabItemLocationFrame DynamicGraph{
            get{ return new TabItemLocationFrame("DynamicGraph"); }
        }


        [NotNull]
        public static TabItemLocationFrame Lamp{
            get{ return new TabItemLocationFrame("Lamp"); }
        }

        [NotNull]
        public static TabItemLocationFrame DisplayInfo{
            get{ return new TabItemLocationFrame("DisplayInfo"); }
        }
    }
}
