/*
 * Holds a recipe's display settings as a CSLA business object over RecipeSettingData: the chosen
 * recipe id, a common-settings child, a list of per-item settings and a display format number. It
 * also keeps that item list in step with the data entries of the chosen formula. Load must run
 * first, because it stores the data object and the services that every later method reads; it then
 * builds the children and, depending on DisplayFormat and the stored version, either rebuilds the
 * item list from the formula or reorders it against the template rows of that format. RefreshNew
 * does the rebuild in a working list and then swaps it in; Load, the RecipeId rule and
 * RefreshDataVersion all call it. RefreshDataVersion runs once for version-0 data, can write item
 * settings back into the formula entries, and then marks the data as version 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Common;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    /// <summary>
    /// 配方设置信息
    /// </summary>
    public class RecipeSettingInfo : DataModelBase<RecipeSettingInfo, Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData>, IRecipeSetting
    {
        /// <summary>
        /// Used to create the child objects (common setting, item lists, single items) each time
        /// they are rebuilt, so every rebuild gets fresh instances from the container.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        private Guid _preRecipeId;
        private RecipeCommonSettingInfo _preCommonSetting;
        private readonly Dictionary<Guid?, RecipeItemSettingInfoList> _preItemSettingDir = new Dictionary<Guid?, RecipeItemSettingInfoList>();

        /// <summary>
        /// Only the resolver is taken here. The services and the data object stay unset until Load
        /// runs, so any other method called before Load meets null services or a null Data.
        /// </summary>
        public RecipeSettingInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #region 依赖对象

        /// <summary>
        /// 设备服务
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        /// <summary>
        /// 标签服务
        /// </summary>
        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Used by RefreshNew and RefreshDataVersion to fetch the formula whose data entries the
        /// item rows mirror.
        /// </summary>
        public IFormulaService FormulaService { get; private set; }
        public ILanguageConfigurationService LanguageConfigurationService { get; private set; }

        /// <summary>
        /// The language and text library services are handed on to every item setting these methods
        /// create.
        /// </summary>
        public ITextLibraryService TextLibraryService { get; private set; }
        #endregion
        #region 依赖属性
        /// <summary>
        /// The recipe (formula) this setting is bound to. Null or Guid.Empty means no recipe is
        /// chosen; then Load builds no children and RefreshNew stops after creating defaults.
        /// </summary>
        public static readonly PropertyInfo<Guid?> RecipeIdProperty = RegisterProperty<Guid?>(c => c.RecipeId);
        public Guid? RecipeId
        {
            get
            {
                return GetProperty(RecipeIdProperty);
            }
            set
            {
                // Records the value before the change, with null recorded as Guid.Empty, ahead of
                // the SetProperty call that raises the change and runs the RecipeId rule.
                _preRecipeId = RecipeId ?? Guid.Empty;
                SetProperty(RecipeIdProperty, value);
            }
        }
        /// <summary>
        /// Registered as a child relationship, so CSLA treats it as part of this object's graph for
        /// state tracking.
        /// </summary>
        public static readonly PropertyInfo<RecipeCommonSettingInfo> RecipeCommonSettingProperty = RegisterProperty<RecipeCommonSettingInfo>(c => c.RecipeCommonSetting, relationship: RelationshipTypes.Child);
        public RecipeCommonSettingInfo RecipeCommonSetting
        {
            get
            {
                return GetProperty(RecipeCommonSettingProperty);
            }
            set
            {
                SetProperty(RecipeCommonSettingProperty, value);
            }
        }
        /// <summary>
        /// The rows shown in the recipe table. Rows with a non-empty Id point at a formula data
        /// entry or at one element of an array entry; rows with Guid.Empty are fixed template rows
        /// such as the recipe-name column.
        /// </summary>
        public static readonly PropertyInfo<RecipeItemSettingInfoList> RecipeItemSettingListProperty = RegisterProperty<RecipeItemSettingInfoList>(c => c.RecipeItemSettingList, relationship: RelationshipTypes.Child);
        public RecipeItemSettingInfoList RecipeItemSettingList
        {
            get
            {
                return GetProperty(RecipeItemSettingListProperty);
            }
            set
            {
                SetProperty(RecipeItemSettingListProperty, value);
            }
        }

        /// <summary>
        /// The interface members return the same child objects through their interface types, so
        /// IRecipeSetting callers see the live values.
        /// </summary>
        IRecipeCommonSetting IRecipeSetting.RecipeCommonSetting => RecipeCommonSetting;
        IEnumerable<IRecipeItemSetting> IRecipeSetting.RecipeConfigures => RecipeItemSettingList;

        /// <summary>
        /// Zero selects the path where rows are synced from the formula in RefreshNew. Any other
        /// value makes Load reorder the stored rows against that format's template rows and makes
        /// RefreshNew stop before the formula sync.
        /// </summary>
        public static readonly PropertyInfo<int> displayFormatProperty = RegisterProperty<int>(c => c.DisplayFormat);

        public int DisplayFormat
        {
            get { return GetProperty(displayFormatProperty); }
            set
            {
                SetProperty(displayFormatProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// 配方数据
        /// </summary>
        public Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingDataList D2CacheSettingData { get; set; }

        /// <summary>
        /// DW按顺序储存的配方数据
        /// </summary>
        public Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingDataList DwCacheSetData { get; set; }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="data">配方设置数据</param>
        /// <param name="deviceService">设备服务</param>
        /// <param name="addressLabelService">地址标签服务</param>
        public RecipeSettingInfo Load([NotNull] Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService, [NotNull] IFormulaService formulaService, ILanguageConfigurationService languageService, ITextLibraryService textService)
        {
            // Data and all services are stored before any child is built. Both the child loads
            // below and RefreshNew read them, so this order cannot be swapped. Every argument,
            // including the language and text services, throws ArgumentNullException when null.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            FormulaService = formulaService ?? throw new ArgumentNullException(nameof(formulaService));
            LanguageConfigurationService = languageService ?? throw new ArgumentNullException(nameof(languageService));
            TextLibraryService = textService ?? throw new ArgumentNullException(nameof(textService));
            // With property checks bypassed, the property setters below do not run business rules,
            // so the RecipeId rule does not fire during Load; RefreshNew is called explicitly
            // instead where it is needed.
            using (BypassPropertyChecks)
            {
                RecipeId = data.RecipeId;
                DisplayFormat = data.DisplayFormat;
                // Children are built only for a real recipe id. Otherwise RecipeCommonSetting and
                // RecipeItemSettingList keep their current values, which are null on a fresh
                // instance.
                if (data.RecipeId != null && data.RecipeId != Guid.Empty)
                {
                    RecipeCommonSetting = _resolver.Resolve<RecipeCommonSettingInfo>().Load(data.RecipeCommonSetting, DeviceService,
                                                                                            AddressLabelService);
                    // This first load uses the stored version number, so older saved rows are read
                    // as they were saved before any conversion below.
                    RecipeItemSettingList = _resolver
                                            .Resolve<RecipeItemSettingInfoList>().Load(data.RecipeItemSettingList, languageService,
                                                                                       textService, deviceService,
                                                                                       addressLabelService, data.Version);

                    // An empty saved list is left exactly as loaded. Neither the formula sync nor
                    // the template reordering runs.
                    if (data.RecipeItemSettingList.Count > 0)
                    {
                        // Format 0 rebuilds rows from the formula when the stored version is above
                        // zero. Version-0 data is left as loaded here, to be handled by
                        // RefreshDataVersion.
                        if (data.DisplayFormat == 0)
                        {
                            //转换1.0之前工程数据为1.0数据
                            if (data.Version > 0)
                                RefreshNew();

                            // Writes the current (possibly rebuilt) rows back into the data
                            // object, so the reload below with version 1 starts from them.
                            data.RecipeItemSettingList = RecipeItemSettingList.Data;
                        }
                        else
                        {
                            // The loaded rows are cloned before the data list is cleared, so the
                            // matching below can still read them.
                            DwCacheSetData = RecipeItemSettingList.Data.Clone();
                            data.RecipeItemSettingList.Clear();
                            //DW格式跳地址打乱处理
                            Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingDataList recipeItemSettingDatas = new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingDataList(languageService, data.DisplayFormat);
                            // Each pass adds exactly one row to a list that started empty, so
                            // Insert(i) lands at the end just like Add. For example, template
                            // [A,B,C] with only B cached gives [A template, B cached, C template].
                            for (int i = 0; i < recipeItemSettingDatas.Count; i++)
                            {
                                // Only cached rows with an empty Id are matched, by name, and the
                                // first match wins. Cached rows tied to formula entries (non-empty
                                // Id) are not carried into the rebuilt list.
                                var add = DwCacheSetData
                                .FirstOrDefault(x => x.Id == Guid.Empty && x.DataItemName == recipeItemSettingDatas[i].DataItemName);
                                if (add != null)
                                {
                                    data.RecipeItemSettingList.Add(add);
                                }
                                else
                                {
                                    data.RecipeItemSettingList.Insert(i, recipeItemSettingDatas[i]);
                                }
                            }
                        }

                        // Rebuilds the live row objects from the rewritten data list with version
                        // 1, so from here on the object reflects what both branches above
                        // produced.
                        RecipeItemSettingList = _resolver
                                                .Resolve<RecipeItemSettingInfoList>().Load(data.RecipeItemSettingList, languageService,
                                                                                           textService, deviceService,
                                                                                           addressLabelService, 1);
                    }
                }
            }
            // Returns itself, so a caller can resolve an instance and load it in one expression.
            return this;
        }

        /// <summary>
        /// Lets outside code rerun the rules for one property, for example to fire the RecipeId
        /// rule and so trigger RefreshNew on demand.
        /// </summary>
        public void CheckRule(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }
        #region 业务规则实现

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // RecipeIdRule is the only rule this class adds; it ties a RecipeId change to a row
            // rebuild.
            BusinessRules.AddRule(new RecipeIdRule());
        }

        /// <summary>
        /// Runs when RecipeId changes through its setter or when rules are checked. It rebuilds the
        /// rows for the new recipe, but only for data already at version 1 or higher.
        /// </summary>
        private class RecipeIdRule : PropertyRule
        {
            public RecipeIdRule() : base(RecipeIdProperty)
            {
                // The rule does not run when some other rule lists RecipeId as an affected
                // property; only direct changes or CheckRules start it.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                // Both children are listed as affected, so after the rebuild CSLA rechecks and
                // refreshes them along with RecipeId.
                AffectedProperties.Add(RecipeCommonSettingProperty);
                AffectedProperties.Add(RecipeItemSettingListProperty);
            }

            /// <summary>
            /// Reads host.Data, so it needs Load to have run first; before that Data is null and
            /// this throws.
            /// </summary>
            protected override void Execute(RuleContext context)
            {
                RecipeSettingInfo host = (RecipeSettingInfo)context.Target;
                // Version-0 data is left alone here. RefreshDataVersion must migrate it first, and
                // it then calls RefreshNew itself.
                if (host.Data.Version > 0)
                    host.RefreshNew();
            }
        }

        /// <summary>
        /// 详细数据的对象
        /// </summary>
        private RecipeItemSettingInfoList _RecipeItemSettingList { get; set; }

        public int Version { get; }

        /// <summary>
        /// Builds a new row list in _RecipeItemSettingList and makes it the shown list. It uses the
        /// format's template rows, the rows already shown and the formula's data entries. Existing
        /// rows matched by Id (and by name for template rows) keep their objects and settings;
        /// other rows get default settings. Only DisplayFormat 0 with a chosen recipe reaches the
        /// formula sync; otherwise the method ends after making sure both children exist.
        /// </summary>
        public void RefreshNew()
        {
            // Any exception in here is caught and ignored, so a failure part-way leaves the
            // properties as they stood at that point, with no error reported.
            try
            {
                // The current project comes from the global service. If it is null, the
                // null-forgiving use below throws, and the catch ends the method.
                var _Project = Services.HmiServices.ProjectService.CurrentProject;
                // The working list starts with the template rows of the current format, loaded as
                // version 1. The template loop below replaces each of them one at a time.
                _RecipeItemSettingList = _resolver
                                            .Resolve<RecipeItemSettingInfoList>().Load(new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingDataList(_Project!.Services.LanguageConfigurationService, DisplayFormat), LanguageConfigurationService,
                                                                                       TextLibraryService, DeviceService,
                                                                                       AddressLabelService, 1);
                // Makes sure a shown list exists, using the same template rows, so the later steps
                // can search and clear it.
                if (RecipeItemSettingList == null)
                    RecipeItemSettingList = _resolver
                                             .Resolve<RecipeItemSettingInfoList>().Load
                                              (new Hmi.Models.Components.Parts.RecipePart.DataConfig.
                                                   RecipeItemSettingDataList(_Project.Services.LanguageConfigurationService, DisplayFormat), LanguageConfigurationService,
                                               TextLibraryService, DeviceService, AddressLabelService, 1);


                // A missing common setting is created with defaults. Its first argument is the Id
                // of the first language configuration, or 1 when there is none; its second is the
                // configuration count minus one.
                if (RecipeCommonSetting == null)
                {
                    var languageId = 1;
                    var lang = LanguageConfigurationService.Configurations.FirstOrDefault();
                    if (lang != null)
                    {
                        languageId = lang.Id;
                        var count = LanguageConfigurationService.Configurations.Count();
                    }
                    var recipeCommonSettingData = new Hmi.Models.Components.Parts.RecipePart.DataConfig.
                        RecipeCommonSettingData(languageId, LanguageConfigurationService.Configurations.Count() - 1);
                    RecipeCommonSetting = _resolver
                                          .Resolve<RecipeCommonSettingInfo>().Load(
                                                                                   recipeCommonSettingData, DeviceService, AddressLabelService
                                                                                  );
                }
                //加载格式里面的数据
                if (RecipeId == null || RecipeId == Guid.Empty)
                    return;
                // Only format 0 syncs with the formula. For other formats the working list built
                // above is never swapped in, so the shown rows stay unchanged.
                if (DisplayFormat == 0)
                {
                    // A wait dialog stays open for the whole sync and closes when the using block
                    // ends, including on the early return below.
                    using (var monitor = FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(
                                                                                                  FenviDor.Services.Fs.StringParser.Parse(
                                                                                                      "${res:Fs.ShowDialog.AyncDataMessage}")))
                    {
                        monitor.Progress = 0;
                        // A missing formula ends the method here, leaving the shown rows
                        // untouched.
                        var studioRecipeFormulaInfos = FormulaService.GetFormula(RecipeId.Value);

                        if (studioRecipeFormulaInfos == null)
                            return;

                        // A list copy of the formula entries, used both for pruning and for
                        // building rows.
                        var formulaDataInfos = studioRecipeFormulaInfos.DataProperty.FormulaDataInfos.ToList();

                        // Removes shown rows whose Id no longer matches any formula entry or array
                        // element, so they are not carried into the new list below.
                        RemoveItemNew(formulaDataInfos);
                        //先整理新的 
                        var cacheData = new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingDataList(_Project!.Services.LanguageConfigurationService, DisplayFormat);
                        // Each pass removes the matching template row from the working list and
                        // appends its replacement, so the list keeps template order. For example,
                        // [A,B,C] becomes [B,C,A'], then [C,A',B''], then [A',B'',C''].
                        foreach (var item in cacheData)
                        {
                            var recipeItem = default(RecipeItemSettingInfo);
                            if (RecipeItemSettingList == null)
                            {
                                recipeItem = _resolver.Resolve<RecipeItemSettingInfo>().Load(item, _Project.Services.LanguageConfigurationService,
                                                                                             _Project.Services.TextLibraryService, _Project.Services.DeviceService,
                                                                                             _Project.Services.AddressLabelService);
                                _RecipeItemSettingList.Add(recipeItem);
                            }
                            else
                            {
                                // A template row counts as already shown only when both its Id and
                                // its name match. A renamed template row therefore gets default
                                // settings again.
                                var oldsetting = RecipeItemSettingList
                                .FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
                                if (oldsetting != null)
                                {
                                    var oldsettingItem = _RecipeItemSettingList
                                       .FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
                                    if (oldsettingItem != null)
                                    {
                                        // The row object and its data entry are removed together,
                                        // so the business list and its underlying Data list stay
                                        // the same length and order.
                                        _RecipeItemSettingList.Remove(oldsettingItem);
                                        _RecipeItemSettingList.Data.Remove(oldsettingItem.Data);
                                    }
                                    // The shown row object itself is moved into the working list,
                                    // so the user's settings on it are kept.
                                    _RecipeItemSettingList.Add(oldsetting);
                                }
                                else
                                {
                                    // No shown row matched, so a fresh item with default settings
                                    // is made from the template row.
                                    recipeItem = _resolver.Resolve<RecipeItemSettingInfo>().Load(item, _Project.Services.LanguageConfigurationService,
                                                                                                 _Project.Services.TextLibraryService, _Project.Services.DeviceService,
                                                                                                 _Project.Services.AddressLabelService);
                                    var oldshow = _RecipeItemSettingList
                                       .FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
                                    if (oldshow != null)
                                    {
                                        _RecipeItemSettingList.Remove(oldshow);
                                        _RecipeItemSettingList.Data.Remove(oldshow.Data);
                                    }
                                    _RecipeItemSettingList.Add(recipeItem);
                                }
                            }
                        }

                        //把配方名去掉，以免重复添加
                        var recipeName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                        // Looked up before the formula is read, so the recipe-name template row
                        // can be dropped when the formula does not set a recipe name.
                        var recipeNameItem = _RecipeItemSettingList.FirstOrDefault(x => x.DataItemName == recipeName && x.Id == Guid.Empty);

                        var recipeFormulaInfo = Services.HmiServices.ProjectService.CurrentProject.Services.FormulaService.GetFormula(Guid.Parse(RecipeId.ToString()));
                        if (recipeFormulaInfo != null)
                        {
                            if (recipeFormulaInfo is FormulaInfo fInfo)
                            {
                                // The name row is removed only when the formula is a FormulaInfo
                                // whose data info is present and says no recipe name is set; in
                                // all other cases it stays.
                                if (fInfo!.FormulaDataInfo != null && !fInfo.FormulaDataInfo.IsSetRecipeName)
                                {
                                    if (recipeNameItem != null)
                                    {
                                        // Removed from both Data and the business list, so the two
                                        // stay matched.
                                        _RecipeItemSettingList.Data.Remove(recipeNameItem.Data);
                                        _RecipeItemSettingList.Remove(recipeNameItem);
                                    }
                                        
                                }
                            }
                        }

                        // Adds one row per single formula entry and one row per element of each
                        // array entry, after the template rows and in formula order.
                        foreach (var formulaDataInfo in formulaDataInfos)
                        {
                            // The language count sets how many per-language texts a new default
                            // row gets.
                            var languageCount = LanguageConfigurationService.Configurations.Count;
                            // Only the constant values of the entry's limits are copied into new
                            // default rows; the limit variable and its type are not.
                            var maxLimit = new VariableDto() { Constant = formulaDataInfo.MaxLimit.Constant };
                            var minLimit = new VariableDto() { Constant = formulaDataInfo.MinLimit.Constant };

                            RecipeItemSettingData recipeSetData;
                            // An array entry is expanded into its elements. Each element becomes
                            // its own row, and the element position k is passed to the default
                            // row.
                            if (formulaDataInfo.IsDataGroup)//数组类型
                            {
                                var groupData = formulaDataInfo as FormulaDataInfo;
                                // If the array entry is not a FormulaDataInfo, the cast gives null
                                // and the null-forgiving access throws, which the outer catch
                                // absorbs.
                                for (var k = 0; k < groupData!.GroupFormulaData.Count; k++)
                                {
                                    if (RecipeItemSettingList == null)
                                    {
                                        recipeSetData = new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData
                                        (
                                         FenviDor.Components.Parts.RecipePart.RecipeItemSettingDto.Default(
                                                                                                 groupData.GroupFormulaData[k].Id,
                                                                                                 groupData.GroupFormulaData[k].Name,
                                                                                                 groupData.GroupFormulaData[k].DataType.ToDto(),
                                                                                                 k,
                                                                                                 languageCount,
                                                                                                 groupData.GroupFormulaData[k].IntergerPlace,
                                                                                                 groupData.GroupFormulaData[k].DecimalPlace,
                                                                                                 groupData.GroupFormulaData[k].IsLeadZero,
                                                                                                 maxLimit,
                                                                                                 minLimit,
                                                                                                 true
                                                                                                 ));
                                        var recipeItem = _resolver.Resolve<RecipeItemSettingInfo>().Load(recipeSetData, LanguageConfigurationService, TextLibraryService, DeviceService, AddressLabelService);
                                        _RecipeItemSettingList.Add(recipeItem);
                                    }
                                    else
                                    {
                                        // Existing rows are matched to elements by Id only. The
                                        // matched row is updated from the element and reused, so
                                        // user settings such as limits and usage survive.
                                        var recipeItem = RecipeItemSettingList.FirstOrDefault(x => x.Id == groupData.GroupFormulaData[k].Id);
                                        if (recipeItem != null)
                                        {
                                            if (RecipeItemSettingList.IndexOf(recipeItem) != -1)
                                            {
                                                recipeItem.DataItemName = groupData.GroupFormulaData[k].Name;
                                                // A changed type also clamps the limits and the
                                                // digit counts to the new type, through the two
                                                // helpers below; an unchanged type skips both.
                                                if (recipeItem.DataType != groupData.GroupFormulaData[k].DataType)
                                                {
                                                    recipeItem.DataType = groupData.GroupFormulaData[k].DataType;
                                                    UpdateDataType(recipeItem);
                                                    UpdateMaxMinLength(recipeItem);
                                                }
                                                // Digit counts and leading-zero come from the
                                                // formula element every time, which overrides edits
                                                // made on the row.
                                                recipeItem.IntergerPlace = groupData.GroupFormulaData[k].IntergerPlace;
                                                recipeItem.DecimalPlace = groupData.GroupFormulaData[k].DecimalPlace;
                                                recipeItem.IsLeadZero = groupData.GroupFormulaData[k].IsLeadZero;
                                                // String and Bit rows carry no digit counts and no
                                                // leading zeros, whatever the formula element holds.
                                                switch (groupData.GroupFormulaData[k].DataType)
                                                {
                                                    case Hmi.DataType.String:
                                                    case Hmi.DataType.Bit:
                                                        recipeItem.IntergerPlace = 0;
                                                        recipeItem.DecimalPlace = 0;
                                                        recipeItem.IsLeadZero = false;
                                                        break;
                                                }
                                                var use = recipeItem.IsUse;
                                                // The same row object now sits in both the old shown
                                                // list and the working list until the old list is
                                                // cleared below.
                                                _RecipeItemSettingList.Add(recipeItem);
                                            }
                                        }
                                        else
                                        {
                                            recipeSetData = new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData
                                            (
                                             FenviDor.Components.Parts.RecipePart.RecipeItemSettingDto.Default(
                                                                                                     groupData.GroupFormulaData[k].Id,
                                                                                                     groupData.GroupFormulaData[k].Name,
                                                                                                     groupData.GroupFormulaData[k].DataType.ToDto(),
                                                                                                     k,
                                                                                                     languageCount,
                                                                                                     groupData.GroupFormulaData[k].IntergerPlace,
                                                                                                     groupData.GroupFormulaData[k].DecimalPlace,
                                                                                                     groupData.GroupFormulaData[k].IsLeadZero,
                                                                                                     maxLimit,
                                                                                                     minLimit,
                                                                                                     true
                                                                                                     ));
                                            var recipeItemSetting = _resolver.Resolve<RecipeItemSettingInfo>().Load(recipeSetData, LanguageConfigurationService, TextLibraryService, DeviceService, AddressLabelService);
                                            _RecipeItemSettingList.Add(recipeItemSetting);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A single, non-array entry is handled like one array element, but
                                // its default row always gets position 0.
                                if (RecipeItemSettingList == null)
                                {
                                    recipeSetData = new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData
                                    (
                                     FenviDor.Components.Parts.RecipePart.RecipeItemSettingDto.Default(
                                                                                             formulaDataInfo.Id,
                                                                                             formulaDataInfo.Name,
                                                                                             formulaDataInfo.DataType.ToDto(),
                                                                                             0,
                                                                                             languageCount,
                                                                                             formulaDataInfo.IntergerPlace,
                                                                                             formulaDataInfo.DecimalPlace,
                                                                                             formulaDataInfo.IsLeadZero,
                                                                                             maxLimit,
                                                                                             minLimit,
                                                                                             true
                                                                                             ));
                                    var recipeItem = _resolver.Resolve<RecipeItemSettingInfo>().Load(recipeSetData, LanguageConfigurationService, TextLibraryService, DeviceService, AddressLabelService);
                                    _RecipeItemSettingList.Add(recipeItem);
                                }
                                else
                                {
                                    // Matched by Id only; the shown row takes the entry's name,
                                    // type, digit counts and leading-zero flag as in the array
                                    // branch.
                                    var recipeItem = RecipeItemSettingList.FirstOrDefault(x => x.Id == formulaDataInfo.Id);
                                    if (recipeItem != null)
                                    {
                                        recipeItem.DataItemName = formulaDataInfo.Name;
                                        if (recipeItem.DataType != formulaDataInfo.DataType)
                                        {
                                            recipeItem.DataType = formulaDataInfo.DataType;
                                            UpdateDataType(recipeItem);
                                            UpdateMaxMinLength(recipeItem);
                                        }
                                        recipeItem.IntergerPlace = formulaDataInfo.IntergerPlace;
                                        recipeItem.DecimalPlace = formulaDataInfo.DecimalPlace;
                                        recipeItem.IsLeadZero = formulaDataInfo.IsLeadZero;
                                        // As for array elements, String and Bit rows are forced to
                                        // zero digits and no leading zeros.
                                        switch (formulaDataInfo.DataType)
                                        {
                                            case Hmi.DataType.String:
                                            case Hmi.DataType.Bit:
                                                recipeItem.IntergerPlace = 0;
                                                recipeItem.DecimalPlace = 0;
                                                recipeItem.IsLeadZero = false;
                                                break;
                                        }
                                        _RecipeItemSettingList.Add(recipeItem);
                                    }
                                    else
                                    {
                                        // An entry with no matching row gets a new default row
                                        // built from the entry's own settings and limit constants.
                                        recipeSetData = new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingData
                                        (
                                         FenviDor.Components.Parts.RecipePart.RecipeItemSettingDto.Default(
                                                                                                 formulaDataInfo.Id,
                                                                                                 formulaDataInfo.Name,
                                                                                                 formulaDataInfo.DataType.ToDto(),
                                                                                                 0,
                                                                                                 languageCount,
                                                                                                 formulaDataInfo.IntergerPlace,
                                                                                                 formulaDataInfo.DecimalPlace,
                                                                                                 formulaDataInfo.IsLeadZero,
                                                                                                 maxLimit,
                                                                                                 minLimit,
                                                                                                 true
                                                                                                 ));
                                        var recipeItemSetting = _resolver.Resolve<RecipeItemSettingInfo>().Load(recipeSetData, LanguageConfigurationService, TextLibraryService, DeviceService, AddressLabelService);
                                        _RecipeItemSettingList.Add(recipeItemSetting);
                                    }
                                }

                            }
                        }

                        //先清空显示的配方数据
                        RecipeItemSettingList.Clear();
                        // The old list and its Data are both emptied before the working list takes
                        // its place. Row objects moved across above remain referenced by the
                        // working list.
                        RecipeItemSettingList.Data.Clear();
                        // From here on the shown list and _RecipeItemSettingList are the same
                        // object, until the next RefreshNew replaces the field.
                        RecipeItemSettingList = _RecipeItemSettingList;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Removes shown rows whose Id matches neither a single formula entry nor an element of an
        /// array entry. Does nothing when no list is shown.
        /// </summary>
        private void RemoveItemNew(List<IFormulaDataModel> formulaDataInfos)
        {
            if (RecipeItemSettingList != null)
            {
                // For an array entry the element Ids are collected, not the array's own Id,
                // because rows refer to elements.
                var formulaIds = new List<Guid>();//1.存储变量对应的id
                for (var j = 0; j < formulaDataInfos.Count; j++)
                {
                    if (formulaDataInfos[j].IsDataGroup)
                    {
                        var groupData = formulaDataInfos[j] as FormulaDataInfo;
                        for (var k = 0; k < groupData!.GroupFormulaData.Count; k++)
                        {
                            formulaIds.Add(groupData.GroupFormulaData[k].Id);
                        }
                    }
                    else
                    {
                        formulaIds.Add(formulaDataInfos[j].Id);
                    }
                }


                // Index 0 and rows with an empty Id are never removed. For example, with Ids {X,Y}
                // and rows [R0,X,Z,Y], only Z goes, giving [R0,X,Y].
                for (var i = 0; i < RecipeItemSettingList!.Count; i++)
                {
                    //2.删除变量表格中已经不再公式内的配方项目
                    if (i == 0 || RecipeItemSettingList[i].Id == Guid.Empty)
                        continue;
                    // With an empty formula, All is true for every row, so every checked row with
                    // a non-empty Id is removed.
                    if (formulaIds!.All(p => p != RecipeItemSettingList[i].Id))
                    {
                        RecipeItemSettingList.RemoveAt(i);
                        // Stepping back one keeps the row that shifted into this index from being
                        // skipped.
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Brings a row's numeric limits in line with its current data type. It does nothing unless
        /// the row is in use and its limits are on.
        /// </summary>
        public void UpdateDataType(RecipeItemSettingInfo item)
        {
            if (!item.IsUse || !item.NumericLimit.UseLimit)
                return;

            // String and Bit rows cannot hold numeric limits, so limits are turned off and nothing
            // else changes.
            if (item.DataType == DataType.String || item.DataType == DataType.Bit)
            {
                item.NumericLimit.UseLimit = false;
                return;
            }

            // The old constants are read before the limit types change, so they can be clamped
            // below against the new type's range.
            var max = item.NumericLimit.MaxLimit.Constant;
            var min = item.NumericLimit.MinLimit.Constant;

            item.NumericLimit.MaxLimit.DataType = item.DataType;
            // A limit bound to a variable address also has its type and word count changed, so
            // that the address matches the new type.
            if (item.NumericLimit.MaxLimit.VariableType == VariableType.Variable && item.NumericLimit.MaxLimit.Variable != null)
            {
                ForceUpdateOccupiedWordByDataType(item.NumericLimit.MaxLimit.Variable, item.DataType);
            }

            item.NumericLimit.MinLimit.DataType = item.DataType;
            if (item.NumericLimit.MinLimit.VariableType == VariableType.Variable && item.NumericLimit.MinLimit.Variable != null)
            {
                ForceUpdateOccupiedWordByDataType(item.NumericLimit.MinLimit.Variable, item.DataType);
            }

            // The helper gives the range of the new type. A constant outside it is pulled back to
            // the edge, and a constant inside it is kept.
            DataTypeHelper.GetMaxMinValue(out var minLimit, out var maxLimit, item.DataType);
            // The comparison converts both sides to Int32, so a value outside Int32 range makes
            // Convert.ToInt32 throw OverflowException. For example, if the helper gives 32767 as
            // the max, a max constant of 40000 becomes 32767.
            item.NumericLimit.MaxLimit.Constant = Convert.ToInt32(max) > Convert.ToInt32(maxLimit) ? maxLimit : max;
            item.NumericLimit.MinLimit.Constant = Convert.ToInt32(min) < Convert.ToInt32(minLimit) ? minLimit : min;
        }

        /// <summary>
        /// Changes an address's word count when the data type moves between single-word and
        /// double-word types, then stores the new type.
        /// </summary>
        private static void ForceUpdateOccupiedWordByDataType(NewAddressInfo address, DataType actualDataType)
        {
            // A null address, or one with no data type, is left fully unchanged, including its
            // type.
            if (address == null) return;

            if (address.DataType == null) return;

            var isOldDataTypeDoubleWord = AddressRawData.IsDoubleWordType(address.DataType.Value);
            var isActualDataTypeDoubleWord = AddressRawData.IsDoubleWordType(actualDataType);

            // The word count changes only when the type crosses between single-word and
            // double-word. A change inside the same group keeps the count.
            if (isOldDataTypeDoubleWord != isActualDataTypeDoubleWord)
            {
                if (isActualDataTypeDoubleWord)
                {
                    // Going to double-word doubles the count, for example 3 becomes 6.
                    address.OccupiedWord = address.OccupiedWord * 2;
                }
                else
                {
                    // Going back to single-word halves the count, rounding up, so 6 becomes 3 and
                    // 5 becomes 3.
                    address.OccupiedWord = address.OccupiedWord / 2 + (address.OccupiedWord) % 2;
                }
            }
            address.DataType = actualDataType;
        }

        /// <summary>
        /// Caps the total digit count (integer places plus decimal places) at the limit the helper
        /// gives for the row's type; String and Bit rows are skipped.
        /// </summary>
        public void UpdateMaxMinLength(RecipeItemSettingInfo item)
        {
            if (item.DataType == DataType.String || item.DataType == DataType.Bit)
                return;
            var max = DataTypeHelper.DataTypeToMinMaxLength(MinMaxLength.MaxInt, item.DataType, 0);
            // Past the cap, all digits go to the integer part. For example, with a cap of 5, four
            // integer and three decimal places become five and zero.
            if (item.IntergerPlace + item.DecimalPlace > max)
            {
                item.IntergerPlace = max;
                item.DecimalPlace = 0;
            }
        }

        /// <summary>
        /// After a real recipe id is set, each row's title-description rule is checked again, since
        /// its result may depend on which recipe is chosen.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == RecipeIdProperty.Name)
            {
                if (RecipeId != null && RecipeId != Guid.Empty)
                {
                    if (RecipeItemSettingList != null)
                    {
                        foreach (var item in RecipeItemSettingList)
                        {
                            item.CheckRule(RecipeItemSettingInfo.TitleDescriptionIdProperty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for version-0 data. When applyToFormula is set, a recipe is chosen and rows
        /// exist, it writes row settings back into the formula's data entries and returns that
        /// formula. Otherwise it returns null. Either way, version-0 data is then marked as version
        /// 1 and rebuilt by RefreshNew.
        /// </summary>
        public FormulaInfo RefreshDataVersion(bool applyToFormula)
        {
            FormulaInfo fInfo = null;
            // Data at version 1 or above is returned untouched with null, so this migration
            // happens at most once per data object.
            if (this.Data.Version == 0)
            {
                #region 先更新数据，例如INT需要转Int以及处理数组
                if (applyToFormula)
                {
                    if (RecipeId.HasValue)
                    {
                        if (!RecipeId.Value.IsEmpty())
                        {
                            if (RecipeItemSettingList != null && RecipeItemSettingList.Count > 0)
                            {
                                // The write-back needs the formula to be a FormulaInfo. Other
                                // formula types, or a missing formula, skip it, but the version
                                // bump below still happens.
                                var studioRecipeFormulaInfos = FormulaService.GetFormula(RecipeId.Value);
                                if (studioRecipeFormulaInfos != null)
                                {
                                    if (studioRecipeFormulaInfos is FormulaInfo f)
                                    {
                                        fInfo = f;
                                        var formulaDataInfos = fInfo.DataProperty.FormulaDataInfos.ToList();
                                        // Collects the single entries, in row order, that will
                                        // replace the formula's entry list if a new entry has to
                                        // be created.
                                        var formulaDataInfoes = new List<IFormulaDataModel>();
                                        //先确定新数据是否存在
                                        var needUpdateFromula = false;

                                        // Running address offset. Each row with a non-empty Id
                                        // adds its entry's StringLength, so entries get
                                        // consecutive addresses.
                                        var numIndexAdress = 0;
                                        var lastStrLength = 0;
                                        var project = Services.HmiServices.ProjectService.CurrentProject;
                                        // Keyed by the Id of each array entry that some row still
                                        // points at; key and value are the same Id.
                                        var tempItemInfos = new Dictionary<Guid, Guid>();

                                        //临时数据
                                        var cacheData = new Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeItemSettingDataList(project!.Services.LanguageConfigurationService, DisplayFormat);
                                        var tempItemSetting = _resolver.Resolve<RecipeItemSettingInfoList>().Load(cacheData,
                                                                                                                  LanguageConfigurationService,
                                                                                                                  TextLibraryService, DeviceService,
                                                                                                                  AddressLabelService, 1);

                                        foreach (var recipeItem in RecipeItemSettingList)
                                        {
                                            if (recipeItem.Id.IsEmpty())
                                                continue;
                                            //找到具体数据
                                            var formulaDataItem = formulaDataInfos.FirstOrDefault(x => x.Id == recipeItem.Id);
                                            // Rows that still hold an array entry's own Id are the
                                            // ones to be split across that array's elements below.
                                            if (formulaDataItem is { IsDataGroup: true })
                                            {
                                                //数组只会对应一个数组ID
                                                if (!tempItemInfos.ContainsKey(recipeItem.Id))
                                                    tempItemInfos.Add(recipeItem.Id, formulaDataItem.Id);
                                            }
                                        }

                                        var data = new List<ReciptGroupDataInfo>();
                                        var tempData = new List<ReciptGroupDataInfo>();
                                        foreach (var keys in tempItemInfos.Keys)
                                        {
                                            var groupData = formulaDataInfos.FirstOrDefault(x => x.Id == keys) as FormulaDataInfo;
                                            //把配方项目关联到数组详细项目
                                            if (groupData is { IsDataGroup: true })
                                            {
                                                // The rows pointing at the array are taken in list
                                                // order, and the i-th row is given the i-th
                                                // element's Id. For example, array G with elements
                                                // E0..E2 and two rows on G gives the rows E0 and E1.
                                                var recipeItems = RecipeItemSettingList.Where(x => x.Id == keys).ToList();
                                                for (var i = 0; i < recipeItems.Count(); i++)
                                                {
                                                    // If the rows outnumber the elements, an exception
                                                    // is thrown. It is not caught here, so the migration
                                                    // stops and the version is not bumped.
                                                    if (i <= groupData.GroupFormulaData.Count)
                                                    {
                                                        recipeItems[i].Id = groupData.GroupFormulaData[i].Id;
                                                        // Each element records its parent array Id, which
                                                        // the loop below uses to find the array again from
                                                        // an element.
                                                        groupData.GroupFormulaData[i].PId = groupData.Id;
                                                        // Each element goes into the lookup list only once,
                                                        // even if several rows end up with its Id.
                                                        if (data.FirstOrDefault(x => x.Id == recipeItems[i].Id) == null)
                                                        {
                                                            data.Add(groupData.GroupFormulaData[i]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        throw new Exception();
                                                    }
                                                }
                                            }
                                        }

                                        //按配方详细数据来更新去更新变量表格的数据
                                        foreach (var recipeItem in RecipeItemSettingList)
                                        {
                                            if (recipeItem.Id.IsEmpty())
                                                continue;
                                            // A row whose Id is in the lookup list is an array
                                            // element, and its settings are written into that
                                            // element. Any other row is matched against the single
                                            // entries.
                                            var has = data.FirstOrDefault(x => x.Id == recipeItem.Id);
                                            if (has != null)
                                            {
                                                // The row takes the element's name; for single
                                                // entries further down, the name flows the other
                                                // way, from row to entry.
                                                recipeItem.DataItemName = has.Name;

                                                // The parent array is found through the PId set
                                                // above, so its matching element can be updated in
                                                // place.
                                                var dataGroup = formulaDataInfos.FirstOrDefault(x => x.Id == has.PId) as FormulaDataInfo;
                                                //按配方详细数据来更新去更新变量表格的数据
                                                if (dataGroup is { IsDataGroup: true })
                                                {
                                                    for (var i = 0; i < dataGroup.GroupFormulaData.Count; i++)
                                                    {
                                                        if (dataGroup.GroupFormulaData[i].Id == recipeItem.Id)
                                                        {
                                                            if (dataGroup.GroupFormulaData[i].IntergerPlace != recipeItem.IntergerPlace)
                                                            {
                                                                dataGroup.GroupFormulaData[i].IntergerPlace =
                                                                    recipeItem.IntergerPlace;
                                                            }

                                                            if (dataGroup.GroupFormulaData[i].DecimalPlace != recipeItem.DecimalPlace)
                                                            {
                                                                dataGroup.GroupFormulaData[i].DecimalPlace =
                                                                    recipeItem.DecimalPlace;
                                                            }

                                                            // The element's limit flag follows the row. Only
                                                            // when limits are on are the limit values and their
                                                            // display text copied.
                                                            if (dataGroup.GroupFormulaData[i].IsNumericalLimit != recipeItem.NumericLimit.UseLimit)
                                                            {
                                                                dataGroup.GroupFormulaData[i].IsNumericalLimit = recipeItem.NumericLimit.UseLimit;
                                                            }

                                                            if (dataGroup.GroupFormulaData[i].IsNumericalLimit)
                                                            {
                                                                dataGroup.GroupFormulaData[i].MaxLimit = recipeItem.NumericLimit.MaxLimit.Data;
                                                                dataGroup.GroupFormulaData[i].MinLimit = recipeItem.NumericLimit.MinLimit.Data;
                                                                
                                                                // A constant limit is shown as text formatted with
                                                                // the row's decimal places and type. A variable
                                                                // limit has no fixed value, so it shows "N/A".
                                                                if(dataGroup.GroupFormulaData[i].MaxLimit.VariableType == VariableType.Constant)
                                                                    dataGroup.GroupFormulaData[i].InputMaxValue = dataGroup.GroupFormulaData[i].MaxLimit.Constant.SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType);
                                                                else
                                                                    dataGroup.GroupFormulaData[i].InputMaxValue = "N/A";

                                                                if(dataGroup.GroupFormulaData[i].MinLimit.VariableType == VariableType.Constant)
                                                                    dataGroup.GroupFormulaData[i].InputMinValue = dataGroup.GroupFormulaData[i].MinLimit.Constant.SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType);
                                                                else
                                                                    dataGroup.GroupFormulaData[i].InputMinValue = "N/A";
                                                            }

                                                            // Leading-zero is only ever switched on here, never
                                                            // off: an element that already has it keeps it.
                                                            if (!dataGroup.GroupFormulaData[i].IsLeadZero && recipeItem.IsLeadZero)
                                                            {
                                                                dataGroup.GroupFormulaData[i].IsLeadZero = recipeItem.IsLeadZero;
                                                            }
                                                        }
                                                    }
                                                }
                                                // Array element rows advance the address by the
                                                // whole array's StringLength, not by one element's
                                                // size.
                                                lastStrLength = dataGroup!.StringLength;
                                            }
                                            else
                                            {
                                                // A single entry with this Id gets every setting
                                                // from the row. It is added to the replacement list,
                                                // so it keeps its place in row order.
                                                var item = formulaDataInfos.FirstOrDefault(formulaDataItem => formulaDataItem.Id == recipeItem.Id);
                                                if (item is FormulaDataInfo fData)
                                                {

                                                    // Renaming an entry also rebuilds its index address
                                                    // from the formula name and the new item name.
                                                    if (fData.Name != recipeItem.DataItemName)
                                                    {
                                                        fData.Name = recipeItem.DataItemName;
                                                        fData.IndexAddress = $"RPWI_{studioRecipeFormulaInfos.DataProperty.FormulaName}_{recipeItem.DataItemName}";
                                                    }

                                                    // The entry's address is set to the running offset,
                                                    // so the addresses follow the row order.
                                                    if (fData.AdressNum != numIndexAdress)
                                                    {
                                                        fData.AdressNum = numIndexAdress;
                                                    }

                                                    if (fData.DataType != recipeItem.DataType)
                                                    {
                                                        fData.DataType = recipeItem.DataType;
                                                    }

                                                    if (fData.IntergerPlace != recipeItem.IntergerPlace)
                                                    {
                                                        fData.IntergerPlace = recipeItem.IntergerPlace;
                                                    }

                                                    if (fData.DecimalPlace != recipeItem.DecimalPlace)
                                                    {
                                                        fData.DecimalPlace = recipeItem.DecimalPlace;
                                                    }

                                                    if (fData.IsNumericalLimit != recipeItem.NumericLimit.UseLimit)
                                                    {
                                                        fData.IsNumericalLimit = recipeItem.NumericLimit.UseLimit;
                                                    }

                                                    if (fData.IsNumericalLimit)
                                                    {
                                                        fData.MaxLimit = recipeItem.NumericLimit.MaxLimit.Data;
                                                        fData.MinLimit = recipeItem.NumericLimit.MinLimit.Data;

                                                        if(fData.MaxLimit.VariableType == VariableType.Constant)
                                                            fData.InputMaxValue = fData.MaxLimit.Constant.SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType);
                                                        else
                                                            fData.InputMaxValue = "N/A";

                                                        if(fData.MinLimit.VariableType == VariableType.Constant)
                                                            fData.InputMinValue = fData.MinLimit.Constant.SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType);
                                                        else
                                                            fData.InputMinValue = "N/A";
                                                    }

                                                    // Unlike the array branch, leading-zero here is
                                                    // copied as it is, so it can also be switched off.
                                                    fData.IsLeadZero = recipeItem.IsLeadZero;

                                                    formulaDataInfoes.Add(fData!);
                                                    lastStrLength = fData.StringLength;
                                                }
                                                else
                                                {
                                                    // The helper gives min and max values from the row's
                                                    // digit counts and type; these become the new
                                                    // entry's constant limits.
                                                    DataTypeHelper.GetMinMaxValue(out var min, out var max, recipeItem.IntergerPlace,
                                                                                  recipeItem.DecimalPlace, recipeItem.DataType);
                                                    // No formula entry has this row's Id, so a new
                                                    // single entry is created from the row. Its address
                                                    // is the running offset, its StringLength is the
                                                    // type's word count, and its limits are constants in
                                                    // retentive memory.
                                                    var formulaItemData = FormulaDataInfo.FetchAsChild(new FormulaDataInfoDto
                                                    {
                                                        Id = recipeItem.Id,
                                                        Name = recipeItem.DataItemName,
                                                        AdressNum = numIndexAdress,
                                                        IndexAddress = $"RPWI_{studioRecipeFormulaInfos.DataProperty.FormulaName}_{recipeItem.DataItemName}",
                                                        DataType = recipeItem.DataType.ToDto(),
                                                        GroupLength = 1,
                                                        StringLength = recipeItem.DataType.GetWordCount(),
                                                        IntergerPlace = recipeItem.IntergerPlace,
                                                        DecimalPlace = recipeItem.DecimalPlace,
                                                        MaxLimit = new VariableDto()
                                                        {
                                                            Constant = max,
                                                            VariableType = VariableTypeDto.Constant,
                                                            Variable = new AddressDto
                                                            {
                                                                AddressType = AddressTypeDto.RetentiveMemory,
                                                                DataType = recipeItem.DataType.ToDto()
                                                            }
                                                        },
                                                        InputMaxValue = max.SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType),
                                                        MinLimit = new VariableDto()
                                                        {
                                                            Constant = min,
                                                            VariableType = VariableTypeDto.Constant,
                                                            Variable = new AddressDto
                                                            {
                                                                AddressType = AddressTypeDto.RetentiveMemory,
                                                                DataType = recipeItem.DataType.ToDto()
                                                            }
                                                        },
                                                        InputMinValue = min.SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType),
                                                        IsLeadZero = recipeItem.IsLeadZero,
                                                        Version = 2
                                                    });
                                                    formulaDataInfoes.Add(formulaItemData);
                                                    // Only the creation of a new entry causes the
                                                    // formula's entry list to be replaced; updates to
                                                    // existing entries are made in place on the objects
                                                    // above.
                                                    needUpdateFromula = true;
                                                    lastStrLength = formulaItemData!.StringLength;
                                                }
                                            }

                                            // For example, rows whose entries have StringLengths
                                            // 1, 2 and 1 get addresses 0, 1 and 3.
                                            numIndexAdress += lastStrLength;
                                        }

                                        // The formula's entry list is replaced with the collected
                                        // single entries, in the order of the rows that produced
                                        // them.
                                        if (needUpdateFromula)
                                        {
                                            fInfo.DataProperty.FormulaDataInfos = formulaDataInfoes;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion

                // The version is set before RefreshNew, so a later RefreshDataVersion call skips,
                // and the RecipeId rule's version check now lets rebuilds through.
                this.Data.Version = 1;
                // The rebuild runs even when applyToFormula is false, so every version-0 object
                // leaves this method with rows rebuilt from the current formula.
                RefreshNew();
            }

            // Null unless the write-back ran, so a caller can tell whether a formula was changed
            // and needs saving.
            return fInfo;
        }

        #endregion
    }
}
