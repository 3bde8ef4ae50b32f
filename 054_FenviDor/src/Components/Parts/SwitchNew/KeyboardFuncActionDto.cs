/*
 * Stores the settings of a keyboard function key: which keyboard function it performs, a key name,
 * and the cursor, text-selection, text-operation and key-mapping options that go with it. Its one
 * builder, Default, gives every member a value.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    [DataContract(Name = "KeyboardFunc", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class KeyboardFuncActionDto
    {
        /// <summary> 
        /// 键盘功能类型
        /// </summary>
        [DataMember(Name = "KeyboardFuncType", EmitDefaultValue = false)]
        public SwitchKeyboardFuncTypeDto KeyboardFuncType { get; set; }

        /// <summary>
        /// 键名称
        /// </summary>
        [DataMember(Name = "Key", EmitDefaultValue = false)]
        public string Key { get; set; }

        /// <summary>
        /// 光标指针功能类型
        /// </summary>
        [DataMember(Name = "CursorDirection", EmitDefaultValue = false)]
        public SwitchCursorDirectionDto CursorDirection { get; set; }

        /// <summary>
        /// 选择区域类型
        /// </summary>
        [DataMember(Name = "TextSelectionType", EmitDefaultValue = false)]
        public SwitchTextSelectionTypeDto TextSelectionType { get; set; }

        /// <summary>
        /// 文本操作类型
        /// </summary>
        [DataMember(Name = "TextManipulationType", EmitDefaultValue = false)]
        public SwitchTextManipulationTypeDto TextManipulationType { get; set; }

        /// <summary>
        /// 英文键盘组合功能
        /// </summary>
        [DataMember(Name = "MapKeyboardFunction", EmitDefaultValue = false)]
        public SwitchMapKeyboardFunctionDto MapKeyboardFunction { get; set; }

        /// <summary>
        /// Unlike the inline object made in FunctionKeySwitchActionDto.Default, this sets Key to an
        /// empty string instead of null. Since the default of string is null, the empty Key is
        /// still written despite EmitDefaultValue = false, while a null Key would be dropped.
        /// </summary>
        public static KeyboardFuncActionDto Default()
        {
            return new KeyboardFuncActionDto
            {
                KeyboardFuncType = SwitchKeyboardFuncTypeDto.Return,
                CursorDirection = SwitchCursorDirectionDto.MoveUp,
                Key = String.Empty,
                MapKeyboardFunction = SwitchMapKeyboardFunctionDto.Forward,
                TextManipulationType = SwitchTextManipulationTypeDto.Copy,
                TextSelectionType = SwitchTextSelectionTypeDto.Begin
            };
        }
    }
}
