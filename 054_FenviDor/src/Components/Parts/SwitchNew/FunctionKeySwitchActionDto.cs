/*
 * Describes a switch action that runs a function-key behaviour: keyboard, macro, system function
 * or print, each held in its own nested object, with Function naming the kind. It derives from
 * SwitchActionBaseDto so it can sit in a SwitchSettingsDto action list.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "FunctionKeySwitchAction", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class FunctionKeySwitchActionDto : SwitchActionBaseDto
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
        /// 键盘控制功能
        /// </summary>
        [DataMember(Name = "KeyboardFunc", EmitDefaultValue = false)]
        public KeyboardFuncActionDto KeyboardFunc { get; set; }

        /// <summary>
        /// 宏功能
        /// </summary>
        [DataMember(Name = "MacroFunc", EmitDefaultValue = false)]
        public MacroFunActionDto MacroFunc { get; set; }

        /// <summary>
        /// 系统功能
        /// </summary>
        [DataMember(Name = "SystemFunc", EmitDefaultValue = false)]
        public SystemFuncActionDto SystemFunc { get; set; }

        /// <summary>
        /// 打印
        /// </summary>
        [DataMember(Name = "Print", EmitDefaultValue = false)]
        public PrintFuncActionDto Print { get; set; }

        /// <summary>
        /// Starts as a key-down keyboard action whose key function is Return. The nested
        /// KeyboardFuncActionDto is built inline rather than through KeyboardFuncActionDto.Default,
        /// so its Key stays null and its other enums keep their default values. MacroFunc,
        /// SystemFunc, Print and ExecutionCondition stay unset and, holding default values, are not
        /// serialized.
        /// </summary>
        public static FunctionKeySwitchActionDto Default()
        {
            return new FunctionKeySwitchActionDto
            {
                Action = SwitchActionTypeDto.KeyDown,
                Function = SwitchFunctionTypeDto.Keyboard,
                KeyboardFunc = new KeyboardFuncActionDto { KeyboardFuncType = SwitchKeyboardFuncTypeDto.Return }
            };
        }
    }
}
