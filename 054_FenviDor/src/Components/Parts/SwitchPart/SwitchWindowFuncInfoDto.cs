/*
 * Serializable action-list item for a window function: an action, a function type, the target
 * window ID, a password-popup flag, and full and short display text.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Window is a Guid whose default is Guid.Empty, so an empty ID is not written out and reads
    /// back as Guid.Empty. Content and ShortContent are set separately; this class does not derive
    /// one from the other. A null string is omitted.
    /// </summary>
    [DataContract(Name = "SwitchWindowFuncInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    /// <summary>
    /// 窗口功能信息DTO
    /// </summary>
    public class SwitchWindowFuncInfoDto : SwitchActionListItemBaseDto
    {
        /// <summary>
        /// 动作信息
        /// </summary>
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        [DataMember(Name = "Content", EmitDefaultValue = false)]
        public string Content { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        [DataMember(Name = "FuncType", EmitDefaultValue = false)]
        public SwitchWindowFuncTypeDto FuncType { get; set; }

        /// <summary>
        /// 窗口ID
        /// </summary>
        [DataMember(Name = "Window", EmitDefaultValue = false)]
        public Guid Window { get; set; }

        /// <summary>
        /// 是否自动弹出PwdInput窗口
        /// </summary>
        [DataMember(Name = "IsAutoPopupPasswordWindow", EmitDefaultValue = false)]
        public bool IsAutoPopupPasswordWindow { get; set; }

        /// <summary>
        /// 简略内容
        /// </summary>
        [DataMember(Name = "ShortContent", EmitDefaultValue = false)]
        public string ShortContent { get; set; }
    }
}
