/*
 * A two-valued enable choice whose members are Chinese identifiers, enabled at 0 and not enabled
 * at 1. Description attributes repeat the labels for display.
 */
namespace FenviDor.Hmi.Window
{
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum ComponentEnable
    {
        /// <summary>
        /// 启用组件及动画效果
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("启用")]
        [UsedImplicitly] 
        启用,

        /// <summary>
        /// 不启用组件及动画效果
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("不启用")]
        [UsedImplicitly] 
        不启用
    }
}
