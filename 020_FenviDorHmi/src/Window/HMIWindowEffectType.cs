/*
 * Window fade effects numbered from 1, fade in and fade out, so the default value 0 matches no
 * member.
 */
namespace FenviDor.Hmi.Window {
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum HMIWindowEffectType {
        /// <summary>
        /// 淡入
        /// </summary>
        [Description("淡入")]
        SlowIn = 1,

        /// <summary>
        /// 淡出
        /// </summary>
        [Description("淡出")]
        SlowOut = 2,
    }
}
