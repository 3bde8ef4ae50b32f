/*
 * Turns an operate-log query model into a SerchCtrl for the build, or returns null when the model
 * has search switched off. BuildSerchCtrl reads the model's query type and encodes it in one of
 * two ways: as bits in _flag, or, for Mode, as a _mode register variable. Unless the type is
 * unknown, it then creates the trigger and search register variables. Each register variable comes
 * from CreateVar, which takes an address from the model plus five services from the build
 * context's service container. The helpers cast their object argument straight to the model,
 * context or container type, so passing any other type throws InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using VariableFactories;

namespace OperateLogQueries
{
    internal static class OperateLogQueryMapper
    {
        /// <summary>
        /// The model must be an OperateLogQueryModel and the context a BuildContext. When search is
        /// disabled, callers get null rather than an empty SerchCtrl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SerchCtrl BuildSerchCtrl(this object queryModel, object buildContext)
        {
            if (!ReadUseSearchFunction(queryModel))
            {
                return null;
            }
            SerchCtrl serchCtrl = new SerchCtrl();
            // Common, Generation, Serch and Group OR the values 0 to 3 into _flag, so Group sets
            // the two low bits (3 is binary 11). Mode leaves _flag alone and binds _mode to the
            // register control address instead.
            OperateLogQueryType queryType = GetQueryType(queryModel);
            switch (queryType)
            {
            case OperateLogQueryType.Common:
                // OR-ing 0 adds no bits, so for Common _flag keeps the value the new SerchCtrl
                // started with.
                serchCtrl._flag |= 0u;
                break;
            case OperateLogQueryType.Generation:
                serchCtrl._flag |= 1u;
                break;
            case OperateLogQueryType.Serch:
                serchCtrl._flag |= 2u;
                break;
            case OperateLogQueryType.Group:
                serchCtrl._flag |= 3u;
                break;
            case OperateLogQueryType.Mode:
                // GetServices is called once per service, each time on the same context, so all
                // five services come from one container.
                serchCtrl._mode = (Var)CreateVar(GetRegisterControlAddress(queryModel), GetPrimaryVar(GetServices(buildContext)), GetSecondaryVar(GetServices(buildContext)), GetTertiaryVar(GetServices(buildContext)), GetQuaternaryVar(GetServices(buildContext)), GetQuinaryVar(GetServices(buildContext)));
                break;
            default:
                // Any value outside the five handled cases, such as an undefined integer cast to
                // the enum, stops the build. The message is a fixed prefix followed by the type's
                // name.
                throw new InvalidOperationException((string)ConcatStrings("查询功能数据异常:", queryType.ToString()));
            }
            // The trigger and search variables are created after the switch, so they exist in both
            // the flag-based layout and the Mode layout.
            serchCtrl._trig = (Var)CreateVar(GetTriggerBitAddress(queryModel), GetPrimaryVar(GetServices(buildContext)), GetSecondaryVar(GetServices(buildContext)), GetTertiaryVar(GetServices(buildContext)), GetQuaternaryVar(GetServices(buildContext)), GetQuinaryVar(GetServices(buildContext)));
            serchCtrl._serch = (Var)CreateVar(GetSearchRegisterAddress(queryModel), GetPrimaryVar(GetServices(buildContext)), GetSecondaryVar(GetServices(buildContext)), GetTertiaryVar(GetServices(buildContext)), GetQuaternaryVar(GetServices(buildContext)), GetQuinaryVar(GetServices(buildContext)));
            return serchCtrl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadUseSearchFunction(object model)
        {
            return ((OperateLogQueryModel)model).UseSearchFunction;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static OperateLogQueryType GetQueryType(object model)
        {
            return ((OperateLogQueryModel)model).QueryType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRegisterControlAddress(object model)
        {
            return ((OperateLogQueryModel)model).RegisterControlAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryVar(object services)
        {
            return ((StudioServiceContainer)services).GetTempStore();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondaryVar(object services)
        {
            return ((StudioServiceContainer)services).GetHmiProjectBuilder();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTertiaryVar(object services)
        {
            return ((StudioServiceContainer)services).GetAddressLabelService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQuaternaryVar(object services)
        {
            return ((StudioServiceContainer)services).PPgnCCAGGI();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQuinaryVar(object services)
        {
            return ((StudioServiceContainer)services).GetTagLibraryUpdater();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateVar(object address, object primary, object secondary, object tertiary, object quaternary, object quinary)
        {
            // Argument order matters: the address comes first, then the five services in the order
            // BuildSerchCtrl passes them.
            return RegisterAddressBuilder.lYUmE9O2fx(address, primary, secondary, tertiary, quaternary, quinary);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTriggerBitAddress(object model)
        {
            return ((OperateLogQueryModel)model).TriggerBitAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSearchRegisterAddress(object model)
        {
            return ((OperateLogQueryModel)model).SearchRegisterAddress;
        }
    }
}
