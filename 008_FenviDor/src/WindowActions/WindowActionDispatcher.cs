/*
 * Turns a window action model into an Oper by choosing one factory call from its execute type. Bit
 * and word settings need five services, each taken from the HmiServiceContainer of the build
 * context passed as Services. Macro and page actions need only ids from the model, plus the
 * caller's page number when a page is switched. The helpers cast their object arguments, so the
 * model must be an HMIWindowActionModel and Services an IBuildContext.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Models.Window.Action;
using BuildContexts;
using BuildServices;
using Operations;

namespace WindowActions
{
    static class WindowActionDispatcher
    {
        /// <summary>
        /// Exactly one factory is called per action and its result is cast to Oper. For a bit or
        /// word setting, GetServices runs once per service argument, five times, each time reading
        /// the same context's Services.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper ExecuteWindowAction(this object that, object Services, uint SwitchPage) {
            switch (GetExecuteType(that))
            {
                case HMIWindowExecuteType.BitSetting:
                    // The services go to the factory in a fixed order: register table, project,
                    // address label, device tag library, session cache. The word branch uses the
                    // same order.
                    return (Oper)InvokeBitOper(GetBitAddress(that), GetBitStage(that), GetDataSource(GetServices(Services)), GetLocalStore(GetServices(Services)), GetRemoteStore(GetServices(Services)), GetTagCollection(GetServices(Services)), GetEventLog(GetServices(Services)));
                case HMIWindowExecuteType.ExcuteMacro:
                    return (Oper)GetMacroOper(GetMacroId(that));
                case HMIWindowExecuteType.SwitchPage:
                    // The model's target page Guid and the caller's SwitchPage number together
                    // form the operation, and the number is never read from the model.
                    return (Oper)GetPageOper(GetSwitchPage(that), SwitchPage);
                case HMIWindowExecuteType.WordSetting:
                    return (Oper)InvokeWordOper(GetWordAddress(that), GetWordAddressConstant(that), GetDataSource(GetServices(Services)), GetLocalStore(GetServices(Services)), GetRemoteStore(GetServices(Services)), GetTagCollection(GetServices(Services)), GetEventLog(GetServices(Services)));
                default:
                    // An unknown execute type is rejected with a fixed prefix plus the enum name,
                    // and an undefined numeric value prints as its number, such as 7.
                    throw new InvalidOperationException((string)ConcatStrings("执行类型异常", GetExecuteType(that).ToString()));
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HMIWindowExecuteType GetExecuteType(object that) {
            return ((HMIWindowActionModel)that).ExecuteType;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBitAddress(object that) {
            return ((HMIWindowActionModel)that).BitAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetBitStage(object that) {
            return ((HMIWindowActionModel)that).BitStage;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object that) {
            return ((IBuildContext)that).Services;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSource(object that) {
            return ((HmiServiceContainer)that).RegisterTableService();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalStore(object that) {
            return ((HmiServiceContainer)that).HmiProjectService();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRemoteStore(object that) {
            return ((HmiServiceContainer)that).AddressLabelService();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTagCollection(object that) {
            return ((HmiServiceContainer)that).DeviceTagLibraryService();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEventLog(object that) {
            return ((HmiServiceContainer)that).SessionCache();
        }
        
        /// <summary>
        /// Forwards the bit address, BitStage and the five services unchanged to
        /// BuildBoolOperation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeBitOper(object that, bool BitStage, object deviceService, object configurationService, object hmiWindowExecuter, object moduleAccesser, object executer) {
            return OperationFactory.BuildBoolOperation(that, BitStage, deviceService, configurationService, hmiWindowExecuter, moduleAccesser, executer);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetMacroId(object that) {
            return ((HMIWindowActionModel)that).MacroId;
        }
        
        /// <summary>
        /// Only the macro's Guid reaches the factory, and no services are involved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMacroOper(Guid MacroId) {
            return OperationFactory.BuildGuidOperation(MacroId);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetSwitchPage(object that) {
            return ((HMIWindowActionModel)that).SwitchPage;
        }
        
        /// <summary>
        /// PageNumber is the uint passed into ExecuteWindowAction, not a field of the model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPageOper(Guid SwitchPage, uint PageNumber) {
            return OperationFactory.BuildGuidUintOperation(SwitchPage, PageNumber);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWordAddress(object that) {
            return ((HMIWindowActionModel)that).WordAddress;
        }
        
        /// <summary>
        /// The constant is a double, and InvokeWordOper receives it boxed as object in its
        /// wordAddress parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetWordAddressConstant(object that) {
            return ((HMIWindowActionModel)that).WordAddressConstant;
        }
        
        /// <summary>
        /// `that` holds the word address and `wordAddress` holds the constant, and both go
        /// unchanged to BuildDataTypeOperation along with the five services.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeWordOper(object that, object wordAddress, object deviceService, object configurationService, object hmiWindowExecuter, object moduleAccesser, object executer) {
            return OperationFactory.BuildDataTypeOperation(that, wordAddress, deviceService, configurationService, hmiWindowExecuter, moduleAccesser, executer);
        }
        
        /// <summary>
        /// Builds the exception text, and both arguments must be strings or null because they are
        /// cast before concatenation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object result, object item) {
            return string.Concat((string)result, (string)item);
        }
    }
}
