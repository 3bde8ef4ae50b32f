/*
 * Gives callers that hold values only as object a set of typed reads, writes and forwarding calls
 * over recipe, formula, address, font and display models. Each accessor casts its first argument
 * to one concrete type or interface and touches one property, or passes its arguments unchanged to
 * a builder or mapper in another class. Getters on ReciptGroupDataInfoDto pair with setters on
 * FormulaDataModel, and getters on FormulaDataModel pair with setters on RecipeItemSettingData and
 * NumericLimitData, so settings can be copied field by field down that chain. No state is kept
 * between calls, and NoInlining keeps each accessor a separate call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Formula;
using FenviDor.HMI.Formula;
using DataType = FenviDor.Hmi.DataType;

namespace ComponentAccessors
{
    internal static partial class BindingAccessors
    {
        /// <summary>
        /// Counts through ICollection&lt;EvtDatInf&gt;, so the argument must implement that exact
        /// generic interface; a List&lt;EvtDatInf&gt; passes, while a collection of any other
        /// element type fails the cast with InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCollectionCount(object a)
        {
            return ((ICollection<EvtDatInf>) a).Count;
        }
        
        /// <summary>
        /// Like every cast here, an argument of the wrong type throws InvalidCastException at the
        /// cast, and a null argument throws NullReferenceException when the property is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetClickEdit(object a)
        {
            return ((ShowModelData) a).ClickEdit;
        }

        /// <summary>
        /// The address comes back typed as object, so a caller must cast it again before using any
        /// of its members.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSourceAddress(object a)
        {
            return ((RecipeNormalData) a).DataSourceAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsFormula(object a)
        {
            return ((AddressData) a).IsFormula;
        }

        /// <summary>
        /// RecipeId is a Guid and is returned as a value, not boxed, so callers can compare it
        /// without unboxing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetRecipeId(object a)
        {
            return ((AddressData) a).RecipeId;
        }

        /// <summary>
        /// Reads through the IFormulaInfo interface, so any class implementing it is accepted
        /// rather than one concrete model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataProperty(object a)
        {
            return ((IFormulaInfo) a).DataProperty;
        }

        /// <summary>
        /// DisContinNumber and CommandOperationAddress are both read from FormulaDataPropertyInfo;
        /// the object result of GetDataProperty has to be that type to be passed to either.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDisContinNumber(object a)
        {
            return ((FormulaDataPropertyInfo) a).DisContinNumber;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCommandOperationAddress(object a)
        {
            return ((FormulaDataPropertyInfo) a).CommandOperationAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsEnterAddress(object a)
        {
            return ((RecipeNormalData) a).IsEnterAddress;
        }

        /// <summary>
        /// No lookup by index happens here: the int goes straight to ValueConverter2.ToVarFromInt32
        /// and its result is returned as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveByIndex(int a)
        {
            return 
                (VarConversion.ValueConverter2.ToVarFromInt32(
                     a)
                );
        }

        /// <summary>
        /// Adds no checks of its own; both arguments reach ApplyItemFlags in the same order, so its
        /// behaviour on null or mismatched input is entirely that of ApplyItemFlags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AssignValue(
            object a, 
            object b
        )
        {
            ApplyItemFlags(
                a, 
                b
            );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRowSpacing(object a)
        {
            return ((RecipeCommonSettingData) a).RowSpacing;
        }

        /// <summary>
        /// Forwards all three arguments, in order, to AddLocalizedFonts; nothing is returned, so
        /// any effect shows only through the objects passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DispatchCall(
            object a, 
            object b, 
            object c
        )
        {
            AddLocalizedFonts(
                a, 
                b, 
                c
            );
        }

        /// <summary>
        /// Returns whatever BuildListItemOffsets produces, typed as object, with the three
        /// arguments passed in unchanged order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchCallResult(
            object a, 
            object b, 
            object c
        )
        {
            return 
                (BuildListItemOffsets(
                     a, 
                     b, 
                     c
                )
                );
        }

        /// <summary>
        /// The drawing is returned as object; GetPrintSettingInfo casts its argument to
        /// TableDrawingModel, so a drawing fed to it must be of that type or the cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableDrawing(object a)
        {
            return ((RecipeDisplayModel) a).TableDrawing;
        }

        /// <summary>
        /// Despite the name, nothing is resolved here; both arguments go unchanged to
        /// TableStyleBuilder.BuildTableStyle and its result is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolvePair(
            object a, 
            object b
        )
        {
            return 
                (TableStyling.TableStyleBuilder.BuildTableStyle(
                     a, 
                     b
                 )
                );
        }

        /// <summary>
        /// No comparison is done in this method; the int returned is exactly the result of
        /// CountRecipeItems for the two arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CompareValues(
            object a, 
            object b
        )
        {
            return 
                CountRecipeItems(
                    a, 
                    b
                );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGuiExport(object a)
        {
            return ((RecipeQueryData) a).GuiExport;
        }

        /// <summary>
        /// Hands both arguments to GuiExportMapper.BuildCsvConfigFromContext and returns the CSV
        /// configuration it builds, typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeKeyed(
            object a, 
            object b
        )
        {
            return 
                (Db2CsvExportSettings.GuiExportMapper.BuildCsvConfigFromContext(
                     a, 
                     b
                 )
                );
        }

        /// <summary>
        /// Chains with IsPrintingEnabled: the object returned here must be a PrinttingSettingModel
        /// to be read for UsePrintting there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrintSettingInfo(object a)
        {
            return ((TableDrawingModel) a).PrinttingSettingInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPrintingEnabled(object a)
        {
            return ((PrinttingSettingModel) a).UsePrintting;
        }

        /// <summary>
        /// No vector arithmetic happens here; the System.Windows.Vector is a struct and is passed
        /// by value to PrintInfoBuilder.BuildPrintInfo along with the other two arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ApplyVectorOffset(
            object a, 
            object b, 
            System.Windows.Vector c
        )
        {
            return 
                (PrintLayout.PrintInfoBuilder.BuildPrintInfo(
                     a, 
                     b, 
                     c
                 )
                );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseMode(object a)
        {
            return ((RecipeNormalData) a).BrowseMode;
        }

        /// <summary>
        /// Forwards the three arguments unchanged to BrowseModeMapper.ApplyBrowseModeLayout and
        /// returns nothing, so results appear only as changes to the passed objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExecuteAction(
            object a, 
            object b, 
            object c
        )
        {
            BrowseModeAccess.BrowseModeMapper.ApplyBrowseModeLayout(
                a, 
                b, 
                c
            );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCellFocusColor(object a)
        {
            return ((ShowModelData) a).CellFocusColor;
        }

        /// <summary>
        /// The string cast accepts null, so a null argument returns true, as does an empty string;
        /// a one-character string returns false, and a non-string argument throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEmptyText(object a)
        {
            return 
                string.IsNullOrEmpty(
                    (string) a
                );
        }

        /// <summary>
        /// The value is cast to string before it is stored, so null is stored as null and any
        /// non-string value throws instead of being converted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCellFocusColor(
            object a, 
            object b
        )
        {
            ((ShowModelData) a).CellFocusColor = (string) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCharacterFocusColor(object a)
        {
            return ((ShowModelData) a).CharacterFocusColor;
        }

        /// <summary>
        /// Same rule as SetCellFocusColor: only a string or null can be stored; no conversion from
        /// other types is tried.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCharacterFocusColor(
            object a, 
            object b
        )
        {
            ((ShowModelData) a).CharacterFocusColor = (string) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecipeItemSettingList(object a)
        {
            return ((RecipeSettingData) a).RecipeItemSettingList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSearchAddress(object a)
        {
            return ((GuiQueryData) a).SearchAddress;
        }

        /// <summary>
        /// Takes the DataType enum directly, so no cast can fail here; the answer is whatever
        /// AddressRawData.IsDoubleWordType gives for that value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDoubleWordType(DataType a)
        {
            return 
                AddressRawData.IsDoubleWordType(
                    a
                );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNormalInfo(object a)
        {
            return ((FormulaModel) a).NormalInfo;
        }

        /// <summary>
        /// Reads from FormulaNormalModel, the type that the object returned by GetNormalInfo must
        /// have to be passed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFormulaLength(object a)
        {
            return ((FormulaNormalModel) a).FormulaLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetOccupiedWord(object a)
        {
            return ((AddressData) a).OccupiedWord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAddressLength(object a)
        {
            return ((AddressData) a).AddressLength;
        }

        /// <summary>
        /// Stores the int as given; this method does no range check, so zero or negative word
        /// counts pass through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOccupiedWord(
            object a, 
            int b
        )
        {
            ((AddressData) a).OccupiedWord = b;
        }

        /// <summary>
        /// Like SetOccupiedWord, the length is written without validation and without touching
        /// OccupiedWord, so keeping the two consistent is up to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAddressLength(
            object a, 
            int b
        )
        {
            ((AddressData) a).AddressLength = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormulaDataInfo(object a)
        {
            return ((FormulaModel) a).FormulaDataInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsDataGroup(object a)
        {
            return ((FormulaDataModel) a).IsDataGroup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetGroupId(object a)
        {
            return ((ReciptGroupDataInfoDto) a).Id;
        }

        /// <summary>
        /// Writes the Guid read by GetGroupId into FormulaDataModel.Id; a Guid is a value, so the
        /// two objects do not share it afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaGroupId(object a, Guid b)
        {
            ((FormulaDataModel) a).Id = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroupName(object a)
        {
            return ((ReciptGroupDataInfoDto) a).Name;
        }

        /// <summary>
        /// The name must be a string or null; it is stored by reference without trimming or checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaGroupName(
            object a, 
            object b
        )
        {
            ((FormulaDataModel) a).Name = (string) b;
        }

        /// <summary>
        /// The group's data type arrives as a DataTypeDto, not a DataType, so it cannot go straight
        /// into SetFormulaDataType; ConvertToDataType has to sit between the two calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Models.HMI.DataTypeDto GetDataTypeDto(
            object a
        )
        {
            return ((ReciptGroupDataInfoDto) a).DataType;
        }

        /// <summary>
        /// Maps a DataTypeDto to the model DataType through DataTypeExtension.FromDto; what it does
        /// with a value it does not know is up to FromDto.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType ConvertToDataType(
            FenviDor.Models.HMI.DataTypeDto a
        )
        {
            return 
                DataTypeExtension.FromDto(
                    a
                );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaDataType(
            object a, 
            DataType b
        )
        {
            ((FormulaDataModel) a).DataType = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetGroupIsLeadZero(object a)
        {
            return ((ReciptGroupDataInfoDto) a).IsLeadZero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaIsLeadZero(
            object a, 
            bool b
        )
        {
            ((FormulaDataModel) a).IsLeadZero = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetGroupDecimalPlace(object a)
        {
            return ((ReciptGroupDataInfoDto) a).DecimalPlace;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaDecimalPlace(
            object a, 
            int b
        )
        {
            ((FormulaDataModel) a).DecimalPlace = b;
        }

        /// <summary>
        /// Reads the IntergerPlace member of the DTO; SetFormulaIntegerPlace writes the member of
        /// the same name on FormulaDataModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetGroupIntegerPlace(object a)
        {
            return ((ReciptGroupDataInfoDto) a).IntergerPlace;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaIntegerPlace(
            object a, 
            int b
        )
        {
            ((FormulaDataModel) a).IntergerPlace = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetGroupIsNumericalLimit(object a)
        {
            return ((ReciptGroupDataInfoDto) a).IsNumericalLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaIsNumericalLimit(
            object a, 
            bool b
        )
        {
            ((FormulaDataModel) a).IsNumericalLimit = b;
        }

        /// <summary>
        /// The minimum comes back as object; SetFormulaMinLimit casts it to VariableData, so a
        /// value of any other type throws there while null is stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroupMinLimit(object a)
        {
            return ((ReciptGroupDataInfoDto) a).MinLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaMinLimit(
            object a, 
            object b
        )
        {
            ((FormulaDataModel) a).MinLimit = (VariableData) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroupMaxLimit(object a)
        {
            return ((ReciptGroupDataInfoDto) a).MaxLimit;
        }

        /// <summary>
        /// Same VariableData cast as SetFormulaMinLimit; the limit object is stored by reference,
        /// so both models then point at the same VariableData instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormulaMaxLimit(
            object a, 
            object b
        )
        {
            ((FormulaDataModel) a).MaxLimit = (VariableData) b;
        }

        /// <summary>
        /// The cast is to List&lt;FormulaDataModel&gt; itself, so an array or another IList of the
        /// same element type fails with InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFormulaDataCount(object a)
        {
            return ((List<FormulaDataModel>) a).Count;
        }

        /// <summary>
        /// Reads the IsUse flag of a RecipeItemSettingData; this method itself does not act on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUse(object a)
        {
            return ((RecipeItemSettingData) a).IsUse;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType GetFormulaDataType(object a)
        {
            return ((FormulaDataModel) a).DataType;
        }

        /// <summary>
        /// Together with the DecimalPlace, IntergerPlace and IsLeadZero setters below, copies a
        /// FormulaDataModel's format settings into a RecipeItemSettingData one field at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRecipeItemDataType(
            object a, 
            DataType b
        )
        {
            ((RecipeItemSettingData) a).DataType = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType GetRecipeItemDataType(object a)
        {
            return ((RecipeItemSettingData) a).DataType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFormulaDecimalPlace(object a)
        {
            return ((FormulaDataModel) a).DecimalPlace;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRecipeItemDecimalPlace(
            object a, 
            int b
        )
        {
            ((RecipeItemSettingData) a).DecimalPlace = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFormulaIntegerPlace(object a)
        {
            return ((FormulaDataModel) a).IntergerPlace;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRecipeItemIntegerPlace(
            object a, 
            int b
        )
        {
            ((RecipeItemSettingData) a).IntergerPlace = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetFormulaIsLeadZero(object a)
        {
            return ((FormulaDataModel) a).IsLeadZero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRecipeItemIsLeadZero(
            object a, 
            bool b
        )
        {
            ((RecipeItemSettingData) a).IsLeadZero = b;
        }

        /// <summary>
        /// Returned as object; SetNumericLimitMax, SetNumericLimitMin and SetNumericLimitUse cast
        /// their target to NumericLimitData, so this result must be that type to be filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumericLimit(object a)
        {
            return ((RecipeItemSettingData) a).NumericLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormulaMaxLimit(object a)
        {
            return ((FormulaDataModel) a).MaxLimit;
        }

        /// <summary>
        /// The limit is stored by reference, so after copying from a FormulaDataModel the formula
        /// and the limit share the same VariableData instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNumericLimitMax(
            object a, 
            object b
        )
        {
            ((NumericLimitData) a).MaxLimit = (VariableData) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormulaMinLimit(object a)
        {
            return ((FormulaDataModel) a).MinLimit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNumericLimitMin(
            object a, 
            object b
        )
        {
            ((NumericLimitData) a).MinLimit = (VariableData) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetFormulaIsNumericalLimit(object a)
        {
            return ((FormulaDataModel) a).IsNumericalLimit;
        }

        /// <summary>
        /// Copies IsNumericalLimit from a FormulaDataModel into the UseLimit member of
        /// NumericLimitData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNumericLimitUse(
            object a, 
            bool b
        )
        {
            ((NumericLimitData) a).UseLimit = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsListFontSameAsTitle(object a)
        {
            return ((RecipeCommonSettingData) a).IsListFontSameAsTitle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTitleFonts(object a)
        {
            return ((RecipeCommonSettingData) a).TitleFonts;
        }

        /// <summary>
        /// Returns the Font member of a LocalizedFontData; GetLocalizedFontValue reads the same
        /// member, so both give the same object for the same argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalizedFont(object a)
        {
            return ((LocalizedFontData) a).Font;
        }

        /// <summary>
        /// Reads the FontAlignment enum value from a NewFontData; it is returned as a value, not
        /// boxed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FontAlignment GetFontAlignment(object a)
        {
            return ((NewFontData) a).Alignment;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseUnicode(object a)
        {
            return ((RecipeCommonSettingData) a).IsUseUnicode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHighLowExchange(object a)
        {
            return ((RecipeCommonSettingData) a).IsHighLowExchange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsGbHighLowExchange(object a)
        {
            return ((RecipeCommonSettingData) a).IsGbHighLowExchange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetListFonts(object a)
        {
            return ((RecipeCommonSettingData) a).ListFonts;
        }

        /// <summary>
        /// Calls the non-generic MoveNext, so an IEnumerator&lt;T&gt; also works; true means
        /// Current now holds the next element and false means the sequence is finished.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveNextEnumerator(object a)
        {
            return ((IEnumerator) a).MoveNext();
        }

        /// <summary>
        /// Meant to follow MoveNextEnumerator once iteration ends; the cast needs IDisposable,
        /// which IEnumerator&lt;T&gt; implements but a plain non-generic IEnumerator may not, in
        /// which case it throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeEnumerator(object a)
        {
            ((IDisposable) a).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsShowTitle(object a)
        {
            return ((RecipeCommonSettingData) a).IsShowTitle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsColumnSpacingSame(object a)
        {
            return ((RecipeCommonSettingData) a).IsColumnSpacingSame;
        }

        /// <summary>
        /// Not a plain property read: it calls GetLanguageServiceInstance on a
        /// StudioServiceContainer and returns the service instance as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWrappedValue(object a)
        {
            return 
                (((DeviceHosting.StudioServiceContainer) a).GetLanguageServiceInstance()
                );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalizedFontValue(object a)
        {
            return ((LocalizedFontData) a).Font;
        }

        /// <summary>
        /// Hands both arguments to ReadonlyFontMapper.ToBuildFont and returns the font it builds,
        /// typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveEntry(
            object a, 
            object b
        )
        {
            return 
                (FontRecords.ReadonlyFontMapper.ToBuildFont(
                     a, 
                     b
                )
                );
        }

        /// <summary>
        /// Reads through the IReadonlyLanguageConfigItem interface, so any implementing language
        /// config item is accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageFont(object a)
        {
            return ((IReadonlyLanguageConfigItem) a).Font;
        }

        /// <summary>
        /// Reads the same FormulaDataInfo member as GetFormulaDataInfo, so the two return the same
        /// object for the same FormulaModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormulaDataInfoValue(object a)
        {
            return ((FormulaModel) a).FormulaDataInfo;
        }
    }
}
