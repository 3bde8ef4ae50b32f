/*
 * Builds a SerchCtrl search control from query settings, returning null when the query is
 * disabled. The query type decides which flag bits are set and which extra variables are compiled.
 * Keyword compiles its parameter through CreateVar with a caller-given length. Range and Recipe
 * only set a flag, MultiSearchCondition compiles an extension address and a parameter address, and
 * any other type throws. Every type that gets past the switch then receives a trigger variable and
 * a search variable. Both search addresses are clamped to 30000 by writing back into the settings'
 * AddressData, so the caller's configuration object is changed by building.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using AddressCompiler;
using EmbeddedResources;
using BuildServices;
using System;
using System.Runtime.CompilerServices;
using BuildContexts;

namespace QueryBinding
{
    internal static class QueryControlBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SerchCtrl BuildQueryControl(this object a, object b, int keywordLength = 0)
        {
            if (!IsQueryEnabled(a))
            {
                return null;
            }
            SerchCtrl result = new SerchCtrl();
            // The type is read once to drive the switch; the default branch reads it again only to
            // build the error message.
            SearchType searchType = GetQueryType(a);
            object services = GetQueryServices(b);
            switch (searchType)
            {
                case SearchType.Keyword:
                    // Flags are ORed into _flag, so any bits the new SerchCtrl starts with are
                    // kept; Keyword adds 256 (0x100).
                    result._flag |= 256u;
                    // CreateVar returns object, hence the cast to Var; it uses the default combine
                    // type and the caller's length.
                    result._prm = (Var)CreateVar(GetKeywordAddress(a), GetQueryDataStore(services), GetQueryReadSource(services), GetQueryWriteSource(services), GetQueryStatusSource(services), GetQueryAlarmSource(services), default(MultiBitCombineDataType), keywordLength);
                    break;
                // Range mode (and the recipe query, which reads the same addresses) binds no
                // parameter variable; only the trigger and search address set after the switch apply.
                case SearchType.Range:
                case SearchType.Recipe:
                    result._flag |= 1u;
                    break;
                case SearchType.MultiSearchCondition:
                    // 2 | 256 | 512 gives 770 (0x302), so this mode shares bit 0x100 with Keyword
                    // and adds 0x2 and 0x200.
                    result._flag |= 2u | 256u | 512u;
                    // A configured length of 40000 becomes 30000, while 30000 or less is left
                    // alone; the setter changes the AddressData held by the settings.
                    if (GetAddressLength(GetSearchExtensionAddress(a)) > 30000)
                    {
                        SetAddressLength(GetSearchExtensionAddress(a), 30000);
                    }
                    result._serch2 = RegisterCompiler.tLFZMMXjVV(GetSearchExtensionAddress(a), GetQueryDataStore(services), GetQueryReadSource(services), GetQueryWriteSource(services), GetQueryStatusSource(services), GetQueryAlarmSource(services), false);
                    result._prm = RegisterCompiler.tLFZMMXjVV(GetParameterAddress(a), GetQueryDataStore(services), GetQueryReadSource(services), GetQueryWriteSource(services), GetQueryStatusSource(services), GetQueryAlarmSource(services), false);
                    break;
                default:
                    // The message is a fixed prefix followed by the enum name; an undefined enum
                    // value prints as its number.
                    throw new InvalidOperationException((string)ConcatStrings("配方查询功能数据异常:", GetQueryType(a).ToString()));
            }
            // The trigger is compiled after the switch so that Keyword, Range, Recipe and
            // MultiSearchCondition all get one.
            result._trig = RegisterCompiler.tLFZMMXjVV(GetQueryTriggerAddress(a), GetQueryDataStore(services), GetQueryReadSource(services), GetQueryWriteSource(services), GetQueryStatusSource(services), GetQueryAlarmSource(services), false);
            // The main search address gets the same 30000 clamp before compilation as the
            // extension address.
            if (GetAddressLength(GetSearchAddress(a)) > 30000)
            {
                SetAddressLength(GetSearchAddress(a), 30000);
            }
            result._serch = RegisterCompiler.tLFZMMXjVV(GetSearchAddress(a), GetQueryDataStore(services), GetQueryReadSource(services), GetQueryWriteSource(services), GetQueryStatusSource(services), GetQueryAlarmSource(services), false);
            return result;
        }

        /// <summary>
        /// Runs once, before the first member access, so the embedded resource loader is hooked
        /// before any build.
        /// </summary>
        static QueryControlBuilder()
        {
            InitializeRuntime();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsQueryEnabled(object a)
        {
            return ((GuiQueryData)a).UseQuery;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SearchType GetQueryType(object a)
        {
            return ((GuiQueryData)a).QureyType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeywordAddress(object a)
        {
            return ((GuiQueryData)a).KeywordSearchAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQueryServices(object a)
        {
            return ((IBuildContext)a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQueryDataStore(object a)
        {
            return ((HmiServiceContainer)a).RegisterTableService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQueryReadSource(object a)
        {
            return ((HmiServiceContainer)a).HmiProjectService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQueryWriteSource(object a)
        {
            return ((HmiServiceContainer)a).AddressLabelService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQueryStatusSource(object a)
        {
            return ((HmiServiceContainer)a).DeviceTagLibraryService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQueryAlarmSource(object a)
        {
            return ((HmiServiceContainer)a).SessionCache();
        }

        /// <summary>
        /// The length-aware compile path; unlike tLFZMMXjVV calls elsewhere, it takes a combine
        /// type and an explicit length: the address view combined over that many registers, as
        /// RegisterCompiler.CreateVarForNewAddress builds an uncombined one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateVar(object address, object dataStore, object readSource, object writeSource, object statusSource, object alarmSource, MultiBitCombineDataType combineType, int length)
        {
            bool hasSubIndex;
            // C# evaluates arguments left to right, so the AddressViewModel constructor sets
            // hasSubIndex before BuildVar reads it; the register table's IndexOf is passed as a
            // method-group delegate, not called here.
            return RegisterCompiler.BuildVar(new AddressViews.AddressViewModel((FenviDor.Hmi.Address.INewAddress)address, (FenviDor.Hmi.Device.IReadonlyDeviceService)readSource,
                    (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)writeSource, (DeviceTagAccess.IDeviceTagService)statusSource,
                    (VariableTags.IVariableTagService)alarmSource, out hasSubIndex, true, combineType, length, false),
                ((RegisterTables.IRegisterTable)dataStore).IndexOf, writeSource, alarmSource, hasSubIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSearchExtensionAddress(object a)
        {
            return ((GuiQueryData)a).SearchExtensionAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAddressLength(object a)
        {
            // The casts assume the address objects from GuiQueryData are AddressData; any other
            // type throws InvalidCastException.
            return ((AddressData)a).AddressLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAddressLength(object a, int length)
        {
            ((AddressData)a).AddressLength = length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetParameterAddress(object a)
        {
            return ((GuiQueryData)a).ParameterAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            // string.Concat treats a null operand as empty, so a null prefix still yields the type
            // name.
            return string.Concat((string)a, (string)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQueryTriggerAddress(object a)
        {
            return ((GuiQueryData)a).TriggerAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSearchAddress(object a)
        {
            return ((GuiQueryData)a).SearchAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            EmbeddedResourceLoader.EnsureHooked();
        }
    }
}
