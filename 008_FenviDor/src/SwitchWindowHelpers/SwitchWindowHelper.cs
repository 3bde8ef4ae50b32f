/*
 * Turns a switch window function model into the ActionStep that InteropBridge builds for it,
 * choosing the bridge call from the model's function type. CreateSwitchWindowCommand is the entry
 * point. Every other method is a one-step cast-and-read accessor or a one-line wrapper that it
 * calls. Those helpers take object parameters and cast them to the model, service context, service
 * container, screen settings or global config type. The context is read only in the cases that
 * need the binding source or the home window id.
 */
using DeviceInterop;
using EntryModels;
using ConfigModels;
using ScreenModels;
using System;
using System.Runtime.CompilerServices;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;

namespace SwitchWindowHelpers {
   internal static class SwitchWindowHelper {
      /// <summary>
      /// funcModel must be a SwitchWindowFuncModel and context a ServiceContext, because the
      /// helpers cast them directly and an invalid cast throws before any action is built.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static ActionStep CreateSwitchWindowCommand(this object funcModel, object context) {
         switch (GetFuncType(funcModel)) {
            // GoBackWindow maps to the bridge's GoBackWindow call through CreateEmptyAction; the
            // context is not touched.
            case SwitchWindowFuncType.GoBackWindow: return (ActionStep)CreateEmptyAction();
            // The ShowWindow result is returned without a cast. It passes the model's window id,
            // the services' binding source and the model's auto-popup password flag.
            case SwitchWindowFuncType.ShowWindow: return InteropBridge.ShowWindow(GetWindowId(funcModel), GetBindingSource(GetServices(context)), ShouldAutoPopupPassword(funcModel));
            case SwitchWindowFuncType.SwitchWindow: return (ActionStep)CreateWindowAction(GetWindowId(funcModel), ShouldAutoPopupPassword(funcModel));
            // ShwoSoftKeyboard builds a popup window action for the model's window, with the
            // binding source passed as its argument.
            case SwitchWindowFuncType.ShwoSoftKeyboard: return (ActionStep)CreateWindowActionWithArgs(GetWindowId(funcModel), ShouldAutoPopupPassword(funcModel), GetBindingSource(GetServices(context)));
            case SwitchWindowFuncType.GoHomeWindow: return (ActionStep)CreateDefaultAction();
            // This case ignores the model's window and flag. It targets the home window id read
            // from the global config, reached through services, then channel source, then value
            // source. It always sets auto-popup to true.
            case SwitchWindowFuncType.ShowPasswordWindow: return (ActionStep)CreateWindowActionWithArgs(GetHomeWindowId(GetValueSource(GetChannelSource(GetServices(context)))), true, GetBindingSource(GetServices(context)));
            // Any other enum value throws, with the fixed message text followed by the
            // unrecognised value.
            default: throw new InvalidOperationException((string)ConcatMessage("SwitchWindowFuncType数据异常", GetFuncType(funcModel)));
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static SwitchWindowFuncType GetFuncType(object value) {
         return ((SwitchWindowFuncModel)value).FuncType;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CreateEmptyAction() {
         return InteropBridge.GoBackWindow();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Guid GetWindowId(object value) {
         return ((SwitchWindowFuncModel)value).Window;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetServices(object value) {
         return ((ServiceContext)value).Services;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetBindingSource(object value) {
         return ((ServiceContainer)value).BindingSource;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool ShouldAutoPopupPassword(object value) {
         return ((SwitchWindowFuncModel)value).IsAutoPopupPasswordWindow;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CreateWindowAction(Guid windowId, bool autoPopupPassword) {
         return InteropBridge.SwitchWindow(windowId, autoPopupPassword);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CreateWindowActionWithArgs(Guid windowId, bool autoPopupPassword, object args) {
         return InteropBridge.ShowPopupWindow(windowId, autoPopupPassword, args);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CreateDefaultAction() {
         return InteropBridge.GoHomeWindow();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetChannelSource(object value) {
         return ((ServiceContainer)value).ChannelSource;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetValueSource(object value) {
         return ((ScreenSettings)value).ValueSource;
      }

      /// <summary>
      /// The value source reached from the channel source must be a GlobalConfigModel, or this cast
      /// throws.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Guid GetHomeWindowId(object value) {
         return ((GlobalConfigModel)value).HomeWindowId;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatMessage(object first, object second) {
         return string.Concat(first, second);
      }
   }
}
