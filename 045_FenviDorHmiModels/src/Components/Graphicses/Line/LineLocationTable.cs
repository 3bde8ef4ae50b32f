/*
 * Names the location frames that address the tabs of a line component; the checker, address
 * provider and location manager build and match paths with them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Line
{
    /// <summary>
    ///     表格线定位表
    /// </summary>
    public class LineLocationTable
    {
        /// <summary>
        ///     获取表格线的正常状态
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            // Every read constructs a new frame from a fixed name, so no instance is shared
            // between callers.
            get { return new TabItemLocationFrame("NormalInfo"); }
        }

        /// <summary>
        ///     获取表格线的效果表达状态
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DynamicGraph
        {
            get { return new TabItemLocationFrame("DynamicGraph"); }
        }

        /// <summary>
        ///     获取表格线的模拟给源状态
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
