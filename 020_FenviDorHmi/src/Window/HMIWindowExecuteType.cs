namespace FenviDor.Hmi.Window {
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// What a window action does; it tells which fields of IHMIWindowActionModel are read.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public enum HMIWindowExecuteType {
        /// <summary>
        /// 位设置
        /// </summary>
        [Description("设置位编程地址")]
        BitSetting = 0,

        /// <summary>
        /// 字设置
        /// </summary>
        [Description("设置字编程地址")]
        WordSetting = 1,

        /// <summary>
        /// 执行宏
        /// </summary>
        [Description("宏动作")]
        ExcuteMacro,

        /// <summary>
        /// 切换窗口
        /// </summary>
        [Description("窗体跳转")]
        SwitchPage,
        // Read by 056's HMI replace service (actions with no address to repoint).
        Cycle,
        Variable
    }
}
