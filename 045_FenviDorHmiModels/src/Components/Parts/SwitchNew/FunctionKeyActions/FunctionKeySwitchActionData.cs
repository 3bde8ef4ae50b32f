/*
 * Binds a function-key switch action as a CSLA business object and converts it to and from
 * FunctionKeySwitchActionDto. Besides the action, function and execution condition, it holds four
 * optional child objects, one per function kind. The constructor creates at most the one child
 * that matches the DTO's function, so the others stay null. IsPropertyEffective ties each child
 * property to the current Function. The explicit interface members hand the keyboard and macro
 * children to FunctionKeySwitchActionChecker, which works only through
 * IFunctionKeySwitchActionData.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew.FunctionKeyActions;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions
{
    /// <summary>
    ///     此类用于绑定功能键开关数据对象。
    /// </summary>
    [Serializable]
    public sealed class FunctionKeySwitchActionData : SwitchActionBaseData<FunctionKeySwitchActionData>,
        IFunctionKeySwitchActionData
    {
        /// <summary>
        ///     执行条件属性的注册器。
        /// </summary>
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
            RegisterProperty<SwitchExecutionConditionType>(
                c => c.ExecutionCondition);

        /// <summary>
        ///     执行条件。
        /// </summary>
        public override SwitchExecutionConditionType ExecutionCondition
        {
            // These accessors keep no backing field: GetProperty and SetProperty go through the
            // CSLA field manager, and SetProperty raises change notification for data binding.
            get
            {
                return GetProperty(ExecutionConditionProperty);
            }
            set
            {
                SetProperty(ExecutionConditionProperty, value);
            }
        }

        /// <summary>
        ///     触发动作属性的注册器。
        /// </summary>
        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(
                c => c.Action);

        /// <summary>
        ///     触发动作。
        /// </summary>
        public override SwitchActionType Action
        {
            get
            {
                return GetProperty(ActionProperty);
            }
            set
            {
                SetProperty(ActionProperty, value);
            }
        }

        /// <summary>
        ///     开关功能属性的注册器。
        /// </summary>
        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
            RegisterProperty<SwitchFunctionType>(
                c => c.Function);

        /// <summary>
        ///     开关功能。
        /// </summary>
        public override SwitchFunctionType Function
        {
            get
            {
                return GetProperty(FunctionProperty);
            }
            set
            {
                SetProperty(FunctionProperty, value);
            }
        }

        /// <summary>
        ///     键盘功能属性的注册器。
        /// </summary>
        public static readonly PropertyInfo<KeyboardFuncActionData> KeyboardFuncProperty =
            RegisterProperty<KeyboardFuncActionData>(
                a => a.KeyboardFunc, RelationshipTypes.Child);

        /// <summary>
        ///     键盘功能
        /// </summary>
        [CanBeNull]
        public KeyboardFuncActionData KeyboardFunc
        {
            // Null unless the function at construction was Keyboard or a value was assigned later;
            // the same holds for the macro, system and print children below.
            get
            {
                // KeyboardFuncProperty is registered with RelationshipTypes.Child, so CSLA counts
                // this child's dirty and valid state toward the parent's. The other three children
                // are registered the same way.
                return GetProperty(KeyboardFuncProperty);
            }
            set
            {
                SetProperty(KeyboardFuncProperty, value);
            }
        }

        /// <summary>
        ///     宏功能属性的注册器。
        /// </summary>
        public static readonly PropertyInfo<MacroFunActionData> MacroFuncProperty =
            RegisterProperty<MacroFunActionData>(
                a => a.MacroFunc, RelationshipTypes.Child);

        /// <summary>
        ///     宏功能。
        /// </summary>
        [CanBeNull]
        public MacroFunActionData MacroFunc
        {
            get
            {
                return GetProperty(MacroFuncProperty);
            }
            set
            {
                SetProperty(MacroFuncProperty, value);
            }
        }

        /// <summary>
        ///     系统功能属性的注册器。
        /// </summary>
        public static readonly PropertyInfo<SystemFuncActionData> SystemFuncProperty =
            RegisterProperty<SystemFuncActionData>(
                a => a.SystemFunc, RelationshipTypes.Child);

        /// <summary>
        ///     系统功能。
        /// </summary>
        [CanBeNull]
        public SystemFuncActionData SystemFunc
        {
            get
            {
                return GetProperty(SystemFuncProperty);
            }
            set
            {
                SetProperty(SystemFuncProperty, value);
            }
        }

        /// <summary>
        ///     打印功能属性的注册器。
        /// </summary>
        public static readonly PropertyInfo<PrintFuncActionData> PrintFuncProperty =
            RegisterProperty<PrintFuncActionData>(
                a => a.Print, RelationshipTypes.Child);

        /// <summary>
        ///     打印功能。
        /// </summary>
        [CanBeNull]
        public PrintFuncActionData Print
        {
            get
            {
                return GetProperty(PrintFuncProperty);
            }
            set
            {
                SetProperty(PrintFuncProperty, value);
            }
        }

        /// <summary>
        ///     键盘功能，当且仅当该开关功能为键盘功能时有效。
        /// </summary>
        IKeyboardFuncActionData IFunctionKeySwitchActionData.KeyboardFunc
        {
            // Exposes the concrete child through its interface type, so the checker can read
            // KeyboardFuncType and Key without the concrete class. It returns null whenever the
            // class property is null.
            get
            {
                return KeyboardFunc;
            }
        }

        /// <summary>
        ///     宏功能，当且仅当该开关功能为宏功能时有效。
        /// </summary>
        IMacroFunActionData IFunctionKeySwitchActionData.MacroFunc
        {
            // The same applies to the macro child, whose Guid id the checker validates.
            get
            {
                return MacroFunc;
            }
        }

        /// <summary>
        ///     初始化一个 <see cref="FunctionKeySwitchActionData" /> 类实例。
        /// </summary>
        /// <param name="dto">
        ///     某一 <see cref="FunctionKeySwitchActionDto" /> 实例。
        /// </param>
        public FunctionKeySwitchActionData(FunctionKeySwitchActionDto dto)
        {
            // Action and Function are converted with FromDto, and Function decides which single
            // child is built below.
            Action = dto.Action.FromDto();
            Function = dto.Function.FromDto();
            // The switch reads dto.Function rather than the converted property. For any value
            // outside the four cases no child is created. Example: a DTO whose Function is Macro
            // yields MacroFunc built from dto.MacroFunc, while KeyboardFunc, SystemFunc and Print
            // stay null whatever the DTO holds for them.
            switch (dto.Function)
            {
                case SwitchFunctionTypeDto.Keyboard:
                    KeyboardFunc = new KeyboardFuncActionData(dto.KeyboardFunc);
                    break;
                case SwitchFunctionTypeDto.Macro:
                    MacroFunc = new MacroFunActionData(dto.MacroFunc);
                    break;
                case SwitchFunctionTypeDto.System:
                    SystemFunc = new SystemFuncActionData(dto.SystemFunc);
                    break;
                case SwitchFunctionTypeDto.Print:
                    Print = new PrintFuncActionData(dto.Print);
                    break;
            }
        }

        /// <summary>
        ///     将该对象实例保存到一个 <see cref="FunctionKeySwitchActionDto" /> 对象实例中。
        /// </summary>
        /// <returns>
        ///     存储了该对象实例数据的 <see cref="FunctionKeySwitchActionDto" /> 对象实例。
        /// </returns>
        public FunctionKeySwitchActionDto SaveTo()
        {
            // Writes all four children regardless of Function and maps a null child to a null DTO
            // field. With the Macro example, only MacroFunc is non-null in the result.
            return new FunctionKeySwitchActionDto
            {
                Action = Action.ToDto(),
                Function = Function.ToDto(),
                KeyboardFunc = KeyboardFunc != null ? KeyboardFunc.SaveTo() : null,
                MacroFunc = MacroFunc != null ? MacroFunc.SaveTo() : null,
                SystemFunc = SystemFunc != null ? SystemFunc.SaveTo() : null,
                Print = Print != null ? Print.SaveTo() : null
            };
        }

        /// <summary>
        ///     判断指定的属性在但当前数据对象实例中是否有意义。
        /// </summary>
        /// <param name="property">
        ///     某一 <see cref="IPropertyInfo"/> 实例，该实例描述 <see cref="IPropertyInfo.Name"/> 属性所描述的属性。
        /// </param>
        /// <returns>
        ///     <para>
        ///         指示 <paramref name="property" /> 所描述的属性在该数据对象中是否有意义。
        ///     </para>
        /// </returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Comparison is by reference against the static registrations. Each child counts only
            // while Function selects its kind, so a child left over after Function changes is
            // reported as not effective. Example: with Function Keyboard, KeyboardFuncProperty
            // gives true and PrintFuncProperty gives false.
            if (property == KeyboardFuncProperty)
            {
                return Function == SwitchFunctionType.Keyboard;
            }
            if (property == MacroFuncProperty)
            {
                return Function == SwitchFunctionType.Macro;
            }
            if (property == SystemFuncProperty)
            {
                return Function == SwitchFunctionType.System;
            }
            if (property == PrintFuncProperty)
            {
                return Function == SwitchFunctionType.Print;
            }

            // Any other property, including Action and Function, is judged by the base class.
            return base.IsPropertyEffective(property);
        }
    }
}
