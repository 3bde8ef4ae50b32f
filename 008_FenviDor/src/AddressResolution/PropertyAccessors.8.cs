/*
 * Provides static helpers that cast an object argument to a concrete FenviDor model or library
 * type and then read one property, write one property or forward to another routine. Every
 * top-level method is marked NoInlining, so each stays a separate call. The nested classes hold
 * state for predicates. RegisterMatcher and AddressContext keep a NumericCharModel in obj and test
 * formula registers against the recipe id of its read or write address. DelegateCache tests
 * whether a device is a Modbus device. Their constructors run the two bootstrap routines first, so
 * setup happens before any predicate is used.
 */
using System;

namespace AddressResolution
{
    internal static partial class PropertyAccessors
    {
        /// <summary>
        /// Guid inequality compares the full 128-bit value, so this returns true if any byte
        /// differs and false for two equal ids, including two empty Guids.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreGuidsDifferent(global::System.Guid a, global::System.Guid b) => a != b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeSixArgumentCall(object a, object b, object c, object f, object g, object i) => TagOperations.TagOperationDispatcher.lYUmE9O2fx(a, b, c, f, g, i);

        /// <summary>
        /// A value of a that is not a FormulaDataInfo throws InvalidCastException before the
        /// DataType setter runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormulaDataType(object a, global::FenviDor.Hmi.DataType b) => ((global::FenviDor.HMI.Formula.FormulaDataInfo)a).DataType = b;

        /// <summary>
        /// Reads through the IFormulaDataModel interface, so any implementing type is accepted, not
        /// just one concrete class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetFormulaGroupLength(object a) => ((global::FenviDor.Hmi.Formula.IFormulaDataModel)a).GroupLength;

        /// <summary>
        /// C# string concatenation treats null as empty, so ("A", null, "C") yields "AC" rather
        /// than throwing. A non-string argument still fails the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object a, object b, object c) => (string)a + (string)b + (string)c;

        /// <summary>
        /// The AddressName value is returned boxed as object; callers cast it back to the type they
        /// expect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFormulaAddressName(object a) => ((global::FenviDor.HMI.Formula.FormulaDataInfo)a).AddressName;

        /// <summary>
        /// Returns false once the sequence is exhausted. Callers must check this result before
        /// reading Current.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveNextEnumerator(object a) => ((global::System.Collections.IEnumerator)a).MoveNext();

        /// <summary>
        /// A null a causes a NullReferenceException on the Dispose call, because the cast of null
        /// succeeds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object a) => ((global::System.IDisposable)a).Dispose();

        /// <summary>
        /// Reads ScientificMantissa from the numeric character part's normal data, presumably the
        /// digit count used when IsScientificNotation is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetScientificMantissa(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)a).ScientificMantissa;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsScientificNotation(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)a).IsScientificNotation;

        /// <summary>
        /// Convert.ToInt32 on an int returns the same value, so 5 gives 5 and -1 gives -1; no
        /// rounding or overflow can occur.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ConvertToInt32(int a) => Convert.ToInt32(a);

        /// <summary>
        /// Forwards to GetFieldWidth in this class and returns its uint result unchanged; no
        /// conversion happens here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ConvertToUInt32(object a) => GetFieldWidth(a);

        /// <summary>
        /// Maps a DataType to the format specifier built by NumericCharBuilder and returns it as
        /// object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConvertDataTypeToObject(global::FenviDor.Hmi.DataType a) => ConversionHost.NumericCharBuilder.GetFormatSpecifier(a);

        /// <summary>
        /// b must be a string or null; any other type throws InvalidCastException before Fmt is
        /// assigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataFmtString(object a, object b) => ((global::FenviDor.Build.Common.Structs.DataFmt)a).Fmt = (string)b;

        /// <summary>
        /// Forwards both arguments, in order, to GetDataFlags and returns its result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ForwardUIntWithFlag(object a, bool b) => GetDataFlags(a, b);

        /// <summary>
        /// Returns the NumericLimit object itself, not a copy made here, so setters applied to the
        /// result act on the data held by a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNumericLimit(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)a).NumericLimit;

        /// <summary>
        /// Forwards the two arguments, in order, to NumericCharBuilder.BuildNormalDataCalc and
        /// returns what it builds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CallTwoArgumentRoutine(object a, object b) => ConversionHost.NumericCharBuilder.BuildNormalDataCalc(a, b);

        /// <summary>
        /// The bool is passed straight to VariableDto.Default, which decides what the default
        /// variable holds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDefaultVariable(bool a) => global::FenviDor.Components.Common.VariableDto.Default(a);

        /// <summary>
        /// b must be a VariableDto or null. This replaces the minimum limit object; it does not
        /// edit the existing one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetNumericLimitMin(object a, object b) => ((global::FenviDor.Components.Common.NumericLimit.NumericLimitDto)a).MinLimit = (global::FenviDor.Components.Common.VariableDto)b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNumericLimitMin(object a) => ((global::FenviDor.Components.Common.NumericLimit.NumericLimitDto)a).MinLimit;

        /// <summary>
        /// Reads the Variable member of a VariableDto, the counterpart of the Constant value set
        /// below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariableValue(object a) => ((global::FenviDor.Components.Common.VariableDto)a).Variable;

        /// <summary>
        /// Delegates to the DataTypeExtension.ToDto extension method so callers without the
        /// extension in scope can convert.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Models.HMI.DataTypeDto ToDataTypeDto(global::FenviDor.Hmi.DataType a) => global::FenviDor.Hmi.DataTypeExtension.ToDto(a);

        /// <summary>
        /// Same contract as SetNumericLimitMin, applied to the maximum limit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetNumericLimitMax(object a, object b) => ((global::FenviDor.Components.Common.NumericLimit.NumericLimitDto)a).MaxLimit = (global::FenviDor.Components.Common.VariableDto)b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNumericLimitMax(object a) => ((global::FenviDor.Components.Common.NumericLimit.NumericLimitDto)a).MaxLimit;

        /// <summary>
        /// Constant is assigned without a cast, so b may be any object, including boxed numbers or
        /// null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetVariableConstant(object a, object b) => ((global::FenviDor.Components.Common.VariableDto)a).Constant = b;

        /// <summary>
        /// Sets the switch that decides whether the min and max limits are applied.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetNumericLimitUse(object a, bool b) => ((global::FenviDor.Components.Common.NumericLimit.NumericLimitDto)a).UseLimit = b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFontMonospaced(object a) => ((global::FenviDor.Hmi.Models.Font.NewFontData)a).IsMonospaced;

        /// <summary>
        /// The next three accessors read display flags of the same numeric normal data: plus-sign
        /// display, leading zeros and zero display.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsShowPlus(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)a).IsShowPlus;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLeadZero(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)a).IsLeadZero;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsShowZero(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)a).IsShowZero;

        /// <summary>
        /// The record accessors below read fields of a RecordComponentInfo database model; each
        /// throws InvalidCastException for any other type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsRecordComponentEnabled(object a) => ((global::FenviDor.DBModel.RecordComponentInfo)a).Enable;

        /// <summary>
        /// This flag lives on SafetySettingsData, unlike IsRecordChanges, which lives on
        /// RecordComponentInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsRecordOperation(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.SafetySettingsData)a).IsRecordOperation;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsRecordChanges(object a) => ((global::FenviDor.DBModel.RecordComponentInfo)a).IsRecordChanges;

        /// <summary>
        /// The setters below build localized texts: the using type and language list go on
        /// LocalizedTextsData, which is then attached to safety settings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocalizedUsingType(object a, global::FenviDor.Hmi.Components.Text.TextUsingType b) => ((global::FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)a).UsingType = b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocalizedLanguageList(object a, object b) => ((global::FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)a).LocalizedLanguageList = (global::FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageDataList)b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSafetyLocalizedTexts(object a, object b) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.SafetySettingsData)a).LocalizedTexts = (global::FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecordDescription(object a) => ((global::FenviDor.DBModel.RecordComponentInfo)a).Description;

        /// <summary>
        /// LanguageSN is returned as object. It pairs with ParseInt and SetLanguageId when the
        /// value is text holding a number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecordLanguageSn(object a) => ((global::FenviDor.DBModel.RecordComponentInfo)a).LanguageSN;

        /// <summary>
        /// string.Equals(string) is an ordinal, case-sensitive comparison. A null a throws
        /// NullReferenceException, and a null b returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object a, object b) => ((string)a).Equals((string)b);

        /// <summary>
        /// int.Parse uses the current culture. For example, "42" gives 42. Non-numeric text throws
        /// FormatException, "2147483648" throws OverflowException and null throws
        /// ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseInt(object a) => int.Parse((string)a);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecordWindowId(object a) => ((global::FenviDor.DBModel.RecordComponentInfo)a).WindowId;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecordComponentId(object a) => ((global::FenviDor.DBModel.RecordComponentInfo)a).ComponentId;

        /// <summary>
        /// Counts through ICollection&lt;EvtDatItm&gt;, so lists, arrays and other collections of
        /// that item type all work.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetEventDataCount(object a) => ((global::System.Collections.Generic.ICollection<global::FenviDor.Build.Common.Structs.EvtDatItm>)a).Count;

        /// <summary>
        /// Together with GetLocalizedLanguageList, walks SafetySettingsData to LocalizedTextsData
        /// to its language list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSafetyLocalizedTexts(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.SafetySettingsData)a).LocalizedTexts;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalizedLanguageList(object a) => ((global::FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)a).LocalizedLanguageList;

        /// <summary>
        /// Sets the numeric language id on one localized entry; SetLanguageText sets its text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLanguageId(object a, int b) => ((global::FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData)a).LanguageId = b;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLanguageText(object a, object b) => ((global::FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData)a).Text = (string)b;

        /// <summary>
        /// Runs the StartupInitializer routine; the nested classes call the same routine from their
        /// constructors.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunStartupSequence() => Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();

        /// <summary>
        /// Runs the Bootstrapper routine, the second of the two setup calls used by the nested
        /// classes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunSetupSequence() => Startup2.Bootstrapper.T4Z4e2szQkA05();

        /// <summary>
        /// Holds a numeric character model and tests whether a formula register belongs to the
        /// recipe of the model's read address and holds floats.
        /// </summary>
        private sealed class RegisterMatcher
        {
            /// <summary>
            /// Must be set before either matcher is called; a null obj makes GetNormalData throw
            /// NullReferenceException.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel obj;

            /// <summary>
            /// Each instance runs the Bootstrapper routine before it can be used as a predicate.
            /// </summary>
            public RegisterMatcher()
            {
                InvokeBootstrap();
            }

            /// <summary>
            /// The runtime runs this once per application domain, before the first instance is
            /// created or a static member is used.
            /// </summary>
            static RegisterMatcher()
            {
                InvokeStaticInit();
            }

            /// <summary>
            /// Returns true only if both conditions hold. First, the register key's Id must equal
            /// the RecipeId reached through obj, NormalData, ReadAddress. Second, the key's
            /// RegisterType must be Float. For example, a key with a matching Id but an integer
            /// type returns false at the final comparison.
            /// </summary>
            internal bool MatchesRecipeRegister(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x)
            {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey key = GetRegisterKey(x);
                if (!GuidEquals(key.Id, GetRecipeId(GetReadAddress(GetNormalData(obj)))))
                {
                    return false;
                }
                key = GetRegisterKey(x);
                return key.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Float;
            }

            /// <summary>
            /// Applies the same test as MatchesRecipeRegister, with the same read-address path and
            /// Float check.
            /// </summary>
            internal bool MatchesRecipeRegisterAlt(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x)
            {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey key = GetRegisterKey(x);
                if (!GuidEquals(key.Id, GetRecipeId(GetReadAddress(GetNormalData(obj)))))
                {
                    return false;
                }
                key = GetRegisterKey(x);
                return key.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Float;
            }

            internal static void InvokeBootstrap()
            {
                Startup2.Bootstrapper.T4Z4e2szQkA05();
            }

            /// <summary>
            /// Every helper below casts its object argument and throws InvalidCastException for the
            /// wrong type.
            /// </summary>
            internal static FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey GetRegisterKey(object a)
            {
                return ((FenviDor.Hmi.FormulaLibrary.IFormulaRegister)a).Key;
            }

            internal static object GetNormalData(object a)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel)a).NormalData;
            }

            internal static object GetReadAddress(object a)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)a).ReadAddress;
            }

            /// <summary>
            /// RecipeId is the Guid that links an address to a recipe; the matchers compare it with
            /// the register key's Id.
            /// </summary>
            internal static Guid GetRecipeId(object a)
            {
                return ((FenviDor.Hmi.Models.Address.AddressData)a).RecipeId;
            }

            /// <summary>
            /// Value equality over all 128 bits, the inverse of AreGuidsDifferent.
            /// </summary>
            internal static bool GuidEquals(Guid a, Guid b)
            {
                return a == b;
            }

            internal static void InvokeStaticInit()
            {
                Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
            }
        }

        /// <summary>
        /// Holds a single shared instance, seven static Func&lt;IDevice, bool&gt; slots and seven
        /// identical predicates that test whether a device is a Modbus device.
        /// </summary>
        [Serializable]
        private sealed class DelegateCache
        {
            /// <summary>
            /// Created at the end of the static constructor, so it is non-null for any code that
            /// reads it after type initialization.
            /// </summary>
            public static readonly PropertyAccessors.DelegateCache Instance;
            /// <summary>
            /// The Func fields match the signature of the IsDeviceTypeSix methods, so a method
            /// bound to Instance can be cached here and reused as a filter.
            /// </summary>
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceTypeSixFilter1;
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceTypeSixFilter2;
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceTypeSixFilter3;
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceTypeSixFilter4;
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceTypeSixFilter5;
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceTypeSixFilter6;
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceTypeSixFilter7;

            /// <summary>
            /// Runs the StartupInitializer routine, then the Bootstrapper routine, then creates
            /// Instance. Because the instance constructor also calls InvokeInit, the Bootstrapper
            /// routine runs twice during type initialization.
            /// </summary>
            static DelegateCache()
            {
                InvokeCleanup();
                InvokeInit();
                Instance = new PropertyAccessors.DelegateCache();
            }

            public DelegateCache()
            {
                InvokeInit();
            }

            /// <summary>
            /// True only when the device's DeviceType equals Modbus; IsDeviceTypeSix2 through
            /// IsDeviceTypeSix7 apply exactly the same comparison.
            /// </summary>
            internal bool IsDeviceTypeSix1(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Modbus;
            }

            internal bool IsDeviceTypeSix2(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Modbus;
            }

            internal bool IsDeviceTypeSix3(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Modbus;
            }

            internal bool IsDeviceTypeSix4(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Modbus;
            }

            internal bool IsDeviceTypeSix5(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Modbus;
            }

            internal bool IsDeviceTypeSix6(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Modbus;
            }

            internal bool IsDeviceTypeSix7(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Modbus;
            }

            internal static void InvokeCleanup()
            {
                Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
            }

            internal static void InvokeInit()
            {
                Startup2.Bootstrapper.T4Z4e2szQkA05();
            }

            /// <summary>
            /// A null or non-IDevice argument throws, so every predicate fails for null devices
            /// rather than returning false.
            /// </summary>
            internal static FenviDor.Hmi.Device.Configuration.DeviceType GetDeviceType(object a)
            {
                return ((FenviDor.Hmi.Device.IDevice)a).DeviceType;
            }
        }

        private sealed partial class AddressContext
        {
            /// <summary>
            /// Must be assigned before FindRecipeRegister runs; it is dereferenced without a null
            /// check.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel obj;

            public AddressContext()
            {
                EnsureLoaded();
            }

            /// <summary>
            /// True only when the register key's Id equals the RecipeId of obj's WriteAddress and
            /// the key's RegisterType is Float. A register tied to the read address's recipe does
            /// not match unless both addresses share that recipe id.
            /// </summary>
            internal bool FindRecipeRegister(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x)
            {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey key = GetRegisterKey(x);
                if (!AreRecipeIdsEqual(key.Id, GetRecipeId(GetWriteAddress(GetNormalData(obj)))))
                {
                    return false;
                }
                key = GetRegisterKey(x);
                return key.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Float;
            }
        }
    }
}
