/*
 * Describes a switch action that operates on a window, naming the window by Guid and the kind of
 * window operation by FuncType.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "WindowOperSwitchAction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class WindowOperSwitchActionDto : SwitchActionBaseDto
    {
        /// <summary>
        /// 执行条件
        /// </summary>
         [DataMember(Name = "ExecutionCondition", EmitDefaultValue = false)]
        public SwitchExecutionConditionTypeDto ExecutionCondition { get; set; }

        /// <summary>
        /// 动作类型
        /// </summary>
        [DataMember(Name = "Action", EmitDefaultValue = false)]
        public SwitchActionTypeDto Action { get; set; }

        /// <summary>
        /// 功能类型
        /// </summary>
        [DataMember(Name = "Function", EmitDefaultValue = false)]
        public SwitchFunctionTypeDto Function { get; set; }

        /// <summary>
        /// 窗口功能类型
        /// </summary>
        [DataMember(Name = "FuncType", EmitDefaultValue = false)]
        public SwitchWindowFuncTypeDto FuncType { get; set; }

        /// <summary>
        /// 窗口
        /// </summary>
        [DataMember(Name = "Window", EmitDefaultValue = false)]
        public Guid Window { get; set; }

        /// <summary>
        /// 是否自动弹出密码窗口
        /// </summary>
        [DataMember(Name = "IsAutoPopupPasswordWindow", EmitDefaultValue = false)]
        public bool IsAutoPopupPasswordWindow { get; set; }

        /// <summary>
        /// Makes a key-down window switch with automatic password popup. Window stays Guid.Empty,
        /// so no target window is chosen yet and Window is omitted when serialized;
        /// IsAutoPopupPasswordWindow is true, which is not the bool default, so it is written.
        /// ExecutionCondition keeps its enum default.
        /// </summary>
        public static WindowOperSwitchActionDto Default()
        {
            return new WindowOperSwitchActionDto
            {
                Action = SwitchActionTypeDto.KeyDown,
                Function = SwitchFunctionTypeDto.Window,
                FuncType = SwitchWindowFuncTypeDto.Switch,
                IsAutoPopupPasswordWindow = true
            };
        }
    }
}
