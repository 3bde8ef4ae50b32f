/*
 * Turns a popup window model, passed as object and cast to PopupWindowCommonModel, into build
 * structures: a window control bar, the variable identifying the window, and a condition trigger.
 * The context must be a BuildContext whose Services is a StudioServiceContainer, reached through
 * GetServices; variables are made through CreateVariable.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using BuildContexts;
using VarConversion;
using DeviceHosting;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using TitleSettingsBuilder;
using VariableFactories;

namespace PopupWindowBuilders
{
    internal static partial class PopupWindowBuilder
    {
        /// <summary>
        /// Returns null without a control bar; otherwise sets bit 1 for a close button, bit 2 plus
        /// caption when the title is shown, and bit 4 plus a brush when the title has a background
        /// color. Each step needs the one before, so a bar with close button but hidden title ends
        /// with _flag 1 and no caption.
        /// </summary>
        public static WinCtrBar BuildTitleBar(this object window, object context)
        {
            var model = (PopupWindowCommonModel)window;
            WinCtrBar resultg = null;
            if (!model.IsWithWindowControlBar)
                return resultg;
            resultg = new WinCtrBar();
            if (model.IsCloseButton)
            { resultg._flag |= 1; }
            if (!model.IsShowTitle)
                return resultg;
            resultg._flag |= 2;
            resultg._caption = (Text)TitleBuildExtensions.BuildTextEntry(model.Title, context);
            if (!model.Title.IsUseBackgroundColor)
                return resultg;
            resultg._flag |= (uint)4;
            IReadonlyDeviceService deviceService = GetServices(context).GetHmiProjectBuilder();
            ILocalDevice device = deviceService.GetLocalDevice();
            // Both brush colors come from one background color, converted with the local device's
            // color bit depth and the current model's BGR setting.
            resultg._titleBrh = new TBrush { _flag = 1, _bk = ColorHelper.ToColor(model.Title.BackgroundColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _pat = ColorHelper.ToColor(model.Title.BackgroundColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()) };
            return resultg;
        }

        public static Var BuildWindowVariable(this object window, object context)
        {
            var model = (PopupWindowCommonModel)window;
            switch (model.WindowType)
            {
                // When the variable ID is not enabled, the window number is mapped by the window
                // manager to a build ID and converted to a Var.
                case PopupWindowType.LocalWindow: if (model.IsUseVariableWindowID) return CreateVariable(model.VariableWindowID, context); return (Var)ValueConverter2.ToVarFromUInt32(GetServices(context).GetWindowManager().GetWindowBuildId(model.PopupWindowNumber));
                case PopupWindowType.SystemWindow: return CreateVariable(model.PopupWindowID, context);
                // Any other window type throws InvalidOperationException naming the type.
                default: throw new InvalidOperationException("弹出窗口类型异常:" + model.WindowType.ToString());
            }
        }

        /// <summary>
        /// 编译触发器，如果不是本地窗口，返回 null。
        /// </summary>
        public static CondTrig BuildCondTrigger(this object window,
            object context)
        {
            var model = (PopupWindowCommonModel)window;
            if (model.WindowType != PopupWindowType.LocalWindow)
                return null;
            var resultg = new CondTrig();
            resultg._flag |= (uint)0;
            // Exactly one of 0x10 and 0x20 is set, chosen by IsPopupOn.
            resultg._flag |= (uint)(model.IsPopupOn ? 0x10 : 0x20);
            resultg._x = CreateVariable(model.TriggerBit, context);
            return resultg;
        }

        private static StudioServiceContainer GetServices(object context)
        {
            return (StudioServiceContainer)((BuildContext)context).Services;
        }

        private static Var CreateVariable(object source, object context)
        {
            StudioServiceContainer services = GetServices(context);
            return (Var)RegisterAddressBuilder.lYUmE9O2fx(source, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
        }
    }
}
