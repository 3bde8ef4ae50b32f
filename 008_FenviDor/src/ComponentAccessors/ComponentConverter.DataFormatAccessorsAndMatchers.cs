/*
 * Gives callers that hold values as plain object a set of one-line accessors. Most of them cast
 * the argument to a concrete HMI model type and read or write a single property; the types include
 * numeric character data, numeric limits, variable DTOs, localized texts, record info and safety
 * settings. The rest forward their arguments unchanged to builders such as NumericCharBuilder or
 * BuildAddressValue. The casts are direct, so a value of the wrong type throws
 * InvalidCastException, and a null target throws NullReferenceException when its property is
 * touched. The nested ModelHolder and BuildContext keep a NumericCharModel in a public obj field
 * that must be set first; their matchers accept a formula register only when its key Id equals the
 * RecipeId of the model's read or write address and its type is WordIndex. DelegateCache keeps one
 * shared Instance and device checks that pass only Recipe devices, and the nested types'
 * constructors call EnsureHooked or Warmup before anything else.
 */
namespace ComponentAccessors
{
    internal static partial class ComponentConverter
    {
        /// <summary>
        /// Forwards all six arguments, in the same order, to RegisterCompiler.BuildAddressValue and
        /// returns its result as it comes back. Nothing is checked or converted here, so any rules
        /// on the arguments are those of BuildAddressValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object DispatchCall(object first, object second, object third, object fourth, object fifth, object sixth)
        {
            return AddressCompiler.RegisterCompiler.BuildAddressValue(
            first, second, third, fourth, fifth, sixth);
        }

        /// <summary>
        /// The target must be a FormulaDataInfo from the HMI.Formula namespace. A null obj passes
        /// the cast and then throws NullReferenceException on the assignment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormulaDataType(object obj, FenviDor.Hmi.DataType dataType)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo)obj).DataType = dataType;
        }

        /// <summary>
        /// Casts to the IFormulaDataModel interface rather than to a concrete class, so any
        /// implementation of that interface is accepted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetGroupLength(object obj)
        {
            return ((FenviDor.Hmi.Formula.IFormulaDataModel)obj).GroupLength;
        }

        /// <summary>
        /// C# string concatenation treats a null piece as empty, so "A", null, "C" gives "AC", and
        /// three nulls give an empty string rather than null. A non-string argument throws
        /// InvalidCastException at its cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second, object third)
        {
            return ((string)first + (string)second + (string)third);
        }

        /// <summary>
        /// Reads AddressName from the same FormulaDataInfo type that SetFormulaDataType writes to.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressName3(object obj)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo)obj).AddressName;
        }

        /// <summary>
        /// Uses the non-generic IEnumerator. It returns false once the sequence is exhausted, and
        /// Current is only valid after a call that returned true. A caller looping over an
        /// enumerator held as object would advance with this method and then release it with
        /// DisposeObject.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AdvanceEnumerator(object obj)
        {
            return ((System.Collections.IEnumerator)obj).MoveNext();
        }

        /// <summary>
        /// An object that does not implement IDisposable throws InvalidCastException, and a null
        /// obj throws NullReferenceException, so the caller must pass only disposable, non-null
        /// values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object obj)
        {
            ((System.IDisposable)obj).Dispose();
        }

        /// <summary>
        /// Reads from NumericCharNormalData, the type also used by the scientific-notation,
        /// show-plus, lead-zero and show-zero flags and by GetNumericLimit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetScientificMantissa(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)obj).ScientificMantissa;
        }

        /// <summary>
        /// Returns the stored flag as it is. GetScientificMantissa gives its mantissa value whether
        /// or not this flag is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsScientificNotationEnabled(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)obj).IsScientificNotation;
        }

        /// <summary>
        /// Convert.ToInt32 applied to an int returns the same value, so 42 comes back as 42 and
        /// negative values pass through unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ToInt32Value(int Int32)
        {
            return System.Convert.ToInt32(Int32);
        }

        /// <summary>
        /// Does no conversion of its own: the uint it returns comes straight from
        /// GetDataLength(obj).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUInt32Value(object obj)
        {
            return GetDataLength((obj));
        }

        /// <summary>
        /// Forwards the data type to NumericCharBuilder.GetFormatSpecifier and returns its result
        /// boxed as object. If that result is later handed to SetDataFormat, it has to be a string
        /// or null, because that method casts fmt to string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConvertDataType(FenviDor.Hmi.DataType dataType)
        {
            return ConversionHost.NumericCharBuilder.GetFormatSpecifier(dataType);
        }

        /// <summary>
        /// fmt is cast to string, so null is stored as null and any other non-string throws
        /// InvalidCastException before Fmt is touched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataFormat(object obj, object fmt)
        {
            ((FenviDor.Build.Common.Structs.DataFmt)obj).Fmt = (string)fmt;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetFlagsValue(object obj, bool scientific)
        {
            // Passes scientific through unchanged to GetOperationFlags and returns its result as it
            // comes back.
            return (GetOperationFlags((obj), scientific));
        }

        /// <summary>
        /// Returns the limit as object. SetMinLimit, SetMaxLimit, SetUseLimit and the two limit
        /// getters cast their obj to NumericLimitDto, so a value from here suits them only when it
        /// is of that type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNumericLimit(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)obj).NumericLimit;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombineObjects(object obj, object context)
        {
            // The argument order is passed through as given, so obj and context must not be swapped.
            return ConversionHost.NumericCharBuilder.BuildNormalDataCalc(obj, context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDefaultVariable(bool isConstant)
        {
            // Produces a fresh default VariableDto, shaped by isConstant, for example for use as a min
            // or max limit.
            return FenviDor.Components.Common.VariableDto.Default(isConstant);
        }

        /// <summary>
        /// Replaces MinLimit outright. The cast means that a non-VariableDto value for minLimit throws,
        /// while null is stored as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMinLimit(object obj, object minLimit)
        {
            ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)obj).MinLimit = (FenviDor.Components.Common.VariableDto)minLimit;
        }

        /// <summary>
        /// Can return null, because SetMinLimit stores a null minLimit as it is. Passing that null
        /// on to GetVariable or SetConstantValue throws NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinLimit(object obj)
        {
            return ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)obj).MinLimit;
        }

        /// <summary>
        /// Reads Variable from a VariableDto, for example one returned by GetMinLimit, GetMaxLimit
        /// or CreateDefaultVariable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariable(object obj)
        {
            return ((FenviDor.Components.Common.VariableDto)obj).Variable;
        }

        /// <summary>
        /// Calls the ToDto extension method as a plain static method, so the enum value goes in and
        /// its DTO form comes back without boxing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Models.HMI.DataTypeDto ToDataTypeDto(FenviDor.Hmi.DataType obj)
        {
            return FenviDor.Hmi.DataTypeExtension.ToDto(obj);
        }

        /// <summary>
        /// Works like SetMinLimit on the other bound: a value that is not a VariableDto throws
        /// InvalidCastException, and null is stored as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMaxLimit(object obj, object maxLimit)
        {
            ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)obj).MaxLimit = (FenviDor.Components.Common.VariableDto)maxLimit;
        }

        /// <summary>
        /// Can return null for the same reason as GetMinLimit, since SetMaxLimit accepts null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaxLimit(object obj)
        {
            return ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)obj).MaxLimit;
        }

        /// <summary>
        /// constant is assigned without a cast, so any value is accepted, including null or a boxed
        /// number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetConstantValue(object obj, object constant)
        {
            ((FenviDor.Components.Common.VariableDto)obj).Constant = constant;
        }

        /// <summary>
        /// Only sets the flag. MinLimit and MaxLimit stay as they were, so a caller enabling limits
        /// should set both bounds first or in the same sequence.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUseLimit(object obj, bool useLimit)
        {
            ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)obj).UseLimit = useLimit;
        }

        /// <summary>
        /// Reads from NewFontData, the only font type these accessors touch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsFontMonospaced(object obj)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontData)obj).IsMonospaced;
        }

        /// <summary>
        /// This flag and the two below are read from the same NumericCharNormalData instance as the
        /// scientific-notation settings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsShowPlusEnabled(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)obj).IsShowPlus;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLeadZeroEnabled(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)obj).IsLeadZero;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsShowZeroEnabled(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)obj).IsShowZero;
        }

        /// <summary>
        /// Reads Enable from a RecordComponentInfo, which is a different type from the
        /// SafetySettingsData used by IsRecordOperationEnabled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsComponentEnabled(object obj)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)obj).Enable;
        }

        /// <summary>
        /// The target is SafetySettingsData, not RecordComponentInfo. Passing a record info here
        /// throws InvalidCastException even though the neighbouring record accessors accept one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsRecordOperationEnabled(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.SafetySettingsData)obj).IsRecordOperation;
        }

        /// <summary>
        /// Reads IsRecordChanges from RecordComponentInfo, next to Enable, Description, LanguageSN,
        /// WindowId and ComponentId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsRecordChangesEnabled(object obj)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)obj).IsRecordChanges;
        }

        /// <summary>
        /// Sets only UsingType. The language list on the same LocalizedTextsData is set separately
        /// through SetLocalizedLanguageList.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTextUsingType(object obj, FenviDor.Hmi.Components.Text.TextUsingType textUsingType)
        {
            ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)obj).UsingType = textUsingType;
        }

        /// <summary>
        /// The list must be a LocalizedLanguageDataList or null; any other type throws
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocalizedLanguageList(object obj, object localizedLanguageList)
        {
            ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)obj).LocalizedLanguageList = (FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageDataList)localizedLanguageList;
        }

        /// <summary>
        /// Links a LocalizedTextsData into SafetySettingsData. With GetLocalizedTexts and
        /// GetLocalizedLanguageList a caller can walk from the settings to the texts and then to
        /// the language list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocalizedTexts(object obj, object localizedTexts)
        {
            ((FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.SafetySettingsData)obj).LocalizedTexts = (FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)localizedTexts;
        }

        /// <summary>
        /// Returns Description boxed as object, so callers that need a string must cast it back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDescription(object obj)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)obj).Description;
        }

        /// <summary>
        /// Returns LanguageSN as object. ParseInt accepts it only if it is a string, because that
        /// method casts its argument to string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLanguageSn(object obj)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)obj).LanguageSN;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object obj, object other)
        {
            // Compares ordinally and is case-sensitive. It throws NullReferenceException when obj
            // is null, but a null other simply returns false.
            return ((string)obj).Equals((System.String)other);
        }

        /// <summary>
        /// int.Parse uses the current culture and allows leading and trailing white space, so " 42
        /// " gives 42. A null throws ArgumentNullException, "12a" throws FormatException and
        /// "3000000000" throws OverflowException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseInt(object obj)
        {
            return int.Parse((System.String)obj);
        }

        /// <summary>
        /// Returns WindowId boxed as object, with no check on its value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWindowId(object obj)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)obj).WindowId;
        }

        /// <summary>
        /// Reads ComponentId from the same RecordComponentInfo that GetWindowId reads from.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComponentId2(object obj)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)obj).ComponentId;
        }

        /// <summary>
        /// An EvtDatItm[] or List&lt;EvtDatItm&gt; is accepted, because both implement
        /// ICollection&lt;EvtDatItm&gt;. A sequence that is only IEnumerable throws
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetEventCount(object obj)
        {
            return ((System.Collections.Generic.ICollection<FenviDor.Build.Common.Structs.EvtDatItm>)obj).Count;
        }

        /// <summary>
        /// Can return null if SetLocalizedTexts stored null, and GetLocalizedLanguageList would
        /// then throw NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalizedTexts(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.SafetySettingsData)obj).LocalizedTexts;
        }

        /// <summary>
        /// Returns whatever SetLocalizedLanguageList last stored, including null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalizedLanguageList(object obj)
        {
            return ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)obj).LocalizedLanguageList;
        }

        /// <summary>
        /// Sets LanguageId on one LocalizedLanguageData entry, not on the whole list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLanguageId(object obj, int languageId)
        {
            ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData)obj).LanguageId = languageId;
        }

        /// <summary>
        /// text is cast to string, so a null text is stored as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object obj, object text)
        {
            ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData)obj).Text = (string)text;
        }

        /// <summary>
        /// Calls EmbeddedResourceLoader.EnsureHooked, the same call the ModelHolder static
        /// constructor and DelegateCache.RunConfigurationInit make.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void TriggerExternalInit()
        {
            EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
        }

        /// <summary>
        /// Calls StartupHelper.Warmup, the same call the nested types' constructors make.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void TriggerExternalSetup()
        {
            Startup.StartupHelper.Warmup();
        }

        /// <summary>
        /// Holds one NumericCharModel and tests formula registers against its read address. The
        /// static constructor runs EnsureHooked once, before the type is first used, and each new
        /// instance runs Warmup. obj starts as null and must be assigned before either matcher is
        /// called.
        /// </summary>
        private sealed class ModelHolder
        {
            /// <summary>
            /// Public and mutable; both matchers read it on every call, so changing it changes
            /// which registers match.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel obj;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ModelHolder()
            {
                TriggerInit();
            }

            /// <summary>
            /// Trace: NumericCharModel goes to NormalData, then to ReadAddress, then to RecipeId,
            /// and that id is compared with the register key Id. If the ids differ the result is
            /// false without checking the type. If they match, the key is read again and the result
            /// is true only when RegisterType is WordIndex. A null NormalData or ReadAddress throws
            /// NullReferenceException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchReadRegister(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x)
            {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey formulaRegisterKey = GetRegisterKey(x);

                if (!GuidEquals(formulaRegisterKey.Id, GetRecipeId(GetReadAddress(GetNormalData(this.obj)))))
                {
                    return false;
                }

                // The key is fetched a second time rather than reused, so the type check uses a
                // fresh read of x.Key.
                formulaRegisterKey = GetRegisterKey(x);
                return formulaRegisterKey.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.WordIndex;
            }

            /// <summary>
            /// Has the same body as MatchReadRegister and also compares against ReadAddress, not a
            /// scan address. Editing one of the two does not change the other.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchScanRegister(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x)
            {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey formulaRegisterKey = GetRegisterKey(x);

                if (!GuidEquals(formulaRegisterKey.Id, GetRecipeId(GetReadAddress(GetNormalData(this.obj)))))
                {
                    return false;
                }

                formulaRegisterKey = GetRegisterKey(x);
                return formulaRegisterKey.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.WordIndex;
            }

            /// <summary>
            /// The runtime runs this once, before the first instance is created or a static member
            /// is used, so EnsureHooked happens ahead of the instance constructor's Warmup.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static ModelHolder()
            {
                TriggerStaticInit();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void TriggerInit()
            {
                Startup.StartupHelper.Warmup();
            }

            /// <summary>
            /// A null register throws NullReferenceException when Key is read.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey GetRegisterKey(object obj)
            {
                return ((FenviDor.Hmi.FormulaLibrary.IFormulaRegister)obj).Key;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNormalData(object obj)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel)obj).NormalData;
            }

            /// <summary>
            /// Returns ReadAddress as object. GetRecipeId then casts it to AddressData, so an
            /// address of another type throws InvalidCastException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetReadAddress(object obj)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData)obj).ReadAddress;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Guid GetRecipeId(object obj)
            {
                return ((FenviDor.Hmi.Models.Address.AddressData)obj).RecipeId;
            }

            /// <summary>
            /// Compares two Guid values by value with the == operator.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool GuidEquals(System.Guid objA, System.Guid objB)
            {
                return objA == objB;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void TriggerStaticInit()
            {
                EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
            }
        }

        /// <summary>
        /// Holds a single shared Instance and seven static device-predicate slots, together with
        /// seven IsDeviceTypeSix methods whose signature matches Func&lt;IDevice, bool&gt;.
        /// </summary>
        [System.Serializable]
        private sealed class DelegateCache
        {
            /// <summary>
            /// Assigned once, at the end of the static constructor, and readonly afterwards.
            /// </summary>
            public static readonly ComponentConverter.DelegateCache Instance;

            /// <summary>
            /// This slot and the six below are public static and not readonly, so any code that can
            /// reach them can replace them at any time.
            /// </summary>
            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceFilter1;

            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceFilter2;

            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceFilter3;

            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceFilter4;

            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceFilter5;

            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceFilter6;

            public static System.Func<FenviDor.Hmi.Device.IDevice, bool> DeviceFilter7;

            /// <summary>
            /// Order: EnsureHooked runs first, then Warmup, and then Instance is created. The
            /// instance constructor calls Warmup again, so during type initialisation Warmup runs
            /// twice and has to tolerate being called again.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static DelegateCache()
            {
                RunConfigurationInit();
                RunRegistrationInit();
                // Created last, so both initialisation calls have already finished when the
                // constructor runs.
                Instance = new ComponentConverter.DelegateCache();
            }

            /// <summary>
            /// Every instance, including the shared Instance, calls RunRegistrationInit when it is
            /// created.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public DelegateCache()
            {
                RunRegistrationInit();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDeviceTypeSix1(FenviDor.Hmi.Device.IDevice x)
            {
                // A device passes only when its DeviceType is exactly Recipe (6). The seven IsDeviceTypeSix
                // methods all use this same test, so a change to it has to be repeated in each of
                // them.
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDeviceTypeSix2(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDeviceTypeSix3(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDeviceTypeSix4(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDeviceTypeSix5(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDeviceTypeSix6(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDeviceTypeSix7(FenviDor.Hmi.Device.IDevice x)
            {
                return GetDeviceType(x) == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe;
            }

            /// <summary>
            /// Runs EmbeddedResourceLoader.EnsureHooked and is called only from the static
            /// constructor.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RunConfigurationInit()
            {
                EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
            }

            /// <summary>
            /// Runs StartupHelper.Warmup and is called from both the static and the instance
            /// constructor.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RunRegistrationInit()
            {
                Startup.StartupHelper.Warmup();
            }

            /// <summary>
            /// A null device throws NullReferenceException when DeviceType is read, so the
            /// IsDeviceTypeSix checks do not accept null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static FenviDor.Hmi.Device.Configuration.DeviceType GetDeviceType(object obj)
            {
                return ((FenviDor.Hmi.Device.IDevice)obj).DeviceType;
            }
        }

        private sealed partial class BuildContext
        {
            /// <summary>
            /// Starts as null; MatchesRegisterEntry dereferences it through GetNormalData, so it
            /// must be set first.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel obj;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public BuildContext()
            {
                // Dependencies are initialised first, and obj stays unset
                // until the caller assigns it.
                InitializeDependencies();
            }

            /// <summary>
            /// Calls the same Warmup as ModelHolder.TriggerInit and
            /// DelegateCache.RunRegistrationInit.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeDependencies()
            {
                Startup.StartupHelper.Warmup();
            }

            /// <summary>
            /// Mirrors the ModelHolder matchers but follows the model's WriteAddress. A register
            /// counts as a match only when its key Id equals that address's RecipeId and its type
            /// is WordIndex.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesRegisterEntry(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x)
            {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey formulaRegisterKey = GetRegisterKey(x);

                // For a model whose read and write addresses carry different RecipeIds, a
                // WordIndex register keyed to the write id gives true here and false from
                // ModelHolder.MatchReadRegister on the same model.
                if (!GuidEquals(formulaRegisterKey.Id, GetRecipeId(GetWriteAddress(GetNormalData(this.obj)))))
                {
                    return false;
                }

                // As in ModelHolder, the key is read again, and the type test uses that second
                // read.
                formulaRegisterKey = GetRegisterKey(x);
                return formulaRegisterKey.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.WordIndex;
            }
        }
    }
}
