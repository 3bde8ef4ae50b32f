/*
 * Turns a window action model into an ArrayPacket by dispatching on its execute type.
 * ExecuteWindowAction reads ExecuteType and pulls only the fields that type needs. For writes it
 * also takes the channel, device, address-label and license services from the context, then hands
 * everything to ActionInvoker. The remaining members are single-cast getters and forwarders, and
 * the static constructor runs Bootstrap.Run2 before any of them is used.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.Window;
using ServiceHost;
using StartupServices;
namespace Hmi.WindowActions
{
    static class WindowActionHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayPacket ExecuteWindowAction(this object action, object context, uint pageIndex)
        {
            switch (GetExecuteType(action))
            {
                case HMIWindowExecuteType.WriteValue:
                    // Bit write: sends BitAddress with the BitStage boolean plus the four
                    // services; the result is cast to ArrayPacket, so a different returned type
                    // throws InvalidCastException.
                    return (ArrayPacket)InvokeBitAction(GetBitAddress(action), GetBitStage(action), GetMosValue(GetServices(context)), GetSecondaryValue(GetServices(context)), GetQ1Value(GetServices(context)), GetW0Value(GetServices(context)));
                case HMIWindowExecuteType.ExecuteMacro:
                    // The macro and page cases need no services and look up their target by Guid
                    // only.
                    return (ArrayPacket)GetMacroAction(GetMacroId(action));
                case HMIWindowExecuteType.SwitchPage:
                    // SwitchPage is the only case that forwards pageIndex, alongside the target
                    // page Guid.
                    return (ArrayPacket)GetPageAction(GetSwitchPage(action), pageIndex);
                case HMIWindowExecuteType.WriteConstantValue:
                    // Constant write: the double WordAddressConstant is boxed to object when
                    // passed to InvokeWordAction, which receives the same four services as the bit
                    // write.
                    return (ArrayPacket)InvokeWordAction(GetWordAddress(action), GetWordAddressConstant(action), GetMosValue(GetServices(context)), GetSecondaryValue(GetServices(context)), GetQ1Value(GetServices(context)), GetW0Value(GetServices(context)));
                default:
                    // Any other execute type, including an undefined enum value, throws; the
                    // message is a fixed prefix followed by the enum's ToString, which gives the
                    // member name or, for an undefined value, its number.
                    throw new InvalidOperationException((string)ConcatStrings("执行类型异常", GetExecuteType(action).ToString()));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WindowActionHelper()
        {
            InitializeLibrary();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Window.HMIWindowExecuteType GetExecuteType(object action)
        {
            return ((FenviDor.Hmi.Models.Window.Action.HMIWindowActionModel)action).ExecuteType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBitAddress(object action)
        {
            return ((FenviDor.Hmi.Models.Window.Action.HMIWindowActionModel)action).BitAddress;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBitStage(object action)
        {
            return ((FenviDor.Hmi.Models.Window.Action.HMIWindowActionModel)action).BitStage;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.ServiceContainer)context).Services;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMosValue(object services)
        {
            return ((ServiceHost.AppServices)services).ChannelService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondaryValue(object services)
        {
            return ((ServiceHost.AppServices)services).DeviceService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQ1Value(object services)
        {
            return ((ServiceHost.AppServices)services).AddressLabelService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetW0Value(object services)
        {
            return ((ServiceHost.AppServices)services).LicenseService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeBitAction(object address, bool stage, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            return ActionInvoker.InvokeBitAction(address, stage, channelService, deviceService, addressLabelService, licenseService);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetMacroId(object action)
        {
            return ((FenviDor.Hmi.Models.Window.Action.HMIWindowActionModel)action).MacroId;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMacroAction(System.Guid macroId)
        {
            return ActionInvoker.GetMacroAction(macroId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetSwitchPage(object action)
        {
            return ((FenviDor.Hmi.Models.Window.Action.HMIWindowActionModel)action).SwitchPage;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPageAction(System.Guid pageId, uint pageIndex)
        {
            return ActionInvoker.GetPageAction(pageId, pageIndex);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWordAddress(object action)
        {
            return ((FenviDor.Hmi.Models.Window.Action.HMIWindowActionModel)action).WordAddress;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetWordAddressConstant(object action)
        {
            return ((FenviDor.Hmi.Models.Window.Action.HMIWindowActionModel)action).WordAddressConstant;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeWordAction(object address, object constant, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            return ActionInvoker.InvokeWordAction(address, constant, channelService, deviceService, addressLabelService, licenseService);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeLibrary()
        {
            StartupServices.Bootstrap.Run2();
        }
    } // class WindowActionHelper
} // namespace Hmi.WindowActions
