/*
 * Wraps property reads and writes, plus a few static calls, in methods that take and return plain
 * object, so callers can work with recipe, formula, address, font and print models without naming
 * their types. Each accessor casts its argument to one concrete type or interface where it is
 * used, so a wrong runtime type throws InvalidCastException inside the accessor. The
 * ReciptGroupDataInfoDto getters, FormulaDataModel setters and getters, and RecipeItemSettingData
 * and NumericLimitData setters line up so a caller can copy group fields onto a formula data model
 * and from there onto a recipe item and its limit. The remaining members pass their arguments
 * unchanged to builders and mappers and return what those produce.
 */
namespace Accessors {
    using System;

    internal static partial class ModelAccessors
    {
        /// <summary>
        /// Passes all six arguments to BuildCondCtrl in the same order and returns its result
        /// untouched; nothing is checked or converted here.
        /// </summary>
        internal static object ForwardCall(object first, object second, object third, object fourth, object fifth, object sixth)
        {
            return ComputeHelpers.ControlSettingsBuilder.BuildCondCtrl(first, second, third, fourth, fifth, sixth);
        }

        /// <summary>
        /// Casts to the ICollection&lt;EvtDatInf&gt; interface rather than a concrete list, so any
        /// implementing collection, a List or an array, gives its Count.
        /// </summary>
        internal static int GetEvtDatCount(object collection)
        {
            return ((System.Collections.Generic.ICollection<FenviDor.Build.Common.Structs.EvtDatInf>) collection).Count;
        }

        internal static bool GetClickEdit(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.ShowModelData) data).ClickEdit;
        }

        /// <summary>
        /// The address comes back typed as object, so the caller has no compile-time type for it
        /// and must recast before using its members.
        /// </summary>
        internal static object GetDataSourceAddress(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData.RecipeNormalData) data).DataSourceAddress;
        }

        /// <summary>
        /// IsFormula and RecipeId are read through separate casts to AddressData, so the same
        /// argument must be an AddressData on every call.
        /// </summary>
        internal static bool GetIsFormula(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) address).IsFormula;
        }

        internal static Guid GetRecipeId(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) address).RecipeId;
        }

        /// <summary>
        /// Reads through the IFormulaInfo interface, so any type implementing it is accepted.
        /// </summary>
        internal static object GetFormulaDataProperty(object info)
        {
            return ((FenviDor.Hmi.FormulaLibrary.IFormulaInfo) info).DataProperty;
        }

        /// <summary>
        /// This cast and the one in GetCommandOperationAddress need a FormulaDataPropertyInfo, so
        /// the value from GetFormulaDataProperty fits only if its runtime type is that class or
        /// derives from it.
        /// </summary>
        internal static int GetDisContinNumber(object info)
        {
            return ((FenviDor.HMI.Formula.FormulaDataPropertyInfo) info).DisContinNumber;
        }

        internal static object GetCommandOperationAddress(object info)
        {
            return ((FenviDor.HMI.Formula.FormulaDataPropertyInfo) info).CommandOperationAddress;
        }

        internal static bool GetIsEnterAddress(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData.RecipeNormalData) data).IsEnterAddress;
        }

        /// <summary>
        /// Converts the index through VarFactory.IntToVar and returns the result as object; no
        /// bounds are checked on the index in this method.
        /// </summary>
        internal static object ResolveByIndex(int index)
        {
            return Torvoto.Encoding.Conversion.VarFactory.IntToVar(index);
        }

        /// <summary>
        /// Forwards both arguments to ApplyFlags in the same order; with no return value, any
        /// effect is on the arguments or on state ApplyFlags reaches.
        /// </summary>
        internal static void ForwardPair(object first, object second)
        {
            ApplyFlags(first, second);
        }

        internal static int GetRowSpacing(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).RowSpacing;
        }

        /// <summary>
        /// Forwards the three arguments to AddLocalizedFonts in order and returns nothing.
        /// </summary>
        internal static void ForwardTriple(object first, object second, object third)
        {
            AddLocalizedFonts(first, second, third);
        }

        /// <summary>
        /// Returns whatever ResolveTripleCore gives for the same three arguments, unchanged.
        /// </summary>
        internal static object ResolveTriple(object first, object second, object third)
        {
            return ResolveTripleCore(first, second, third);
        }

        internal static object GetTableDrawing(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel) model).TableDrawing;
        }

        /// <summary>
        /// Delegates to TableDrawingConverter.CreateTableInfo with the pair in order and returns
        /// the table info it builds.
        /// </summary>
        internal static object ResolveWithArgs(object first, object second)
        {
            return TableRendering.TableDrawingConverter.CreateTableInfo(first, second);
        }

        /// <summary>
        /// Returns the int produced by CountRecipeItems for the same pair, unchanged.
        /// </summary>
        internal static int CompareWithPair(object first, object second)
        {
            return CountRecipeItems(first, second);
        }

        internal static object GetGuiExport(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.Query.RecipeQueryData) data).GuiExport;
        }

        /// <summary>
        /// Delegates to ExportSettingsBuilder.BuildCsvExport with the pair in order.
        /// </summary>
        internal static object ResolvePair(object first, object second)
        {
            return Db2CsvExportSettings.ExportSettingsBuilder.BuildCsvExport(first, second);
        }

        /// <summary>
        /// Reads PrinttingSettingInfo from a TableDrawingModel; GetUsePrintting expects a
        /// PrinttingSettingModel, so the two chain only when the property holds one.
        /// </summary>
        internal static object GetPrintingSettingInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.TableDrawingModel) model).PrinttingSettingInfo;
        }

        internal static bool GetUsePrintting(object model)
        {
            return ((FenviDor.Hmi.Models.PrinttingSettingModel) model).UsePrintting;
        }

        /// <summary>
        /// System.Windows.Vector is a value type, so the offset is copied into the call;
        /// BuildListPrint receives it after the two object arguments.
        /// </summary>
        internal static object ForwardWithVector(object first, object second, System.Windows.Vector offset)
        {
            return PrintLayout.PrintSettingsMapper.BuildListPrint(first, second, offset);
        }

        internal static object GetBrowseMode(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData.RecipeNormalData) data).BrowseMode;
        }

        /// <summary>
        /// ApplyBrowseMode returns nothing, so this accessor reports no outcome to its caller.
        /// </summary>
        internal static void ApplyTriple(object first, object second, object third)
        {
            BrowseModeSync.BrowseModeMapper.ApplyBrowseMode(first, second, third);
        }

        internal static object GetCellFocusColor(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.ShowModelData) data).CellFocusColor;
        }

        /// <summary>
        /// The (string) cast lets null through and string.IsNullOrEmpty treats null like "", so
        /// both give true; a non-string argument throws InvalidCastException before the check runs.
        /// </summary>
        internal static bool IsEmptyText(object text)
        {
            return string.IsNullOrEmpty((string) text);
        }

        /// <summary>
        /// The color is cast to string, so null is stored as null, while a non-string value throws
        /// and leaves CellFocusColor unchanged.
        /// </summary>
        internal static void SetCellFocusColor(object data, object color)
        {
            ((FenviDor.Hmi.Models.Components.Common.BrowserMode.ShowModelData) data).CellFocusColor = (string) color;
        }

        internal static object GetCharacterFocusColor(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.ShowModelData) data).CharacterFocusColor;
        }

        /// <summary>
        /// Same rule as SetCellFocusColor: null is stored, a non-string throws before
        /// CharacterFocusColor is assigned.
        /// </summary>
        internal static void SetCharacterFocusColor(object data, object color)
        {
            ((FenviDor.Hmi.Models.Components.Common.BrowserMode.ShowModelData) data).CharacterFocusColor = (string) color;
        }

        internal static object GetRecipeItemSettingList(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData) settings).RecipeItemSettingList;
        }

        internal static object GetSearchAddress(object data)
        {
            return ((FenviDor.Hmi.Models.Components.Common.GuiQuery.GuiQueryData) data).SearchAddress;
        }

        /// <summary>
        /// Takes the DataType enum directly, with no cast, and leaves the decision to
        /// AddressRawData.IsDoubleWordType.
        /// </summary>
        internal static bool IsDoubleWordType(FenviDor.Hmi.DataType dataType)
        {
            return FenviDor.Hmi.Models.Address.AddressRawData.IsDoubleWordType(dataType);
        }

        internal static object GetNormalInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaModel) model).NormalInfo;
        }

        internal static int GetFormulaLength(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaNormalModel) model).FormulaLength;
        }

        /// <summary>
        /// OccupiedWord and AddressLength each have a getter and a setter here; the setters pass
        /// any int, zero or negative included, straight to the property, so a read-modify-write
        /// takes two separate calls.
        /// </summary>
        internal static int GetOccupiedWord(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) address).OccupiedWord;
        }

        internal static int GetAddressLength(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) address).AddressLength;
        }

        internal static void SetOccupiedWord(object address, int value)
        {
            ((FenviDor.Hmi.Models.Address.AddressData) address).OccupiedWord = value;
        }

        internal static void SetAddressLength(object address, int value)
        {
            ((FenviDor.Hmi.Models.Address.AddressData) address).AddressLength = value;
        }

        internal static object GetFormulaDataInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaModel) model).FormulaDataInfo;
        }

        internal static bool GetIsDataGroup(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).IsDataGroup;
        }

        /// <summary>
        /// From here each ReciptGroupDataInfoDto getter has a matching FormulaDataModel setter for
        /// nine fields: Id, Name, DataType, IsLeadZero, DecimalPlace, IntergerPlace,
        /// IsNumericalLimit, MinLimit and MaxLimit.
        /// </summary>
        internal static Guid GetGroupId(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).Id;
        }

        internal static void SetModelId(object model, Guid value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).Id = value;
        }

        internal static object GetGroupName(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).Name;
        }

        /// <summary>
        /// Name is cast to string, so the value from GetGroupName must be a string or null,
        /// otherwise the assignment never happens.
        /// </summary>
        internal static void SetModelName(object model, object value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).Name = (string) value;
        }

        /// <summary>
        /// The DTO holds a DataTypeDto while FormulaDataModel.DataType is a DataType, so
        /// ConvertDataType bridges this getter and SetModelDataType.
        /// </summary>
        internal static FenviDor.Models.HMI.DataTypeDto GetGroupDataType(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).DataType;
        }

        /// <summary>
        /// Delegates to DataTypeExtension.FromDto; it is the only conversion among the group
        /// fields, the rest are assigned as read apart from the casts inside the setters.
        /// </summary>
        internal static FenviDor.Hmi.DataType ConvertDataType(FenviDor.Models.HMI.DataTypeDto dto)
        {
            return FenviDor.Hmi.DataTypeExtension.FromDto(dto);
        }

        internal static void SetModelDataType(object model, FenviDor.Hmi.DataType value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).DataType = value;
        }

        internal static bool GetGroupIsLeadZero(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).IsLeadZero;
        }

        internal static void SetModelIsLeadZero(object model, bool value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).IsLeadZero = value;
        }

        internal static int GetGroupDecimalPlace(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).DecimalPlace;
        }

        internal static void SetModelDecimalPlace(object model, int value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).DecimalPlace = value;
        }

        /// <summary>
        /// Both the DTO and the model spell this property IntergerPlace; only the accessor names
        /// use IntegerPlace.
        /// </summary>
        internal static int GetGroupIntegerPlace(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).IntergerPlace;
        }

        internal static void SetModelIntegerPlace(object model, int value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).IntergerPlace = value;
        }

        internal static bool GetGroupIsNumericalLimit(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).IsNumericalLimit;
        }

        internal static void SetModelIsNumericalLimit(object model, bool value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).IsNumericalLimit = value;
        }

        internal static object GetGroupMinLimit(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).MinLimit;
        }

        /// <summary>
        /// The setter casts to VariableData, so the value from GetGroupMinLimit must be a
        /// VariableData, a derived type, or null; anything else throws InvalidCastException.
        /// SetModelMaxLimit follows the same rule.
        /// </summary>
        internal static void SetModelMinLimit(object model, object value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).MinLimit = (FenviDor.Hmi.Models.Components.Common.Variable.VariableData) value;
        }

        internal static object GetGroupMaxLimit(object group)
        {
            return ((FenviDor.Hmi.Formula.ReciptGroupDataInfoDto) group).MaxLimit;
        }

        internal static void SetModelMaxLimit(object model, object value)
        {
            ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).MaxLimit = (FenviDor.Hmi.Models.Components.Common.Variable.VariableData) value;
        }

        /// <summary>
        /// Unlike GetEvtDatCount, this casts to the concrete List&lt;FormulaDataModel&gt;, so any
        /// other collection type fails the cast even if it holds the same items.
        /// </summary>
        internal static int GetModelListCount(object list)
        {
            return ((System.Collections.Generic.List<FenviDor.Hmi.Models.Formula.FormulaDataModel>) list).Count;
        }

        internal static bool GetItemIsUse(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData) item).IsUse;
        }

        /// <summary>
        /// From here FormulaDataModel getters for DataType, DecimalPlace, IntergerPlace and
        /// IsLeadZero each have a matching RecipeItemSettingData setter; the limit values go to
        /// NumericLimitData setters instead.
        /// </summary>
        internal static FenviDor.Hmi.DataType GetModelDataType(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).DataType;
        }

        internal static void SetItemDataType(object item, FenviDor.Hmi.DataType value)
        {
            ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData) item).DataType = value;
        }

        internal static FenviDor.Hmi.DataType GetItemDataType(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData) item).DataType;
        }

        internal static int GetModelDecimalPlace(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).DecimalPlace;
        }

        internal static void SetItemDecimalPlace(object item, int value)
        {
            ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData) item).DecimalPlace = value;
        }

        internal static int GetModelIntegerPlace(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).IntergerPlace;
        }

        internal static void SetItemIntegerPlace(object item, int value)
        {
            ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData) item).IntergerPlace = value;
        }

        internal static bool GetModelIsLeadZero(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).IsLeadZero;
        }

        internal static void SetItemIsLeadZero(object item, bool value)
        {
            ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData) item).IsLeadZero = value;
        }

        /// <summary>
        /// NumericLimit comes back as object; the three limit setters below cast their first
        /// argument to NumericLimitData, so this value fits them only if that is its runtime type.
        /// </summary>
        internal static object GetItemNumericLimit(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData) item).NumericLimit;
        }

        internal static object GetModelMaxLimit(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).MaxLimit;
        }

        /// <summary>
        /// Casts the value to VariableData, so the result of GetModelMaxLimit fits directly, and
        /// null is stored as null.
        /// </summary>
        internal static void SetNumericMaxLimit(object limit, object value)
        {
            ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData) limit).MaxLimit = (FenviDor.Hmi.Models.Components.Common.Variable.VariableData) value;
        }

        internal static object GetModelMinLimit(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).MinLimit;
        }

        internal static void SetNumericMinLimit(object limit, object value)
        {
            ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData) limit).MinLimit = (FenviDor.Hmi.Models.Components.Common.Variable.VariableData) value;
        }

        internal static bool GetModelIsNumericalLimit(object model)
        {
            return ((FenviDor.Hmi.Models.Formula.FormulaDataModel) model).IsNumericalLimit;
        }

        /// <summary>
        /// NumericLimitData names the flag UseLimit, while FormulaDataModel and the group DTO call
        /// it IsNumericalLimit.
        /// </summary>
        internal static void SetNumericUseLimit(object limit, bool value)
        {
            ((FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData) limit).UseLimit = value;
        }

        internal static bool GetIsListFontSameAsTitle(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).IsListFontSameAsTitle;
        }

        internal static object GetTitleFonts(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).TitleFonts;
        }

        /// <summary>
        /// Returns LocalizedFontData.Font as object; GetFontAlignment then casts its argument to
        /// NewFontData, so the two chain only when Font holds one.
        /// </summary>
        internal static object GetLocalizedFont(object font)
        {
            return ((FenviDor.Hmi.Models.Components.Common.LocalizedFont.LocalizedFontData) font).Font;
        }

        internal static FenviDor.Hmi.Font.FontAlignment GetFontAlignment(object font)
        {
            return ((FenviDor.Hmi.Models.Font.NewFontData) font).Alignment;
        }

        internal static bool GetIsUseUnicode(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).IsUseUnicode;
        }

        internal static bool GetIsHighLowExchange(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).IsHighLowExchange;
        }

        internal static bool GetIsGbHighLowExchange(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).IsGbHighLowExchange;
        }

        internal static object GetListFonts(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).ListFonts;
        }

        /// <summary>
        /// Uses the non-generic IEnumerator, so any enumerator works; MoveNext returns false once
        /// the sequence is exhausted.
        /// </summary>
        internal static bool AdvanceEnumerator(object enumerator)
        {
            return ((System.Collections.IEnumerator) enumerator).MoveNext();
        }

        /// <summary>
        /// Casting to IDisposable throws InvalidCastException for an object that does not implement
        /// it, and a null argument throws NullReferenceException at the Dispose call.
        /// </summary>
        internal static void DisposeResource(object resource)
        {
            ((IDisposable) resource).Dispose();
        }

        internal static bool GetIsShowTitle(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).IsShowTitle;
        }

        internal static bool GetIsColumnSpacingSame(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeCommonSettingData) settings).IsColumnSpacingSame;
        }

        /// <summary>
        /// Calls LanguageService() on the container each time rather than holding the result, and
        /// returns it as object.
        /// </summary>
        internal static object ReadSource(object container)
        {
            return ((BuildServices.HmiServiceContainer) container).LanguageService();
        }

        /// <summary>
        /// Reads the same LocalizedFontData.Font property as GetLocalizedFont, so the two return
        /// the same value for the same argument.
        /// </summary>
        internal static object GetLocalizedFontFace(object font)
        {
            return ((FenviDor.Hmi.Models.Components.Common.LocalizedFont.LocalizedFontData) font).Font;
        }

        /// <summary>
        /// Delegates to FontMapper.BuildTFont with both arguments in order and returns the font it
        /// builds.
        /// </summary>
        internal static object ResolveBinary(object first, object second)
        {
            return FontRecords.FontMapper.BuildTFont(first, second);
        }

        /// <summary>
        /// Reads through the IReadonlyLanguageConfigItem interface, so any implementing config item
        /// is accepted.
        /// </summary>
        internal static object GetLanguageFont(object item)
        {
            return ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem) item).Font;
        }
    }
}
