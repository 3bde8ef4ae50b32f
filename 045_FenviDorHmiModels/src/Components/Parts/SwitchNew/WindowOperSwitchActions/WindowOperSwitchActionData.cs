/*
 * Holds the editable settings of a window-operation switch action as a CSLA business object and
 * converts them to and from WindowOperSwitchActionDto. Each property reads and writes through
 * GetProperty and SetProperty on a registered PropertyInfo, so storage and change tracking stay in
 * the base class rather than in fields. The DTO constructor and SaveTo mirror each other over
 * Action, Function, FuncType, Window and IsAutoPopupPasswordWindow. ExecutionCondition is not part
 * of that mapping.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Common;
using FenviDor.Components.Parts.SwitchNew;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions
{
    [Serializable]
    public sealed class WindowOperSwitchActionData : SwitchActionBaseData<WindowOperSwitchActionData>,
        IWindowOperSwitchActionData
    {
        /// <summary>
        /// These overrides of SwitchActionBaseData members are backed by this class's own
        /// registered properties.
        /// </summary>
        public override SwitchExecutionConditionType ExecutionCondition
        {
            get => GetProperty(ExecutionConditionProperty);
            set => SetProperty(ExecutionConditionProperty, value);
        }

        public override SwitchActionType Action
        {
            get => GetProperty(ActionProperty);
            set => SetProperty(ActionProperty, value);
        }

        public override SwitchFunctionType Function
        {
            get => GetProperty(FunctionProperty);
            set => SetProperty(FunctionProperty, value);
        }

        public SwitchWindowFuncType FuncType
        {
            get => GetProperty(FuncTypeProperty);
            set => SetProperty(FuncTypeProperty, value);
        }

        /// <summary>
        /// Target window id. Guid.Empty means no window was chosen, which the checker reports as an
        /// error for the Popup, Close and Switch types.
        /// </summary>
        public Guid Window
        {
            get => GetProperty(WindowProperty);
            set => SetProperty(WindowProperty, value);
        }
        public bool IsAutoPopupPasswordWindow
        {
            get => GetProperty(IsAutoPopupPasswordWindowProperty);
            set => SetProperty(IsAutoPopupPasswordWindowProperty, value);
        }

        /// <summary>
        /// Static PropertyInfo fields are initialized when the type is first used, before any
        /// instance constructor runs, so the property accessors above can rely on them.
        /// </summary>
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
            RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(c => c.Action);

        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
            RegisterProperty<SwitchFunctionType>(c => c.Function);

        public static readonly PropertyInfo<SwitchWindowFuncType> FuncTypeProperty =
            RegisterProperty<SwitchWindowFuncType>(c => c.FuncType);

        public static readonly PropertyInfo<Guid> WindowProperty =
            RegisterProperty<Guid>(c => c.Window);

        public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty =
            RegisterProperty<bool>(c => c.IsAutoPopupPasswordWindow);

        public WindowOperSwitchActionData(WindowOperSwitchActionDto dto)
        {
            // Enum values go through FromDto, while the Guid and the bool are copied as they are.
            // SaveTo reverses this with ToDto.
            Action = dto.Action.FromDto();
            Function = dto.Function.FromDto();
            FuncType = dto.FuncType.FromDto();
            Window = dto.Window;
            IsAutoPopupPasswordWindow = dto.IsAutoPopupPasswordWindow;
        }

        public WindowOperSwitchActionDto SaveTo()
        {
            return new WindowOperSwitchActionDto()
            {
                Action = Action.ToDto(),
                Function = Function.ToDto(),
                FuncType = FuncType.ToDto(),
                Window = Window,
                IsAutoPopupPasswordWindow = IsAutoPopupPasswordWindow
            };
        }
    }
}
