/*
 * Defines the shared static location frames that name places inside a window for checking,
 * searching and navigation. Graphics is the root for the locations of components on the window,
 * and Properites is the root for the window's property pages. ProperitesTable holds one frame per
 * property tab, built from the frame types in WindowPropertiesLocationFrames so that each tab can
 * describe itself, and its nested tables hold the leaf frames inside a tab. Checkers append these
 * leaves under their parent location, such as BackgroundLocation.ImageId for background image
 * errors.
 */
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// 定义窗口界面定位表。
    /// </summary>
    [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotContainMoreLinesThan", Justification = "静态初始化中大括号赋值过多.")]
    public static class WindowLocationTable
    {
        /// <summary>
        /// 通过指定的组件下标获取对应的定位帧。
        /// </summary>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            // Unlike the static frames, a new IndexLocationFrame is built on each call and nothing
            // is cached, so two calls with the same index return distinct objects. The index is
            // passed on without a check here, so any range rule is left to IndexLocationFrame. For
            // example, GetIndexLocationFrame(2) gives a frame for the component at index 2, which
            // callers append to a location just like the identity frames.
            return new IndexLocationFrame(index);
        }
		
        /// <summary>
        /// 图形设置定位表根节点。
        /// </summary>
        public static IdentityLocationFrame Graphics = new IdentityLocationFrame("Graphics");
        /// <summary>
        /// 属性设置定位表根节点。
        /// </summary>
        public static ProperitesLocationFrame Properites = new ProperitesLocationFrame("Properites");

        /// <summary>
        /// 属性设置定位表。
        /// </summary>
        public static class ProperitesTable
        {
            /// <summary>
            /// 普通页签定位结点。
            /// </summary>
            public static NormalLocationFrame Normal = new NormalLocationFrame("Normal");
            /// <summary>
            /// 背景页签定位结点。
            /// </summary>
            public static TabBackLocationFrame TabBackground = new TabBackLocationFrame("Background");
            /// <summary>
            /// 操作和功能页签定位结点。
            /// </summary>
            public static ActionAndFunctionLocationFrame ActionAndFunction = new ActionAndFunctionLocationFrame("ActionAndFunction");

            /// <summary>
            /// 数据传送页签定位结点。
            /// </summary>
            public static DataTransmissionLocationFrame DataTransmission = new DataTransmissionLocationFrame("DataTransmission");

            /// <summary>
            /// 定时器位置定位表。
            /// </summary>
            public static TimerPartLocationFrame TimerPart = new TimerPartLocationFrame("TimerPart");


            /// <summary>
            /// 普通位置定位表。
            /// </summary>
            public static class NormalTable
            {
                /// <summary>
                /// 底层级联窗口的定位结点。
                /// </summary>
                public static IdentityLocationFrame BottomCascadedWindow = new IdentityLocationFrame("BottomCascadedWindow");
                /// <summary>
                /// 中层级联窗口的定位结点。
                /// </summary>
                public static IdentityLocationFrame MiddleCascadedWindow = new IdentityLocationFrame("MiddleCascadedWindow");
                /// <summary>
                /// 顶层级联窗口的定位结点。
                /// </summary>
                public static IdentityLocationFrame TopCascadedWindow = new IdentityLocationFrame("TopCascadedWindow");
                /// <summary>
                /// 标题设置定位表。
                /// </summary>
                public static IdentityLocationFrame TitleSettingInfo = new IdentityLocationFrame("TitleSettingInfo");
                ///<summary>
                ///当前权限等级
                ///</summary>
                public static IdentityLocationFrame SecurityLevel = new IdentityLocationFrame("SecurityLevel");
                /// <summary>
                /// 按钮操作权限定位
                /// </summary>
                public static IdentityLocationFrame NewSecurityLevel = new IdentityLocationFrame("NewSecurityLevel");
            }

            /// <summary>
            /// 背景位置定位表
            /// </summary>
            public static class BackgroundLocation
            {
                /// <summary>
                /// 定位结点：背景以图库中图形作为背景时对应[图片库ID]编辑框（图片库中某幅图形）定位。
                /// </summary>
                [NotNull]
                public static IdentityLocationFrame ImageId = new IdentityLocationFrame("ImageId");
            }

            /// <summary>
            /// 操作位置定位表
            /// </summary>
            public static class ActionTable
            {
                /// <summary>
                /// 操作定位结点。
                /// </summary>
                [NotNull]
                public static IdentityLocationFrame Action = new IdentityLocationFrame("Action");
            }
            /// <summary>
            /// 定时器定位表。
            /// </summary>
            public static class TimerLocation
            {
                /// <summary>
                /// 	定时器的列表
                /// </summary>
                [NotNull]
                public static IdentityLocationFrame TimerList = new IdentityLocationFrame("TimerList");
            }
        }
    }
}
