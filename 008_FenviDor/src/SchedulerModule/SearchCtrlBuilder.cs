/*
 * Builds a SerchCtrl for a query-enabled GUI component (GuiQueryData), or returns null when the
 * query is off. The query type sets bits in _flag and decides which extra variables are created.
 * The trigger and search addresses are then bound in every case. Each variable is built by
 * RegisterAddressBuilder with five services from the build context's service container. The search
 * and search-extension addresses are capped at 30000 before they are bound. The cap writes back
 * into the component's own AddressData, so the model is changed as well.
 */
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using VariableFactories;

namespace SchedulerModule {
    internal static class SearchCtrlBuilder {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SerchCtrl BuildSearchCtrl(this object a, object b, int c = 0) {
            SerchCtrl f;

            // With UseQuery false, no variables are built and null is returned.
            if (IsQueryEnabled(a)) {
                f = new SerchCtrl();

                SearchType queryType = GetQueryType(a);

                switch (queryType) {
                    case SearchType.KeywordSearch:
                        // KeywordSearch sets bit 256 and binds _prm through the multi-bit builder,
                        // not TQXmrQZSqM. It passes default(MultiBitCombineDataType) and c.
                        f._flag |= 256u;
                        // CreateMultiBitValue returns object, so the result is cast to Var. If it
                        // is something else, InvalidCastException is thrown.
                        f._prm = (Var)CreateMultiBitValue(GetKeywordSearchAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), default(MultiBitCombineDataType), c);
                        break;

                    case SearchType.Parameter:
                        // Parameter sets only bit 1 and creates no _prm or _serch2. Only the
                        // trigger and search variables below are built for it.
                        f._flag |= 1u;
                        break;

                    case SearchType.KeywordExtensionSearch:
                        // 2 | 256 | 512 gives 770, so KeywordExtensionSearch also carries the
                        // keyword bit 256.
                        f._flag |= 2u | 256u | 512u;

                        // 0b111010100110000 is 30000. A length of 35000 is overwritten with 30000,
                        // while 30000 or less stays as it is. The write changes the AddressData
                        // object in place before the variable is built from it.
                        if (GetAddressLength(GetSearchExtensionAddress(a)) > 0b111010100110000) {
                            SetAddressLength(GetSearchExtensionAddress(a), 0b111010100110000);
                        }

                        // _serch2 is built after the clamp, so it sees the capped length.
                        f._serch2 = RegisterAddressBuilder.TQXmrQZSqM(GetSearchExtensionAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), false);
                        f._prm = RegisterAddressBuilder.TQXmrQZSqM(GetParameterAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), false);
                        break;

                    default:
                        // Any other SearchType value aborts the build with a message made of a
                        // fixed prefix and the enum name. No SerchCtrl is returned in that case.
                        throw new System.InvalidOperationException(ConcatStrings("配方查询功能数据异常:", GetQueryType(a).ToString()));
                }

                // The trigger and search variables are built after the switch, so every accepted
                // query type gets them.
                f._trig = RegisterAddressBuilder.TQXmrQZSqM(GetQueryTriggerAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), false);

                // The search address gets the same 30000 cap, in place, before _serch is built.
                if (GetAddressLength(GetSearchAddress(a)) > 0b111010100110000) {
                    SetAddressLength(GetSearchAddress(a), 0b111010100110000);
                }

                f._serch = RegisterAddressBuilder.TQXmrQZSqM(GetSearchAddress(a), GetServiceItem(GetServices(b)), GetServiceTag(GetServices(b)), GetServiceUnit(GetServices(b)), GetServiceScale(GetServices(b)), GetServiceLimit(GetServices(b)), false);
            } else {
                f = null;
            }

            return f;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsQueryEnabled(object a) {
            return ((GuiQueryData)a).UseQuery;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static SearchType GetQueryType(object a) {
            return ((GuiQueryData)a).QureyType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKeywordSearchAddress(object a) {
            return ((GuiQueryData)a).KeywordSearchAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a) {
            return ((BuildContext)a).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceItem(object a) {
            return ((StudioServiceContainer)a).GetTempStore();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceTag(object a) {
            return ((StudioServiceContainer)a).GetHmiProjectBuilder();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceUnit(object a) {
            return ((StudioServiceContainer)a).GetAddressLabelService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceScale(object a) {
            return ((StudioServiceContainer)a).PPgnCCAGGI();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceLimit(object a) {
            return ((StudioServiceContainer)a).GetTagLibraryUpdater();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateMultiBitValue(object a, object b, object c, object f, object g, object i, MultiBitCombineDataType o, int p) {
            return RegisterAddressBuilder.CWRmJrIFua(a, b, c, f, g, i, o, p);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSearchExtensionAddress(object a) {
            return ((GuiQueryData)a).SearchExtensionAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAddressLength(object a) {
            return ((AddressData)a).AddressLength;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressLength(object a, int b) {
            ((AddressData)a).AddressLength = b;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetParameterAddress(object a) {
            return ((GuiQueryData)a).ParameterAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string ConcatStrings(string a, string b) {
            return string.Concat(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetQueryTriggerAddress(object a) {
            return ((GuiQueryData)a).TriggerAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSearchAddress(object a) {
            return ((GuiQueryData)a).SearchAddress;
        }
    }
}
