/*
 * Page switch targets: previous is 0, next is 1 and a custom page is 2. IHMIWindowActionModel
 * exposes this type as SwitchPageType.
 */
namespace FenviDor.Hmi.Window {
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum HMIWindowSwitchPageType {
        /// <summary>
        /// 上一窗体
        /// </summary>
        [Description("返回上一窗体")]
        PreviousPage = 0,

        /// <summary>
        /// 下一窗体
        /// </summary>
        [Description("跳转下一窗体")]
        NextPage,

        /// <summary>
        /// 自定义
        /// </summary>
        [Description("自定义窗体")]
        CustomPage,
    }
}
