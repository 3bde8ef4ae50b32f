/*
 * Holds the editable settings of a window-operation switch action as a CSLA business object,
 * checks its window choice and builds its one-line summary text. Load copies the fields of a
 * WindowOperSwitchActionData into properties with checks bypassed, computes Content, then runs the
 * rules once; Reload repeats that from the stored Data and tells bound views that any property may
 * have changed. A Dependency rule reruns the Window rules whenever FuncType changes. WindowIdRule
 * then requires a non-empty id of a window that exists in the current project, but only for Popup
 * and Close. GetContent reads window names from WindowsNumberCollection.
 */
using System;
using System.Linq;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction
{
    public class WindowOperSwitchActionInfo : SwitchActionBaseInfo<WindowOperSwitchActionInfo, WindowOperSwitchActionData>
    {
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty = RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);
        public override SwitchExecutionConditionType ExecutionCondition
        {
            get => GetProperty(ExecutionConditionProperty);
            set => SetProperty(ExecutionConditionProperty, value);
        }

        public static readonly PropertyInfo<SwitchActionType> ActionProperty = RegisterProperty<SwitchActionType>(c => c.Action);

        public override SwitchActionType Action
        {
            get => GetProperty(ActionProperty);
            set => SetProperty(ActionProperty, value);
        }

        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty = RegisterProperty<SwitchFunctionType>(c => c.Function);


        public override SwitchFunctionType Function
        {
            get => GetProperty(FunctionProperty);
            set => SetProperty(FunctionProperty, value);
        }

        /// <summary>
        /// Decides which rule and summary branch apply: Popup and Close need Window, BackHome reads
        /// the home window id from the project configuration, and other values use neither.
        /// </summary>
        public static readonly PropertyInfo<SwitchWindowFuncType> FuncTypeProperty = RegisterProperty<SwitchWindowFuncType>(c => c.FuncType);
        public SwitchWindowFuncType FuncType
        {
            get => GetProperty(FuncTypeProperty);
            set => SetProperty(FuncTypeProperty, value);
        }

        /// <summary>
        /// Unique id of the target window; Guid.Empty means none is chosen and fails WindowIdRule
        /// when FuncType is Popup or Close.
        /// </summary>
        public static readonly PropertyInfo<Guid> WindowProperty = RegisterProperty<Guid>(c => c.Window);
        public Guid Window
        {
            get => GetProperty(WindowProperty);
            set => SetProperty(WindowProperty, value);
        }


        public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty = RegisterProperty<bool>(c => c.IsAutoPopupPasswordWindow);
        public bool IsAutoPopupPasswordWindow
        {
            get => GetProperty(IsAutoPopupPasswordWindowProperty);
            set => SetProperty(IsAutoPopupPasswordWindowProperty, value);
        }
        /// <summary>
        /// Attached to Window. CanRunAsAffectedProperty lets the Dependency rule from FuncType
        /// trigger it, CanRunInCheckRules lets the CheckRules call in Load run it, and FuncType is
        /// listed as affected so it is reported as changed too when this rule runs.
        /// </summary>
        private class WindowIdRule : PropertyRule
        {
            public WindowIdRule() : base(WindowProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
                AffectedProperties.Add(FuncTypeProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (WindowOperSwitchActionInfo)context.Target;
                // Function types other than Popup and Close target no window, so any Window value
                // passes.
                if (target.FuncType != SwitchWindowFuncType.Popup
                    && target.FuncType != SwitchWindowFuncType.Close)
                {
                    return;
                }

                // An empty id stops here with the choose-a-window message, so the project lookup
                // below only sees ids that were actually set.
                if (target.Window == Guid.Empty)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.WindowSelectorPart.WindowSelectorTabItem.PleaseChooseAWindow}"));
                    return;
                }

                // An id that is set but not found by the current project's window manager, such as
                // one of a removed window, gets the reselect message instead.
                var windowService = HmiServices.ProjectService.CurrentProject?.Services.WindowService;
                var isExists = windowService.WindowManager.Exists(target.Window);
                if (!isExists)
                {
                    context.AddErrorResult(StringParser.Parse("${res:TableDrawing_ReselectWindow}"));
                }
            }
        }

        private readonly IDependencyResolver _resolver;
        public WindowOperSwitchActionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Drops unsaved edits by loading again from the Data last passed to Load; the
        /// unknown-property notice makes bound views re-read every property.
        /// </summary>
        public void Reload()
        {
            Load(Data);
            OnUnknownPropertyChanged();
        }
        public WindowOperSwitchActionInfo Load([NotNull] WindowOperSwitchActionData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Bypassing checks keeps rules from running on half-loaded state, such as a new
            // FuncType checked against the previous Window.
            using (BypassPropertyChecks)
            {
                Action = data.Action;
                Function = data.Function;
                FuncType = data.FuncType;
                Window = data.Window;
                IsAutoPopupPasswordWindow = data.IsAutoPopupPasswordWindow;
            }
            Content = GetContent();
            // The rules run once after every field is in place, so broken rules in the loaded data
            // show at once.
            BusinessRules.CheckRules();
            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Makes a FuncType change re-check Window: switching from BackHome to Close with no
            // window chosen raises the choose-a-window error.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(FuncTypeProperty, WindowProperty));
            BusinessRules.AddRule(new WindowIdRule());
        }

        public string GetContent()
        {
            // Summary text is the function name. PopUp and Close add the target window name, and
            // BackHome adds the home window name. A window missing from the lookup adds only a
            // trailing space.
            string content = FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeCollection.Fetch().FirstOrDefault(p => p.Key == FuncType)?.Value;
            switch (FuncType)
            {
                case SwitchWindowFuncType.Popup:
                case SwitchWindowFuncType.Close:
                    var windowName = WindowsNumberCollection.Fetch().FirstOrDefault(p => p.Key == Window)?.Value;
                    content += $" {windowName}";
                    break;
                case SwitchWindowFuncType.BackHome:
                    var homeId = HmiServices.ProjectService.CurrentProject.Services.GlobalConfigurationService.HomeWindowId;
                    var homeWindowName = WindowsNumberCollection.Fetch().FirstOrDefault(p => p.Key == homeId)?.Value;
                    content += $" {homeWindowName}";
                    break;

            }

            return content;
        }
    }
}
