/*
 * Builds the runtime records for a popup window from its common model: the title bar, the variable
 * that selects which window opens, and the trigger condition. Each method reads its services from
 * the build context. The variable and trigger methods resolve model addresses through
 * RegisterCompiler.BuildAddressValue with the same six services. The title bar is built in layers,
 * returning early when a feature is off, so a later flag is set only when the earlier features are
 * on.
 */
using System;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using TitleTextBuilding;

namespace PopupWindowBuilding
{
    internal static class PopupWindowBuildExtensions
    {
        /// <summary>
        /// 生成弹出窗口标题栏
        /// </summary>
        public static WinCtrBar BuildTitleBar(this PopupWindowCommonModel popupWindow, IBuildContext context)
        {
            // Returns null when the window has no control bar, so callers must allow for a missing
            // bar.
            WinCtrBar bar = null;
            if (!popupWindow.IsWithWindowControlBar)
            {
                return bar;
            }
            bar = new WinCtrBar();
            if (popupWindow.IsCloseButton)
            {
                // Bit 1 marks the close button; it is set whether or not the title is shown.
                bar._flag |= 1u;
            }
            if (!popupWindow.IsShowTitle)
            {
                return bar;
            }
            // Bit 2 and the caption exist only for a shown title; the background bit 4 also needs
            // one. For example, a close button and a title without background give _flag = 1 | 2 =
            // 3.
            bar._flag |= 2u;
            bar._caption = TitleTextBuilder.GetText(popupWindow.Title, context);
            if (!popupWindow.Title.IsUseBackgroundColor)
            {
                return bar;
            }
            bar._flag |= 4u;
            ILocalDevice localDevice = context.Services.HmiProjectService().GetLocalDevice();
            // The brush's background and pattern get the same colour, converted for the local
            // device's colour bit depth and the model's byte order.
            bar._titleBrh = new TBrush()
            {
                _flag = 1u,
                _bk = ColorHelper.ToColor(popupWindow.Title.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _pat = ColorHelper.ToColor(popupWindow.Title.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };
            return bar;
        }

        /// <summary>
        /// 生成弹出窗口编号变量
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public static Var BuildPopupVariable(this PopupWindowCommonModel popupWindow, IBuildContext context)
        {
            PopupWindowType windowType = popupWindow.WindowType;
            if (windowType == PopupWindowType.BitTrigger)
            {
                // A variable window ID takes precedence over the fixed window number.
                if (popupWindow.IsUseVariableWindowID)
                {
                    HmiServiceContainer services = context.Services;
                    return RegisterCompiler.BuildAddressValue(popupWindow.VariableWindowID, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
                // The fixed window number is mapped to its build ID and wrapped as a constant
                // variable.
                return Torvoto.Encoding.Conversion.VarFactory.UIntToVar(context.Services.WindowManager().GetWindowBuildId(popupWindow.PopupWindowNumber));
            }
            if (windowType == PopupWindowType.WordSetting)
            {
                HmiServiceContainer services = context.Services;
                return RegisterCompiler.BuildAddressValue(popupWindow.PopupWindowID, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }
            // Any window type other than BitTrigger or WordSetting cannot be built and stops the build.
            throw new InvalidOperationException("弹出窗口类型异常:" + popupWindow.WindowType.ToString());
        }

        /// <summary>
        /// 生成弹出窗口触发条件
        /// </summary>
        public static CondTrig BuildTriggerCondition(this PopupWindowCommonModel popupWindow, IBuildContext context)
        {
            // Only BitTrigger windows have a trigger; WordSetting windows return null.
            if (popupWindow.WindowType != PopupWindowType.BitTrigger)
            {
                return null;
            }
            CondTrig condTrig = new CondTrig();
            // The flag starts at zero, so it ends as exactly 16 when IsPopupOn is true and 32
            // otherwise.
            condTrig._flag |= (uint)(popupWindow.IsPopupOn ? 16 : 32);
            HmiServiceContainer services = context.Services;
            condTrig._x = RegisterCompiler.BuildAddressValue(popupWindow.TriggerBit, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            return condTrig;
        }
    }
}
