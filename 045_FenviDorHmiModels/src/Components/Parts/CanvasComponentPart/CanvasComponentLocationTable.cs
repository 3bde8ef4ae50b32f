/*
 * Names the location frames of a canvas component. Three tab frames route checks, searches and
 * locating into its parts. Identity frames mark single fields, such as the AddressLength frame
 * where the normal-info checker reports range errors.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart
{
    public static class CanvasComponentLocationTable
    {

        /// <summary>
        /// 正常信息标签;
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            // Every read builds a new frame instance, so code that compares frames, such as
            // CanvasComponentLocationManager, depends on the frame type's equality rather than on
            // object identity.
            get { return new TabItemLocationFrame("NormalInfo"); }
        }

        /// <summary>
        /// 显示设置标签;
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DisplaySetting
        {
            get { return new TabItemLocationFrame("DisplaySetting"); }
        }

        /// <summary>
        /// 动态图形标签
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DynamicGraphInfo 
        {
            get { return new TabItemLocationFrame("DynamicGraphInfo"); }
        }

        /// <summary>
        /// 笔迹地址;
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame PenAddress
        {
            get { return new IdentityLocationFrame("PenAddress"); }
        }

        /// <summary>
        /// 触发地址;
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame TriggerAddress
        {
            get { return new IdentityLocationFrame("TriggerAddress"); }
        }

        /// <summary>
        /// 长度地址;
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame AddressLength
        {
            get { return new IdentityLocationFrame("AddressLength"); }
        }
    }
}
