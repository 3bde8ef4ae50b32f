namespace FenviDor.Hmi.Window {
    /// <summary>
    /// 窗体类型
    /// </summary>
    public enum WindowType {
        /// <summary>
        /// 基础窗体
        /// </summary>
        Basic,

        /// <summary>
        /// 公共窗体
        /// </summary>
        Public,

        /// <summary>
        /// 键盘窗口
        /// </summary>
        Keyboard,

        /// <summary>
        /// 系统窗体
        /// </summary>
        System,

        /// <summary>
        /// 下滑窗口
        /// </summary>
        DropDown,

        /// <summary>
        /// 右侧下滑窗口
        /// </summary>
        RightDown,
    }
}
