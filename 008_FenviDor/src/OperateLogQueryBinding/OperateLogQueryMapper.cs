/*
 * Turns an operate-log query model into a QueryCriteria, or into null when the model has search
 * turned off. BuildQuery reads the model's query type and writes either a flag value or a resolved
 * register into the criteria, then resolves the trigger-bit and search-register addresses. Each
 * address goes through ReadRegister with the same four services taken from the context's
 * ServiceLocator. So model must be an OperateLogQueryModel and context a BuildContext, or the
 * casts in the helpers fail.
 */
using System;

namespace OperateLogQueryBinding {
    internal static class OperateLogQueryMapper {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static QueryCriteria BuildQuery(this object model, object context) {
            if (!GetUseSearchFunction(model)) {
                return null;
            }
            QueryCriteria query = new QueryCriteria();
            // Normal leaves VtHE9XCKg0 untouched, while Time, User and Address OR in 1, 2 and 3.
            // Since 3 sets both the bit of 1 and the bit of 2, code testing single bits sees
            // Address as Time plus User.
            switch (GetQueryType(model)) {
                case FenviDor.Hmi.Components.Parts.OperateLogPart.OperateLogQueryType.Normal:
                    break;
                case FenviDor.Hmi.Components.Parts.OperateLogPart.OperateLogQueryType.Time:
                    query.VtHE9XCKg0 |= 1u;
                    break;
                case FenviDor.Hmi.Components.Parts.OperateLogPart.OperateLogQueryType.User:
                    query.VtHE9XCKg0 |= 2u;
                    break;
                case FenviDor.Hmi.Components.Parts.OperateLogPart.OperateLogQueryType.Address:
                    query.VtHE9XCKg0 |= 3u;
                    break;
                case FenviDor.Hmi.Components.Parts.OperateLogPart.OperateLogQueryType.RegisterControl:
                    // RegisterControl sets no flag; it resolves RegisterControlAddress into
                    // JTLEADfMqZ with the same four services used for the trigger and search
                    // registers below.
                    query.JTLEADfMqZ = ReadRegister(GetRegisterControlAddress(model), GetPrimaryAddress(GetServices(context)), GetSecondaryAddress(GetServices(context)), GetDataLength(GetServices(context)), GetDataType(GetServices(context)));
                    break;
                default:
                    // Any enum value outside the five cases stops the build here, before the
                    // trigger and search registers are read; the message ends with the value's
                    // name, or its number if it has no name.
                    throw new InvalidOperationException((string)ConcatStrings("查询功能数据异常:", GetQueryType(model).ToString()));
            }
            // Runs for every query type that reaches this point, so even Normal gets both a
            // trigger register and a search register.
            query.TqEEtqmCwO = ReadRegister(GetTriggerBitAddress(model), GetPrimaryAddress(GetServices(context)), GetSecondaryAddress(GetServices(context)), GetDataLength(GetServices(context)), GetDataType(GetServices(context)));
            query.tNjEN2gpO5 = ReadRegister(GetSearchRegisterAddress(model), GetPrimaryAddress(GetServices(context)), GetSecondaryAddress(GetServices(context)), GetDataLength(GetServices(context)), GetDataType(GetServices(context)));
            return query;
        }

        #region I
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUseSearchFunction(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel)model).UseSearchFunction;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.OperateLogPart.OperateLogQueryType GetQueryType(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel)model).QueryType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRegisterControlAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel)model).RegisterControlAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context) {
            return ((BuildContext)context).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrimaryAddress(object services) {
            return ((ServiceAccess.ServiceLocator)services).ScreenStore;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSecondaryAddress(object services) {
            return ((ServiceAccess.ServiceLocator)services).TagStore;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataLength(object services) {
            return ((ServiceAccess.ServiceLocator)services).AddressLabelService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataType(object services) {
            return ((ServiceAccess.ServiceLocator)services).ReportStore;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadRegister(object address, object screenStore, object tagStore, object addressLabelService, object reportStore) {
            return DeviceRegisterMapping.AddressMapper.Fpn7w7eJ8y(address, screenStore, tagStore, addressLabelService, reportStore);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second) {
            // Both arguments must be strings or null, since the casts fail otherwise;
            // string.Concat treats a null argument as empty.
            return string.Concat((string)first, (string)second);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTriggerBitAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel)model).TriggerBitAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSearchRegisterAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel)model).SearchRegisterAddress;
        }
        #endregion
    }
}
