/*
 * Holds a recipe part's query, export and import settings as three child objects, each resolved
 * from the dependency resolver and loaded from the matching section of RecipeQueryData. After
 * loading, it sizes the query addresses. It finds the formula whose Id matches the parent recipe
 * display's RecipeId in the current project, then sets OccupiedWord on the search, keyword,
 * extension and parameter addresses. Sizing only takes effect when the data's parent is a
 * RecipeDisplayInfo, a formula is found and the query is enabled. Extension and parameter
 * addresses are sized only for multi-condition queries, and the keyword address only for keyword
 * queries.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Components.Common.GuiExport;
using FenviDor.Hmi.Components.Common.GuiImport;
using FenviDor.Hmi.Components.Common.GuiQuery;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using Csla;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Components.Parts.Recipe.Query
{
    public class RecipeQueryInfo : FenviDor.Model.DataModelBase<RecipeQueryInfo, RecipeQueryData>, IRecipeQuery
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<GuiQueryInfo> GuiQueryProperty =
            RegisterProperty<GuiQueryInfo>(c => c.GuiQuery, RelationshipTypes.Child);

        public GuiQueryInfo GuiQuery
        {
            get => GetProperty(GuiQueryProperty);
            set => SetProperty(GuiQueryProperty, value);
        }
        public static readonly PropertyInfo<GuiImportInfo> GuiImportProperty = RegisterProperty<GuiImportInfo>(c => c.GuiImport, RelationshipTypes.Child);

        public GuiImportInfo GuiImport
        {
            get => GetProperty(GuiImportProperty);
            set => SetProperty(GuiImportProperty, value);
        }


        public static readonly PropertyInfo<GuiExportInfo> GuiExportProperty = RegisterProperty<GuiExportInfo>(c => c.GuiExport, RelationshipTypes.Child);

        public GuiExportInfo GuiExport
        {
            get => GetProperty(GuiExportProperty);
            set => SetProperty(GuiExportProperty, value);
        }
        #region IRecipeQuery Implementation
        IGuiQuery IRecipeQuery.GuiQuery => GuiQuery;
        IGuiExport IRecipeQuery.GuiExport => GuiExport;
        IGuiImport IRecipeQuery.GuiImport => GuiImport;
        #endregion

        /// <summary>
        /// The resolver is required because Load uses it to create all three child objects, so Load
        /// must come after construction.
        /// </summary>
        public RecipeQueryInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public RecipeQueryInfo Load([NotNull] RecipeQueryData data, [NotNull] IEventAggregator eventAggregator,
            [NotNull] IDeviceService deviceService, [NotNull] AddressLabel.IAddressLabelService addressLabelService)
        {
            // Data is assigned first because RefreshQueryAddressLength, called at the end of
            // loading, reads Data.Parent.
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // Within this block the children are set without CSLA's usual authorization and
            // business-rule checks.
            using (BypassPropertyChecks)
            {
                GuiQuery = _resolver.Resolve<GuiQueryInfo>()
                    .Load(data.GuiQuery, eventAggregator, deviceService, addressLabelService);

                GuiExport = _resolver.Resolve<GuiExportInfo>()
                    .Load(data.GuiExport, deviceService, addressLabelService);

                GuiImport = _resolver.Resolve<GuiImportInfo>()
                    .Load(data.GuiImport, deviceService, addressLabelService);
                // Must run after GuiQuery is assigned, since every sizing method reads GuiQuery.
                RefreshQueryAddressLength();
            }
            return this;
        }

        public void RefreshQueryAddressLength()
        {
            // Without a recipe display parent there is no RecipeId, so nothing is resized.
            if (!(Data.Parent is RecipeDisplayInfo parent)) return;
            var formulaId = parent.RecipeSetting.RecipeId;
            // With no open project or no matching Id the formula is null, and each update method
            // below then returns without changing anything.
            var formula = HmiServices.ProjectService.CurrentProject?.Services.FormulaService.Formulas.FirstOrDefault(t => t.Id == formulaId);
            UpdateSearchAddressOccupiedWord(formula);
            UpdateKeywordSearchAddressOccupiedWord(formula);
            UpdateSearchExtensionAddressOccupiedWord(formula);
            UpdateParameterAddressOccupiedWord(formula);
        }

        /// <summary>
        /// The search address is sized for every query type, unlike the extension and parameter
        /// addresses.
        /// </summary>
        public void UpdateSearchAddressOccupiedWord(IFormulaInfo formula)
        {
            UpdateAddressOccupiedWord(formula, GuiQuery.SearchAddress);
        }

        /// <summary>
        /// Extension and parameter addresses only matter for multi-condition (sub-recipe) queries.
        /// </summary>
        public void UpdateSearchExtensionAddressOccupiedWord(IFormulaInfo formula)
        {
            if (GuiQuery.QureyType == SearchType.MultiSearchCondition)
            {
                UpdateAddressOccupiedWord(formula, GuiQuery.SearchExtensionAddress);
            }
        }
        public void UpdateParameterAddressOccupiedWord(IFormulaInfo formula)
        {
            if (GuiQuery.QureyType == SearchType.MultiSearchCondition)
            {
                UpdateAddressOccupiedWord(formula, GuiQuery.ParameterAddress);
            }
        }
        private void UpdateAddressOccupiedWord(IFormulaInfo formula, Address.NewAddressInfo addressInfo)
        {
            if (!(Data.Parent is RecipeDisplayInfo parent)) return;
            if (formula == null || !GuiQuery.UseQuery) return;
            // Double-word types take two words per value; an address with no data type counts as
            // Word.
            var wordSize = AddressRawData.IsDoubleWordType(addressInfo.DataType ?? DataType.Word) ? 2 : 1;
            // Example: 5 recipe items give itemCount 4 and dataCount 8. With FormulaLength 6 the
            // larger value 8 is kept, and a double-word address gets 16. An empty item list gives
            // dataCount -2, so FormulaLength wins.
            var itemCount = parent.RecipeSetting.RecipeItemSettingList.Count - 1;
            var dataCount = itemCount * 2;
            var occupiedWord = dataCount > formula.Normal.FormulaLength ? dataCount : formula.Normal.FormulaLength;
            addressInfo.OccupiedWord = occupiedWord * wordSize;
        }

        public void UpdateKeywordSearchAddressOccupiedWord(IFormulaInfo formula)
        {
            // Only keyword queries size the keyword address; a null GuiQuery is tolerated here.
            if (formula == null || GuiQuery == null || !GuiQuery.UseQuery || GuiQuery.QureyType != SearchType.Keyword)
                return;
            var wordSize = AddressRawData.IsDoubleWordType(GuiQuery.SearchAddress.DataType ?? DataType.Word) ? 2 : 1;
            // Each data group counts as GroupLength entries and each other entry as one. Example:
            // entries 1, 1 and a group of 4 give 6, or 12 for a double-word search address.
            var formulaCount = formula.DataProperty.FormulaDataInfos.Sum(formulaDataInfo => formulaDataInfo.IsDataGroup ? formulaDataInfo.GroupLength : 1) * wordSize;
            if (GuiQuery.KeywordSearchAddress.IsLabelAddress)
            {
                // A label address with no label chosen keeps its current OccupiedWord.
                if (GuiQuery.KeywordSearchAddress.AddressLabelId == null)
                    return;
                // The label is looked up only when the project's label list contains the id;
                // otherwise address stays null.
                var address = (GuiQuery.KeywordSearchAddress.IsLabelAddress && GuiQuery.KeywordSearchAddress.AddressLabelId != null && HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.Labels.Contains(GuiQuery.KeywordSearchAddress.AddressLabelId.Value))
                    ? HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.GetAddressLabelIdByLableId(GuiQuery.KeywordSearchAddress.AddressLabelId.Value)
                    : default;
                // An unresolved label falls back to the full word count.
                if (address == null)
                {
                    GuiQuery.KeywordSearchAddress.OccupiedWord = formulaCount;
                    return;
                }
                // Byte-referenced labels pack one bit per entry into 16-bit words, rounding up: 12
                // gives 1, 32 gives 2, 33 gives 3.
                GuiQuery.KeywordSearchAddress.OccupiedWord = address.UseByteReference
                    ? formulaCount / 16 + (formulaCount % 16 == 0 ? 0 : 1)
                    : formulaCount;
            }
            else
            {
                // A raw address with no register keeps its current OccupiedWord; bit-mode
                // registers use the same rounding as labels.
                if (GuiQuery.KeywordSearchAddress.Raw?.RegisterId == null) return;
                GuiQuery.KeywordSearchAddress.OccupiedWord = GuiQuery.KeywordSearchAddress.Raw.UseWordRegisterAsBit
                    ? (formulaCount / 16 + (formulaCount % 16 == 0 ? 0 : 1))
                    : formulaCount;
            }
        }
    }
}
