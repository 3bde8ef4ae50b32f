using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Window.Action
{
    /// <summary>
    /// 表示HMI窗口操作定位表。
    /// </summary>
    public class HMIWindowActionLocationTable
    {
        #region Fields

        /// <summary>
        /// 定位结点：位地址。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame BitAddress = new IdentityLocationFrame("BitAddress");

        /// <summary>
        /// 定位结点：命令码地址。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame WordAddress = new IdentityLocationFrame("WordAddress");

        /// <summary>
        /// 定位结点：调用的宏指令ID。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame MacroId = new IdentityLocationFrame("MacroId");

        /// <summary>
        /// 定位结点:切换页面名称。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame SwitchPage = new IdentityLocationFrame("SwitchPage");

        #endregion
    }
}
