/*
 * Turns a switch window-function model into a BitFuncResult. ToSwitchWindowAction reads the
 * model's FuncType, gathers the window id, the auto-popup-password flag and values from the build
 * context's service container as that case needs, and hands them to a BitFuncOps factory. Each
 * internal helper casts its object argument to one concrete type (SwitchWindowFuncModel,
 * BuildContext, ServiceContainer, ConfigHolder or GlobalConfigModel) and reads one member, so an
 * argument of another type throws InvalidCastException. Only 返回主窗口 reads the global configuration,
 * going through services, then the ConfigHolder, then GlobalConfigModel.
 */
using System;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using Runtime2;
using Results;
using YED5XZ7xeotkxJIEdY;
using GChwGrcUY8vmor8lCb;
using KkdqtENaMuqUia4Pcur;

namespace SwitchWindowActions
{
    static class SwitchWindowFuncMapper
    {
        /// <summary>
        /// 获取对应的行为执行体
        /// </summary>
        public static BitFuncResult ToSwitchWindowAction(this object model, object context)
        {
            switch (GetFuncType(model))
            {
                case SwitchWindowFuncType.打开普通窗口:
                    // The plain-window case reads neither the window id nor the context and
                    // returns whatever CreateEmptyAction yields.
                    return (BitFuncResult)CreateEmptyAction();
                case SwitchWindowFuncType.打开模态窗口:
                    {
                        // BitFuncOps is called directly here with the arguments in the order
                        // window id, switch target, flag. CreateWindowActionWithArg, used by 切换窗口,
                        // takes them as window id, flag, target.
                        return BitFuncOps.oGRfOSKWbE(GetWindowId(model), GetSwitchTarget
                                                                       (GetServices
                                                                            (context)), GetAutoPopupPasswordFlag(model));
                    }
                case SwitchWindowFuncType.打开密码窗口:
                    {
                        return (BitFuncResult)CreateWindowAction(GetWindowId(model), GetAutoPopupPasswordFlag(model));
                    }
                case SwitchWindowFuncType.切换窗口:
                    {
                        return (BitFuncResult)CreateWindowActionWithArg(GetWindowId(model),
                                                                       GetAutoPopupPasswordFlag(model), GetSwitchTarget(GetServices(context)));
                    }
                case SwitchWindowFuncType.关闭所有窗口:
                    {
                        // Both the model and the context are ignored in this case.
                        return (BitFuncResult)CreateHomeAction();
                    }
                case SwitchWindowFuncType.返回主窗口:
                    {
                        // The window id comes from the global configuration rather than the model.
                        // The password auto-popup flag is fixed at true, whatever
                        // IsAutoPopupPasswordWindow holds.
                        return (BitFuncResult)CreateWindowActionWithArg(GetHomeWindowId(GetConfigValue(GetTargetReference(GetServices(context)))),
                            true, GetSwitchTarget(GetServices(context)));
                    }
                default:
                    // Any FuncType outside the six cases lands here, for example an integer cast
                    // to the enum. FuncType is read again so it can be appended to the message.
                    throw new InvalidOperationException("SwitchWindowFuncType数据异常" + GetFuncType(model));
            }
        }

        internal static SwitchWindowFuncType GetFuncType(object model)
        {
            return ((SwitchWindowFuncModel)model).FuncType;
        }

        internal static object CreateEmptyAction()
        {
            return BitFuncOps.DRyfLrb5ZC();
        }

        internal static Guid GetWindowId(object model)
        {
            return ((SwitchWindowFuncModel)model).Window;
        }

        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        internal static object GetSwitchTarget(object services)
        {
            return ((ServiceContainer)services).MgNmZGw7gj;
        }

        internal static bool GetAutoPopupPasswordFlag(object model)
        {
            return ((SwitchWindowFuncModel)model).IsAutoPopupPasswordWindow;
        }

        internal static object CreateWindowAction(Guid windowId, bool autoPopupPassword)
        {
            return BitFuncOps.oytfND2wsN(windowId, autoPopupPassword);
        }

        internal static object CreateWindowActionWithArg(Guid windowId, bool autoPopupPassword, object target)
        {
            return BitFuncOps.fXHfuWD2tv(windowId, autoPopupPassword, target);
        }

        internal static object CreateHomeAction()
        {
            return BitFuncOps.PQDf1WRB4Y();
        }

        internal static object GetTargetReference(object services)
        {
            return ((ServiceContainer)services).tZ7RfIi3Xf;
        }

        internal static object GetConfigValue(object holder)
        {
            return ((ConfigHolder)holder).usODWStmea;
        }

        internal static Guid GetHomeWindowId(object config)
        {
            return ((GlobalConfigModel)config).HomeWindowId;
        }
    }
}
