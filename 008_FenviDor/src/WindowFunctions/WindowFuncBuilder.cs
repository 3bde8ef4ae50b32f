/*
 * Converts one window-function item of a switch into an Oper by choosing an OperationFactory
 * method from the item's FuncType. The window cases take the target window and the password-popup
 * setting from the item. The open, switch and home cases also pass the window manager from the
 * build context's service container.
 */
using Operations;
using FenviDor.Build.Common.Structs;
using BuildContexts;
using BuildServices;
using ConfigRules;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using System;

namespace WindowFunctions
{
    internal static class WindowFuncBuilder
    {
        /// <summary>
        /// a must be a SwitchWindowFuncModel, and b must be an IBuildContext whose Services is an
        /// HmiServiceContainer; otherwise the casts fail.
        /// </summary>
        public static Oper BuildWindowOperation(this object a, object b)  //参数1：syntax，参数2：工程对象
        {
            SwitchWindowFuncType windowOptMode = ((SwitchWindowFuncModel)a).FuncType;
            switch (windowOptMode)
            {
                case SwitchWindowFuncType.ScreenReturn:      //返回上一屏
                    return OperationFactory.CreateFlag514Operation();
                case SwitchWindowFuncType.WindowPin:              //开窗
                    return OperationFactory.BuildWindowOperation(((SwitchWindowFuncModel)a).Window, ((HmiServiceContainer)((IBuildContext)b).Services).WindowManager(), ((SwitchWindowFuncModel)a).IsAutoPopupPasswordWindow);
                case SwitchWindowFuncType.WindowClose:         //关窗
                    return OperationFactory.BuildGuidBoolFlagOperation(((SwitchWindowFuncModel)a).Window, ((SwitchWindowFuncModel)a).IsAutoPopupPasswordWindow);
                case SwitchWindowFuncType.WindowSwitch:       //切换窗口
                    return OperationFactory.BuildGuidBoolOperation(((SwitchWindowFuncModel)a).Window, ((SwitchWindowFuncModel)a).IsAutoPopupPasswordWindow, ((HmiServiceContainer)((IBuildContext)b).Services).WindowManager());
                case SwitchWindowFuncType.WindowCloseCurrent:
                    return OperationFactory.CreateFlag517Operation();
                case SwitchWindowFuncType.WindowChangeToHome:        //切换到根页面
                    // Uses the home window id from the global configuration instead of the item's
                    // Window, and always passes true for the flag argument.
                    return OperationFactory.BuildGuidBoolOperation(((GlobalConfigModel)((IConfigRules)((HmiServiceContainer)((IBuildContext)b).Services).ConfigurationStore()).Global).HomeWindowId, true, ((HmiServiceContainer)((IBuildContext)b).Services).WindowManager());
                default:
                    // Any other FuncType throws, and the message carries the type name.
                    throw new InvalidOperationException("SwitchWindowFuncType数据异常" + ((SwitchWindowFuncModel)a).FuncType.ToString());
            }
        }
    }
}
