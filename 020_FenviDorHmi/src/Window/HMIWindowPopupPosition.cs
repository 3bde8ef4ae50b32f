/*
 * Where a popup window appears: screen center at 0, which is the default value, or a custom
 * position at 1.
 */
namespace FenviDor.Hmi.Window {
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum HMIWindowPopupPosition {
        /// <summary>
        /// 屏幕中央
        /// </summary>
        [Description("屏幕中央")]
        Center = 0,

        /// <summary>
        /// 自定义
        /// </summary>
        [Description("自定义")]
        Custom
    }
}
