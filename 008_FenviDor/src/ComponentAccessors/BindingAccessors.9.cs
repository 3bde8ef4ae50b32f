/*
 * Wraps single member reads, member writes and library calls in static methods that take plain
 * object arguments, cast each one to its concrete type and return the result, so callers pass
 * untyped values and get typed data back. The accessors cover recipe item settings, localized
 * language entries, record component info, title setting content, graphic positions and some
 * string and number conversion helpers. Every method is marked NoInlining, so the JIT keeps each
 * one as a separate call. BuildState, DisplayState and SettingState each hold one recipe model and
 * test whether a FormulaModel's Id equals that model's RecipeId. PredicateCache exposes one shared
 * Instance whose methods read a formula's Index or an item's IsUse flag.
 */
using System;
using System.Runtime.CompilerServices;

namespace ComponentAccessors
{
    internal static partial class BindingAccessors
    {
        
        /// <summary>
        /// A non-RecipeItemSettingData argument throws InvalidCastException at the cast, and a null
        /// argument throws NullReferenceException when the member is accessed. The same holds for
        /// every accessor below that casts before it reads or writes a member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetItemId(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(item)).Id;
        }
        
        /// <summary>
        /// Guid equality compares the full value, so two separately obtained Guids holding the same
        /// value are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreGuidsEqual(System.Guid left, System.Guid right)
        {
            return left == right;
        }
        
        /// <summary>
        /// Casts to RecipeCommonSettingData rather than to the RecipeItemSettingData that the item
        /// accessors use, so an item setting passed here throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLabelUsed(object setting)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData)(setting)).UseLabel;
        }
        
        /// <summary>
        /// Convert.ToString accepts only radix 2, 8, 10 or 16 and throws ArgumentException for any
        /// other radix. For bases other than 10, a negative value is written in two's complement,
        /// so -1 in base 2 gives thirty-two 1 digits. Base 16 output uses lowercase letters, so 255
        /// gives ff.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertToStringRadix(int value, int radix)
        {
            return System.Convert.ToString(value, radix);
        }
        
        /// <summary>
        /// The radix helpers can be chained: ConvertToStringRadix(10, 2) yields "1010", whose
        /// length here is 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text)
        {
            return ((string)(text)).Length;
        }
        
        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when startIndex or length is negative, or
        /// when their sum exceeds the string length. For "1010" with startIndex 1 and length 2 it
        /// returns "01".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object text, int startIndex, int length)
        {
            return ((string)(text)).Substring(startIndex, length);
        }
        
        /// <summary>
        /// With a radix of 2, 8, 10 or 16, Convert.ToUInt16 returns 0 for a null string and throws
        /// FormatException on digits that are invalid for the base. It throws OverflowException
        /// above 65535, so "01" in base 2 gives 1, while seventeen 1 digits in base 2 overflow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ParseUInt16Radix(object text, int radix)
        {
            return System.Convert.ToUInt16((string)(text), radix);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColumnSpacing(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(item)).ColumnSpacing;
        }
        
        /// <summary>
        /// The list comes back typed as object, so a caller must cast it to its real collection
        /// type before enumerating it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalizedLanguageList(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(item)).LocalizedLanguageList;
        }
        
        /// <summary>
        /// GetLanguageId and GetLocalizedText both cast to LocalizedLanguageData, so a single entry
        /// supplies both the numeric id and its text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLanguageId(object language)
        {
            return ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData)(language)).LanguageId;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalizedText(object language)
        {
            return ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData)(language)).Text;
        }
        
        /// <summary>
        /// Returns whatever GetTextLibService yields, typed as object. GetTranslatedString casts
        /// its library argument to TextLibrary2, so a result passed there must be of that type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadTextSource(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)(container)).GetTextLibService();
        }
        
        /// <summary>
        /// The TitleDescriptionId is a Guid, the key type that GetTranslatedString accepts for a
        /// TextLibrary2 lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetTitleDescriptionId(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(item)).TitleDescriptionId;
        }
        
        /// <summary>
        /// Delegates to TextLibrary2.GetTStr with the given id and returns its result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTranslatedString(object library, System.Guid id)
        {
            return ((TextLibraries.TextLibrary2)(library)).GetTStr(id);
        }
        
        /// <summary>
        /// Uses the same container cast as ReadTextSource but calls GetTextLibraryData instead of
        /// GetTextLibService.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadTextValue(object container)
        {
            return ((DeviceHosting.StudioServiceContainer)(container)).GetTextLibraryData();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontColor(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(item)).FontColor;
        }
        
        /// <summary>
        /// Passes the template to the ICSharpCode.Core StringParser.Parse method and returns its
        /// output. A non-string argument throws InvalidCastException at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseStringTemplate(object template)
        {
            return ICSharpCode.Core.StringParser.Parse((string)(template));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataItemName(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(item)).DataItemName;
        }
        
        /// <summary>
        /// The string == operator compares ordinally and treats two nulls as equal and null against
        /// non-null as unequal, so this method does not throw on null input, unlike StringEquals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringsEqual(object left, object right)
        {
            return (string)(left) == (string)(right);
        }
        
        /// <summary>
        /// Reads UniqueId from GraphicBaseModel, whereas GetX, GetY and GetHeight cast to
        /// GraphicsPositionBaseModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetUniqueId(object graphic)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicBaseModel)(graphic)).UniqueId;
        }
        
        /// <summary>
        /// Casts to the concrete List of RecordComponentInfo, so an array or another collection
        /// type throws InvalidCastException even when it holds the same elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetComponentInfoCount(object list)
        {
            return ((System.Collections.Generic.List<FenviDor.DBModel.RecordComponentInfo>)(list)).Count;
        }
        
        /// <summary>
        /// Enable, IsRecordChanges, Description, LanguageSN, WindowId and ComponentId are all read
        /// through the same RecordComponentInfo cast, so one info object can feed each of these
        /// accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsComponentEnabled(object info)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)(info)).Enable;
        }
        
        /// <summary>
        /// IsRecordOperation and OperationMsg both belong to ControlSettingsPropertyModel.
        /// OperationMsg is read through GetOperationMessage and written through
        /// SetOperationMessage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordOperation(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(settings)).IsRecordOperation;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordChanges(object info)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)(info)).IsRecordChanges;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTitleSettingType(object title, FenviDor.Hmi.TitleSettingType type)
        {
            ((FenviDor.Hmi.Models.TitleSettingModel)(title)).Type = type;
        }
        
        /// <summary>
        /// A null message passes the cast and is stored as null. Any type other than
        /// TitleSettingModel throws InvalidCastException before the assignment happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOperationMessage(object settings, object message)
        {
            ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(settings)).OperationMsg = ((FenviDor.Hmi.Models.TitleSettingModel)(message));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDescription(object info)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)(info)).Description;
        }
        
        /// <summary>
        /// LanguageSN is returned typed as object, whereas SetLanguageSerialNumber on
        /// TitleSettingContentModel takes an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageSerialNumber(object info)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)(info)).LanguageSN;
        }
        
        /// <summary>
        /// string.Equals compares ordinally like StringsEqual, but a null left argument throws
        /// NullReferenceException, while a null right argument simply gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object left, object right)
        {
            return ((string)(left)).Equals((string)(right));
        }
        
        /// <summary>
        /// int.Parse uses the current culture. It throws ArgumentNullException on null,
        /// FormatException on non-integer text and OverflowException outside the Int32 range, so
        /// "42" gives 42 and "2147483648" throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object text)
        {
            return int.Parse((string)(text));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowId(object info)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)(info)).WindowId;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComponentId(object info)
        {
            return ((FenviDor.DBModel.RecordComponentInfo)(info)).ComponentId;
        }
        
        /// <summary>
        /// Counts through the ICollection interface, so any collection of EvtDatItm is accepted,
        /// unlike GetComponentInfoCount, which requires a List.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetEventDataItemCount(object items)
        {
            return ((System.Collections.Generic.ICollection<FenviDor.Build.Common.Structs.EvtDatItm>)(items)).Count;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperationMessage(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)(settings)).OperationMsg;
        }
        
        /// <summary>
        /// SetLabelContent and SetFontInfo fill the same TitleSettingContentModel that this method
        /// writes the serial number into.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLanguageSerialNumber(object content, int serialNumber)
        {
            ((FenviDor.Hmi.Models.TitleSettingContentModel)(content)).LanguageSN = serialNumber;
        }
        
        /// <summary>
        /// The label is cast to string, so null is stored as null and a non-string throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLabelContent(object content, object label)
        {
            ((FenviDor.Hmi.Models.TitleSettingContentModel)(content)).LabelContent = (string)(label);
        }
        
        /// <summary>
        /// Returns the result of FontModel.Default() as object. SetFontInfo accepts that result
        /// because it casts the value back to FontModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDefaultFont()
        {
            return FenviDor.Hmi.Models.FontModel.Default();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFontInfo(object content, object font)
        {
            ((FenviDor.Hmi.Models.TitleSettingContentModel)(content)).FontInfo = ((FenviDor.Hmi.Models.FontModel)(font));
        }
        
        /// <summary>
        /// Calls Rso51pYFYf on the BuildContext and returns its result as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadProvidedValue(object context)
        {
            return ((BuildContexts.BuildContext)(context)).Rso51pYFYf();
        }
        
        /// <summary>
        /// Reads Exception.Message, which can be passed to LogError as the message together with
        /// the same exception object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object exception)
        {
            return ((System.Exception)(exception)).Message;
        }
        
        /// <summary>
        /// Passes the message unchanged, with the exception cast to Exception, to
        /// ILoggingService.Error. A third argument that is not an Exception throws
        /// InvalidCastException before anything is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogError(object logger, object message, object exception)
        {
            ((Torvoto.Services.ILoggingService)(logger)).Error(message, ((System.Exception)(exception)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetX(object graphic)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)(graphic)).X;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetHeight(object graphic)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)(graphic)).Height;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetY(object graphic)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsPositionBaseModel)(graphic)).Y;
        }
        
        /// <summary>
        /// Calls SaveTo on the AddressData and returns its result as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SaveAddressData(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData)(address)).SaveTo();
        }
        
        /// <summary>
        /// Passes all five arguments unchanged, in the same order, to ProcessSwitchCommand and
        /// returns its result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardCall(object first, object second, double x, double y, object last)
        {
            return ProcessSwitchCommand(first, second, x, y, last);
        }
        
        /// <summary>
        /// Makes the same StartupInitializer.kLjw4iIsCLsZtxc4lksN0j call that the nested types make
        /// from their static constructors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void TriggerBootstrap()
        {
            Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
        }

        private sealed partial class BuildState
        {

            /// <summary>
            /// MatchesRecipeId reads its RecipeSetting from this model. The field must be assigned
            /// first, because a null model makes GetRecipeSetting throw NullReferenceException.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel SourceModel;

            /// <summary>
            /// The static constructor has already run by the time this constructor runs, so on
            /// first construction StartupInitializer.kLjw4iIsCLsZtxc4lksN0j precedes
            /// Bootstrapper.T4Z4e2szQkA05. After that, TnEso39sRFTnsexb833x receives the new
            /// instance.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BuildState()
            {
                RunModuleInitialize();
                TnEso39sRFTnsexb833x(this);
            }

            /// <summary>
            /// The runtime runs a static constructor once per type, before the first instance is
            /// created or any static member is used.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static BuildState()
            {
                RunModuleTeardown();
            }

            /// <summary>
            /// Reads the formula's Id, then the RecipeId from the model's RecipeSetting cast to
            /// RecipeSettingData. A RecipeSetting of another type throws InvalidCastException. An
            /// unset RecipeId returns false, so an unconfigured recipe matches no formula.
            /// Otherwise the two Guids are compared by value.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesRecipeId(FenviDor.Hmi.Models.Formula.FormulaModel formula)
            {
                System.Guid formulaId = GetFormulaId3(formula);
                System.Nullable<System.Guid> recipeId = ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData)(GetRecipeSetting(SourceModel))).RecipeId;
                if (!recipeId.HasValue)
                {
                    return false;
                }

                return IsSameGuid(formulaId, recipeId.GetValueOrDefault());
            }

            /// <summary>
            /// The body only calls StartupInitializer.kLjw4iIsCLsZtxc4lksN0j, the same call made by
            /// RunModuleCleanup, RunModuleUnload and RunModuleShutdown.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunModuleTeardown()
            {
                Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
            }

            /// <summary>
            /// Calls Bootstrapper.T4Z4e2szQkA05, the same call made by RunModuleSetup,
            /// RunModuleLoad and RunBootstrap.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunModuleInitialize()
            {
                Startup2.Bootstrapper.T4Z4e2szQkA05();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.Guid GetFormulaId3(object formula)
            {
                return ((FenviDor.Hmi.Models.Formula.FormulaModel)(formula)).Id;
            }

            /// <summary>
            /// Returns RecipeSetting typed as object, which MatchesRecipeId casts to
            /// RecipeSettingData to reach RecipeId.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetRecipeSetting(object display)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel)(display)).RecipeSetting;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsSameGuid(System.Guid left, System.Guid right)
            {
                return left == right;
            }
        }

        [Serializable]
        private sealed partial class PredicateCache
        {

            /// <summary>
            /// The instance is created by the static constructor and is readonly, so it cannot be
            /// replaced after the type is initialized.
            /// </summary>
            public static readonly BindingAccessors.PredicateCache Instance;

            /// <summary>
            /// These static delegate fields are shared by the whole type. Their signatures match
            /// GetFormulaIndex, IsItemInUse and IsItemInUseForFilter, so those methods on Instance
            /// can be bound to them.
            /// </summary>
            public static System.Func<FenviDor.Hmi.Models.Formula.FormulaModel, int> FormulaIndexSelector;

            public static System.Func<FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData, bool> ItemEnabledPredicate;

            public static System.Func<FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData, bool> ItemUsedPredicate;

            /// <summary>
            /// RunModuleShutdown and RunBootstrap run before Instance is created, and the
            /// constructor then calls RunBootstrap again. As a result, the first use of the type
            /// calls Bootstrapper.T4Z4e2szQkA05 twice.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            static PredicateCache()
            {
                RunModuleShutdown();
                RunBootstrap();
                Instance = new BindingAccessors.PredicateCache();
            }

            /// <summary>
            /// Calls RunBootstrap, then passes the new instance to ANhEZ59sO0sGsbkAKRKk.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public PredicateCache()
            {
                RunBootstrap();
                ANhEZ59sO0sGsbkAKRKk(this);
            }

            /// <summary>
            /// Returns the formula's Index, which fits the FormulaModel-to-int shape of
            /// FormulaIndexSelector.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int GetFormulaIndex(FenviDor.Hmi.Models.Formula.FormulaModel formula)
            {
                return GetFormulaIndexValue(formula);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsItemInUse(FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData item)
            {
                return GetIsItemUse(item);
            }

            /// <summary>
            /// Reads the same IsUse flag as IsItemInUse, so both item predicates give identical
            /// results for any item.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsItemInUseForFilter(FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData item)
            {
                return GetIsItemUse(item);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunModuleShutdown()
            {
                Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunBootstrap()
            {
                Startup2.Bootstrapper.T4Z4e2szQkA05();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetFormulaIndexValue(object formula)
            {
                return ((FenviDor.Hmi.Models.Formula.FormulaModel)(formula)).Index;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool GetIsItemUse(object item)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData)(item)).IsUse;
            }
        }

        private sealed partial class DisplayState
        {

            /// <summary>
            /// MatchesFormulaId reads from this model. A null Display makes GetRecipeSettingValue
            /// throw NullReferenceException.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel Display;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DisplayState()
            {
                RunModuleSetup();
                zLmNgb9slPwOCb7c0ubb(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static DisplayState()
            {
                RunModuleCleanup();
            }

            /// <summary>
            /// Performs the same test as BuildState.MatchesRecipeId, reaching RecipeId through the
            /// Display field. An unset RecipeId yields false; otherwise the formula's Id must equal
            /// it exactly.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesFormulaId(FenviDor.Hmi.Models.Formula.FormulaModel formula)
            {
                System.Guid formulaId = GetFormulaIdValue(formula);
                System.Nullable<System.Guid> recipeId = ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData)(GetRecipeSettingValue(Display))).RecipeId;
                if (!recipeId.HasValue)
                {
                    return false;
                }

                return AreFormulaRecipesEqual(formulaId, recipeId.GetValueOrDefault());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunModuleCleanup()
            {
                Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunModuleSetup()
            {
                Startup2.Bootstrapper.T4Z4e2szQkA05();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.Guid GetFormulaIdValue(object formula)
            {
                return ((FenviDor.Hmi.Models.Formula.FormulaModel)(formula)).Id;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetRecipeSettingValue(object display)
            {
                return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel)(display)).RecipeSetting;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AreFormulaRecipesEqual(System.Guid left, System.Guid right)
            {
                return left == right;
            }
        }

        private sealed partial class SettingState
        {

            /// <summary>
            /// Holds the RecipeSettingData directly, so MatchesStoredRecipe reads RecipeId without
            /// a display model or a cast.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData Setting;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public SettingState()
            {
                RunModuleLoad();
                GGjmIG9skquts8F97BG4(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static SettingState()
            {
                RunModuleUnload();
            }

            /// <summary>
            /// Works like the other two match methods but reads Setting.RecipeId directly. A null
            /// Setting throws NullReferenceException, an unset RecipeId returns false, and a set
            /// RecipeId must equal the formula's Id.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesStoredRecipe(FenviDor.Hmi.Models.Formula.FormulaModel formula)
            {
                System.Guid formulaId = GetFormulaIdOf(formula);
                System.Nullable<System.Guid> recipeId = Setting.RecipeId;
                if (!recipeId.HasValue)
                {
                    return false;
                }

                return AreStoredRecipesEqual(formulaId, recipeId.GetValueOrDefault());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunModuleUnload()
            {
                Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunModuleLoad()
            {
                Startup2.Bootstrapper.T4Z4e2szQkA05();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.Guid GetFormulaIdOf(object formula)
            {
                return ((FenviDor.Hmi.Models.Formula.FormulaModel)(formula)).Id;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AreStoredRecipesEqual(System.Guid left, System.Guid right)
            {
                return left == right;
            }
        }

        private sealed partial class ItemState
        {

            /// <summary>
            /// Public field with no accessor logic, so readers get the stored RecipeItemSettingData
            /// as it is, null included.
            /// </summary>
            public FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData recipeDataItem;
        }
    }
}
