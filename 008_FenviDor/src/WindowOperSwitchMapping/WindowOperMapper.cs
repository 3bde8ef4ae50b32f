/*
 * Turns a window-operation switch action into one build operation by dispatching on the action's
 * FuncType to an InstructionFactory call. The first argument must be WindowOperSwitchActionData
 * and the second a BuildContext. The helpers cast them and read single members, taking the window
 * manager and project settings from the context's StudioServiceContainer.
 */
using System;
using System.Linq;
namespace WindowOperSwitchMapping
{
    internal static class WindowOperMapper
    {
        /// <summary>
        /// Each function type returns directly. CloseCurrent and CloseMain need no window, the
        /// dialog and OpenMain cases use the action's Window id, and BackMain uses the project's
        /// HomeWindowId instead.
        /// </summary>
        public static FenviDor.Build.Common.Structs.Oper BuildWindowOper(this object a,object b)
        {
            var function = GetFuncType(a);
            switch(function)
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.CloseCurrent:
                    return CreateDefaultWindowOper();
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.OpenDialog:
                    // Opening a dialog also passes the window manager, while CloseDialog below
                    // uses only the id and the password flag.
                    return InstructionBuilders.InstructionFactory.CreateWindowInstruction(GetWindowId(a),GetServiceDescriptor(GetServices(b)),IsAutoPopupPasswordWindow(a));
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.CloseDialog:
                    return CreateWindowOper(GetWindowId(a),IsAutoPopupPasswordWindow(a));
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.OpenMain:
                    return CreateWindowOperWithArgs(GetWindowId(a),IsAutoPopupPasswordWindow(a),GetServiceDescriptor(GetServices(b)));
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.CloseMain:
                    return CreateClosedWindowOper();
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.BackMain:
                    // BackMain ignores the action's Window and password flag: the home window id
                    // comes from the Global config in the project settings, and the
                    // password-window flag is forced to true.
                    return CreateWindowOperWithArgs(GetHomeWindowId(GetGlobalConfig(GetWindowSource(GetServices(b)))),true,GetServiceDescriptor(GetServices(b)));
                default:
                    // Any unlisted FuncType value ends the build with this exception. An integer
                    // cast to the enum that matches no member shows up in the message as its
                    // number.
                    throw new InvalidOperationException(ConcatStrings("SwitchWindowFuncType数据异常",GetFuncType(a).ToString()));
            }
        }
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType GetFuncType(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions.WindowOperSwitchActionData)a).FuncType;
        }
        internal static FenviDor.Build.Common.Structs.Oper CreateDefaultWindowOper()
        {
            return InstructionBuilders.InstructionFactory.CreateGuidCloseInstruction();
        }
        internal static Guid GetWindowId(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions.WindowOperSwitchActionData)a).Window;
        }
        internal static object GetServices(object a)
        {
            return ((BuildContexts.BuildContext)a).Services;
        }
        internal static object GetServiceDescriptor(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetWindowManager();
        }
        internal static bool IsAutoPopupPasswordWindow(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions.WindowOperSwitchActionData)a).IsAutoPopupPasswordWindow;
        }
        internal static FenviDor.Build.Common.Structs.Oper CreateWindowOper(Guid a,bool b)
        {
            return InstructionBuilders.InstructionFactory.CreateGuidToggleInstruction(a,b);
        }
        internal static FenviDor.Build.Common.Structs.Oper CreateWindowOperWithArgs(Guid a,bool b,object c)
        {
            return InstructionBuilders.InstructionFactory.CreateGuidConditionInstruction(a,b,c);
        }
        internal static FenviDor.Build.Common.Structs.Oper CreateClosedWindowOper()
        {
            return InstructionBuilders.InstructionFactory.CreateGuidHideInstruction();
        }
        internal static object GetWindowSource(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)a).GetProjectSettings();
        }
        /// <summary>
        /// The project settings object must be a ModelHolder, and its Global must be a
        /// GlobalConfigModel for GetHomeWindowId to read the home window.
        /// </summary>
        internal static object GetGlobalConfig(object a)
        {
            return ((ModelHosting.ModelHolder)a).Global;
        }
        internal static Guid GetHomeWindowId(object a)
        {
            return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)a).HomeWindowId;
        }
        /// <summary>
        /// Both arguments are cast to string, so a non-string argument throws InvalidCastException;
        /// a null string is concatenated as empty.
        /// </summary>
        internal static string ConcatStrings(object a,object b)
        {
            return string.Concat((string)a,(string)b);
        }
    }
}
