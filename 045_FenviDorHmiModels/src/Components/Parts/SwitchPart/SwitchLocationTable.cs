/*
 * Names the tab frames that a switch location path can start with; SwitchLocationManager compares
 * each dequeued frame against these properties to choose a child manager.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public class SwitchLocationTable
    {
        /// <summary>
        /// Each property getter builds a new TabItemLocationFrame on every read, so the matching in
        /// SwitchLocationManager relies on how that type compares instances, not on a shared
        /// object.
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame SwitchProperty => new TabItemLocationFrame("SwitchProperty");

        [NotNull]
        public static TabItemLocationFrame Indicator => new TabItemLocationFrame("Indicator");

        [NotNull]
        public static TabItemLocationFrame Graph => new TabItemLocationFrame("Graph");

        /// <summary>
        /// 标签属性
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame TagProperty => new TabItemLocationFrame("TagProperty");

        /// <summary>
        /// 控制设置
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame ControlSettings => new TabItemLocationFrame("ControlSettings");

        /// <summary>
        /// 显示设置
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DisplaySetting => new TabItemLocationFrame("DisplaySetting");

        /// <summary>
        /// 动态图信息
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DynamicGraphInfo => new TabItemLocationFrame("DynamicGraphInfo");
    }
}
