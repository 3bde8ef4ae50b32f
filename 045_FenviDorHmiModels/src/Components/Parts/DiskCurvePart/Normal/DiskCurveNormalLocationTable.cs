using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal
{
    /// <summary>
    /// 普通结构-磁盘曲线 位置表。
    /// </summary>
    public class DiskCurveNormalLocationTable
    {
        /// <summary>
        /// 起始位置地址位置标记。
        /// </summary>
        public static IdentityLocationFrame StarPositionAddress = new IdentityLocationFrame("StarPositionAddress");

        /// <summary>
        /// 时间长度地址位置标记。
        /// </summary>
        public static IdentityLocationFrame TimeLengthAddress = new IdentityLocationFrame("TimeLengthAddress");

        /// <summary>
        /// 暂停地址位置标记。
        /// </summary>
        public static IdentityLocationFrame PauseAddress = new IdentityLocationFrame("PauseAddress");

        /// <summary>
        /// 光标是否显示地址位置标记。
        /// </summary>
        public static IdentityLocationFrame CursorVisibility = new IdentityLocationFrame("CursorVisibility");

        /// <summary>
        /// 光标的数据区值位置标记。
        /// </summary>
        public static IdentityLocationFrame CursorDataArea = new IdentityLocationFrame("CursorDataArea");

        /// <summary>
        /// 浏览寄存器地址位置标记。
        /// </summary>
        public static IdentityLocationFrame BrowserAddress = new IdentityLocationFrame("BrowserAddress");

        /// <summary>
        /// 前一条寄存器地址位置标记。
        /// </summary>
        public static IdentityLocationFrame PreAddress = new IdentityLocationFrame("PreAddress");

        /// <summary>
        /// 下一条寄存器地址位置标记。
        /// </summary>
        public static IdentityLocationFrame NexAddress = new IdentityLocationFrame("NexAddress");

        /// <summary>
        /// 时间原点地址位置标记。
        /// </summary>
        public static IdentityLocationFrame TimeOriginAddress = new IdentityLocationFrame("TimeOriginAddress");
    }
}
