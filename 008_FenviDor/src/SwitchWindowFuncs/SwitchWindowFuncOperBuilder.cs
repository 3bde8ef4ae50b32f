/*
 * Converts one window-function action of a switch into a build operation, picking the
 * InstructionFactory call by the action's function type. The action model supplies the target
 * window Guid and the auto-popup-password flag. The build context's service container supplies the
 * window manager, and for the home case the project settings. The small helpers each cast an
 * untyped argument to one known type, so passing the wrong type throws InvalidCastException.
 */
namespace SwitchWindowFuncs {
    static class SwitchWindowFuncOperBuilder {
        /// <summary>
        /// a must be a SwitchWindowFuncModel and b a BuildContext. Only the popup, switch and home
        /// branches read b.
        /// </summary>
        public static FenviDor.Build.Common.Structs.Oper BuildWindowOper(this object a, object b) {
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType c = GetFuncType(a);
            switch (c) {
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.CloseWindow:
            {
                return (FenviDor.Build.Common.Structs.Oper)CreateEmptyOper();
            }
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.PopupWindow:
            {
                return InstructionBuilders.InstructionFactory.CreateWindowInstruction(GetWindow(a), GetValue(GetServices(b)), IsAutoPopupPassword(a));
            }
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.ToggleWindow:
            {
                // Toggle passes the window and password flag but no window manager.
                return (FenviDor.Build.Common.Structs.Oper)CreateWindowOper(GetWindow(a), IsAutoPopupPassword(a));
            }
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.SwitchWindow:
            {
                return (FenviDor.Build.Common.Structs.Oper)CreateWindowOperWithArgs(GetWindow(a), IsAutoPopupPassword(a), GetValue(GetServices(b)));
            }
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.HideWindow:
            {
                return (FenviDor.Build.Common.Structs.Oper)CreateDefaultOper();
            }
            case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.HomeWindow:
            {
                // Home ignores the model's window and password flag. It takes the window from the
                // project's global HomeWindowId and always passes true.
                return (FenviDor.Build.Common.Structs.Oper)CreateWindowOperWithArgs(GetHomeWindowId(GetGlobal(GetSourceValue(GetServices(b)))), true, GetValue(GetServices(b)));
            }
            default:
            {
                // Reads the function type again for the message, which gives the same value as c.
                throw new System.InvalidOperationException((string)ConcatText("SwitchWindowFuncType数据异常", GetFuncType(a).ToString()));
            }
            }
        }

        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType GetFuncType(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun.SwitchWindowFuncModel)a).FuncType;
        }
        internal static object CreateEmptyOper() {
            return InstructionBuilders.InstructionFactory.CreateGuidCloseInstruction();
        }
        internal static bool IsAutoPopupPassword(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun.SwitchWindowFuncModel)a).IsAutoPopupPasswordWindow;
        }
        internal static System.Guid GetWindow(object a) {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun.SwitchWindowFuncModel)a).Window;
        }
        /// <summary>
        /// The Services value is used by GetValue and GetSourceValue, which cast it to
        /// StudioServiceContainer.
        /// </summary>
        internal static object GetServices(object a) {
            return ((BuildContexts.BuildContext)a).Services;
        }
        internal static object GetValue(object a) {
            return ((DeviceHosting.StudioServiceContainer)a).GetWindowManager();
        }
        internal static object CreateWindowOper(System.Guid a, bool b) {
            return InstructionBuilders.InstructionFactory.CreateGuidToggleInstruction(a,b);
        }
        internal static object CreateWindowOperWithArgs(System.Guid a, bool b, object c) {
            return InstructionBuilders.InstructionFactory.CreateGuidConditionInstruction(a,b,c);
        }
        internal static object CreateDefaultOper() {
            return InstructionBuilders.InstructionFactory.CreateGuidHideInstruction();
        }
        /// <summary>
        /// The settings object is cast to ModelHolder by GetGlobal, whose Global value
        /// GetHomeWindowId casts to GlobalConfigModel.
        /// </summary>
        internal static object GetSourceValue(object a) {
            return ((DeviceHosting.StudioServiceContainer)a).GetProjectSettings();
        }
        internal static object GetGlobal(object a) {
            return ((ModelHosting.ModelHolder)a).Global;
        }
        internal static System.Guid GetHomeWindowId(object a) {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)a).HomeWindowId;
        }
        internal static object ConcatText(object a, object b) {
            return string.Concat(a,b);
        }
    }
}
