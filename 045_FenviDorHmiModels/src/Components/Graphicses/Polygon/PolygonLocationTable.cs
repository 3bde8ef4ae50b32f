/*
 * Lists the location frames for the tabs of a polygon component, used by its checker, address
 * provider and location manager to build and match paths.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Polygon
{
    /// <summary>
    ///     多边形定位表
    /// </summary>
    public class PolygonLocationTable
    {
        /// <summary>
        ///     获取组件的正常状态
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            // Each read returns a newly built frame; PolygonLocationManager does not dispatch on
            // NormalInfo.
            get { return new TabItemLocationFrame("NormalInfo"); }
        }

        /// <summary>
        ///     获取组件的效果表达状态
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DynamicGraph
        {
            get { return new TabItemLocationFrame("DynamicGraph"); }
        }

        /// <summary>
        ///     获取组件的模拟给源状态
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame Lamp
        {
            get { return new TabItemLocationFrame("Lamp"); }
        }

        /// <summary>
        /// Frame under which the display settings part is checked, searched and located.
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DisplayInfo
        {
            get { return new TabItemLocationFrame("DisplayInfo"); }
        }

    }
}
