namespace FenviDor.Hmi.Window {
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// Window events that can start an action; WindowInit is 0 and the later members follow in
    /// order.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public enum HMIWindowActionType {
        /// <summary>
        /// 初始化
        /// </summary>
        [Description("初始化")]
        WindowInit = 0,

        /// <summary>
        /// 退出初始页
        /// </summary>
        [Description("退出")]
        WindowQuit,

        /// <summary>
        /// 左滑动
        /// </summary>
        [Description("左滑动")]
        SlideLeft,

        /// <summary>
        /// 右滑动
        /// </summary>
        [Description("右滑动")]
        SlideRight,

        /// <summary>
        /// 上滑动
        /// </summary>
        [Description("上滑动")]
        SlideUp,

        /// <summary>
        /// 下滑动
        /// </summary>
        [Description("下滑动")]
        SlideDown,

        /// <summary>
        /// 弹窗UID
        /// </summary>
        [Description("弹窗大窗口")]
        PopupWindowMax,

        /// <summary>
        /// 弹窗UID
        /// </summary>
        [Description("弹窗小窗口")]
        PopupWindowMin,

        // Click down and up on a popup window (039's CreateWindowViewModel keeps them only for popups).
        ClickDown,
        ClickUp,
    }
}
