/*
 * Turns a switch part's formula-transfer model into one `Oper` command for the build.
 * `BuildOperation` reads the transfer direction from the model and gets the services container
 * from the build context. It then fills the operation's flag and parameters using the small
 * helpers above it, each of which does one cast and one member access or call. The formula id
 * comes from the device tag service, used as a formula resolver. PLC and notice addresses become
 * variables through the register address builder, fed by five services from the container. The
 * model must be a `SwitchFormulaTransferModel` and the context a `BuildContext`, or the casts
 * throw `InvalidCastException`.
 */
namespace SwitchFormulaCompilation
{
    using System;
    using System.Runtime.CompilerServices;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
    
    internal static class SwitchFormulaCompiler
    {
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            // Both arguments must be strings or null, since the casts throw otherwise;
            // `string.Concat` treats a null as empty.
            return string.Concat(((string)(a)), ((string)(b)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetFormulaId4(object a, System.Guid b)
        {
            // `a` must implement `WKFJ66AXZlERFBiB7RS.IFormulaResolver`; `BuildOperation` passes
            // the object returned by `GetUnitKey` here.
            return ((WKFJ66AXZlERFBiB7RS.IFormulaResolver)(a)).GetFormulaId(b);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateVariable(uint a)
        {
            return VarConversion.ValueConverter2.ToVarFromUInt32(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SwitchFormulaTransferType GetFormulaTransferType(object a)
        {
            return ((SwitchFormulaTransferModel)(a)).FormulaTransfer;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((BuildContexts.BuildContext)(a)).Services;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnitKey(object a)
        {
            // Despite its name, this returns the device tag service, which serves as the formula
            // resolver in `GetFormulaId4`.
            return ((DeviceHosting.StudioServiceContainer)(a)).GetDeviceTagService();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlcSourceAddress(object a)
        {
            return ((SwitchFormulaTransferModel)(a)).PLCSourceAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetFormulaSourceAddress(object a)
        {
            return ((SwitchFormulaTransferModel)(a)).FormulaSourceAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirstOperand(object a)
        {
            // `GetFirstOperand` through `GetFifthOperand` return container services in the same
            // order that `CreateOperand` takes them as `b` through `i`.
            return ((DeviceHosting.StudioServiceContainer)(a)).GetTempStore();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondOperand(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)(a)).GetHmiProjectBuilder();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetThirdOperand(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)(a)).GetAddressLabelService();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFourthOperand(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)(a)).PPgnCCAGGI();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFifthOperand(object a)
        {
            return ((DeviceHosting.StudioServiceContainer)(a)).GetTagLibraryUpdater();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlcAddress(object a)
        {
            return ((SwitchFormulaTransferModel)(a)).PLCAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateOperand(object a, object b, object c, object f, object g, object i)
        {
            // The address to convert comes first, followed by the five services in that fixed
            // order.
            return VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(a, b, c, f, g, i);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetFormulaAddress(object a)
        {
            return ((SwitchFormulaTransferModel)(a)).FormulaAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasNoticeAddress(object a)
        {
            return ((SwitchFormulaTransferModel)(a)).IsNoticeAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNoticeAddress(object a)
        {
            return ((SwitchFormulaTransferModel)(a)).NoticeAddress;
        }

        /// <summary>
        /// This is an extension on any object: `a` is the transfer model and `b` the build context.
        /// The services are looked up again for each parameter rather than cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper BuildOperation(this object a, object b)
        {
            Oper newOrders = new Oper();
            // The direction picks which formula guid yields the id in slot 0 and which PLC address
            // becomes slot 1.
            SwitchFormulaTransferType transferType = GetFormulaTransferType(a);
            object services = GetServices(b);
            if (transferType == SwitchFormulaTransferType.FormulaToPlc)
            {
                // Formula to PLC: the id comes from `FormulaSourceAddress` and the PLC side is
                // `PLCAddress`.
                newOrders._flag = 2049u;
                newOrders._prm[0] = (Var)CreateVariable(GetFormulaId4(GetUnitKey(services), GetFormulaSourceAddress(a)));
                newOrders._prm[1] = (Var)CreateOperand(GetPlcAddress(a), GetFirstOperand(services), GetSecondOperand(services), GetThirdOperand(services), GetFourthOperand(services), GetFifthOperand(services));
            }
            else if (transferType == SwitchFormulaTransferType.PlcToFormula)
            {
                // PLC to formula reverses the roles: the id comes from `FormulaAddress` and the
                // PLC side is `PLCSourceAddress`.
                newOrders._flag = 2050u;
                newOrders._prm[0] = (Var)CreateVariable(GetFormulaId4(GetUnitKey(services), GetFormulaAddress(a)));
                newOrders._prm[1] = (Var)CreateOperand(GetPlcSourceAddress(a), GetFirstOperand(services), GetSecondOperand(services), GetThirdOperand(services), GetFourthOperand(services), GetFifthOperand(services));
            }
            else
            {
                // Any other value, including an undefined number cast to the enum, throws here
                // before the notice check. The message is the fixed prefix followed by the value's
                // name, or its number if it has no name.
                throw new System.InvalidOperationException((string)ConcatStrings("SwitchFormulaTransferType数据异常", transferType.ToString()));
            }
            // The notice address is optional; when `IsNoticeAddress` is false, this method never
            // assigns `_prm[2]`.
            if (HasNoticeAddress(a))
            {
                newOrders._prm[2] = (Var)CreateOperand(GetNoticeAddress(a), GetFirstOperand(services), GetSecondOperand(services), GetThirdOperand(services), GetFourthOperand(services), GetFifthOperand(services));
            }
            return newOrders;
        }
    }
}
