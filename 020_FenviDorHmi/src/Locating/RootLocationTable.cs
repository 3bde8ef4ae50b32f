/*
 * Holds one shared root location frame for each top-level area of an HMI project, among them
 * devices, configurations, windows, address labels, formulas, macros, the watch address table, the
 * splash screen and platform tag labels. Most are identity frames named by a fixed string; the
 * address label and watch address table areas use their own frame types.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Locating
{
    /// <summary>
    /// The frames are created once, when the class is first used, and shared by the whole process;
    /// an assignment to one of these public fields replaces it for every later reader.
    /// </summary>
    public static class RootLocationTable
    {
        /// <summary>
        /// Device
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame Devices = new IdentityLocationFrame("Devices");

        /// <summary>
        /// Configuration
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame Configurations = new IdentityLocationFrame("Configurations");

        /// <summary>
        /// Window
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame Windows = new IdentityLocationFrame("Windows");

        /// <summary>
        /// 地址标签
        /// </summary>
        [NotNull]
        public static AddressLabelLocationFrame AddressLabelLibrary = new AddressLabelLocationFrame();

        /// <summary>
        /// 配方管理
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame Formula = new IdentityLocationFrame("Formula");

        /// <summary>
        /// 宏管理
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame Macro = new IdentityLocationFrame("Macro");

        /// <summary>
        /// 监视表
        /// </summary>
        [NotNull]
        public static WatchAddressTableLocationFrame WatchAddressTable = new WatchAddressTableLocationFrame();

        /// <summary>
        /// 启动画面
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame SplashScreen = new IdentityLocationFrame("SplashScreen");

        /// <summary>
        /// OpenHMI设置
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame OpenHMISetting = new IdentityLocationFrame("OpenHMISetting");

        /// <summary>
        /// HMI和IoT平台Tag管理
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame IotPlatformLabelLib = new IdentityLocationFrame("IotPlatformLabelLib");
    }
}
