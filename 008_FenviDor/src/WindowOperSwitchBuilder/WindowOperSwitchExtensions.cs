/*
 * Maps a window switch action's function type to a single Oper built by OperationFactory. It reads
 * the target window and the auto password-popup setting from the action, and gets the window
 * manager or global configuration from the build context only where a case needs them. Each case
 * returns at once, and an unknown function type throws.
 */
using System;

using BuildContexts;
using Operations;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Build.Common.Structs;

namespace WindowOperSwitchBuilder
{
    static class WindowOperSwitchExtensions
    {
        /// <summary>
        /// selfValue must be a WindowOperSwitchActionData. applyParameter is cast to IBuildContext
        /// only for Popup, Switch and BackHome, so the other function types never touch it.
        /// </summary>
        public static Oper BuildWindowOper(this Object selfValue, Object applyParameter)
        {
            switch (((WindowOperSwitchActionData)selfValue).FuncType)
            {
                //弹出密码窗口
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Return:
                    return OperationFactory.CreateFlag514Operation();
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Popup:
                    return OperationFactory.BuildWindowOperation(((WindowOperSwitchActionData)selfValue).Window, ((IBuildContext)applyParameter).Services.WindowManager(), ((WindowOperSwitchActionData)selfValue).IsAutoPopupPasswordWindow);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Close:
                    // Close gets the window and the password flag but no window manager, unlike
                    // Popup and Switch.
                    return OperationFactory.BuildGuidBoolFlagOperation(((WindowOperSwitchActionData)selfValue).Window, ((WindowOperSwitchActionData)selfValue).IsAutoPopupPasswordWindow);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.Switch:
                    return OperationFactory.BuildGuidBoolOperation(((WindowOperSwitchActionData)selfValue).Window, ((WindowOperSwitchActionData)selfValue).IsAutoPopupPasswordWindow, ((IBuildContext)applyParameter).Services.WindowManager());
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.ControlBar:
                    return OperationFactory.CreateFlag517Operation();
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWindowFuncType.BackHome:
                    // BackHome reuses the Switch builder with the global home window id as its
                    // target, and passes true in place of the action's own password-popup setting.
                    return OperationFactory.BuildGuidBoolOperation(((IBuildContext)applyParameter).Services.ConfigurationStore().Global.HomeWindowId, true, ((IBuildContext)applyParameter).Services.WindowManager());

                default:
                    // The message appends the unexpected FuncType value so the bad data can be
                    // identified.
                    throw new InvalidOperationException("SwitchWindowFuncType数据异常" + ((WindowOperSwitchActionData)selfValue).FuncType.ToString());
            }           
        }
    }
}
