/*
 * Builds a recipe display editor as a tabbed conductor whose children are created from the current
 * project's services and the model's sub-settings, in a fixed order: normal settings, data
 * settings, table drawing, query, control settings, display settings and function buttons. A
 * display format change on the normal settings child flows through NormalData_PropertyChanged into
 * UpdateNormalDat, which rebuilds the column list of the recipe setting data before the data
 * settings child reloads it and the new format is published. Two private snapshots, one of the
 * fixed columns and one of the double-word list, let a switch back to an earlier format restore
 * earlier column settings. OK checks the recipe source and item titles before saving and updating
 * the operation record.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.Recipt;
using FenviDor.DAL;
using FenviDor.HMI;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.Recipe.DataConfig;
using FenviDor.Hmi.Components.Parts.Recipe.NormalInfo;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using StringParser = ICSharpCode.Core.StringParser;

#endregion

namespace FenviDor.Components.Parts.RecipePart
{
    /// <summary>
    /// Children in Items are found by type in LocateItem, and the query child leaves and rejoins
    /// Items at index 3 as the display format changes, so the order of additions in the constructor
    /// matters.
    /// </summary>
    [ImmutableKey("RecipeDisplayView")]
    public sealed class RecipeDisplayViewModel
        : ComponentConductorBase<RecipeDisplayInfo>, IHandle<RecipeQueryAddressLengthChangedMessage>
    {
        /// <summary>
        /// Held as a field because it is removed from and reinserted into Items; it stays null if
        /// the constructor finds no project.
        /// </summary>
        private readonly RecipeQueryViewModel _recipeQueryViewModel;
        /// <summary>
        /// Read by the format handler, UpdateNormalDat and OK, which all use it without a null
        /// check.
        /// </summary>
        private RecipeDataSettingsViewModel _recipeDataSettingsView;

        public RecipeDisplayViewModel([NotNull] RecipeDisplayInfo model)
            : base(model)
        {
            if (model == null) throw new ArgumentNullException("model");

            // The wait dialog stays up while the children are built and is closed by the using
            // block, also on the early return below.
            using (IProgressMonitor progressMonitor =
                AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Fs.ShowDialog.AyncDataMessage}")))
            {
                progressMonitor.Progress = double.NaN;
                IHmiProject project = HmiServices.ProjectService.CurrentProject;
                // With no current project no child is created, so Items stays empty and both view
                // model fields stay null.
                if (project == null)
                {
                    return;
                }
                RecipeNormalViewModel recipeNormalViewModel = GetRecipeNormalViewModel(model.RecipeNormalSetting,
                    project);
                Items.Add(recipeNormalViewModel);
                // The data settings child starts with the display format shown on the normal
                // settings child, so both agree before any change event.
                _recipeDataSettingsView = GetRecipeDataSettingsViewModel(model.RecipeSetting, project);
                _recipeDataSettingsView.Model.DisplayFormat =
                    recipeNormalViewModel.Model.ShowInfoConfig.DisplayFormat;
                Items.Add(_recipeDataSettingsView);
                var tableDrawingView = new TableDrawingViewModel(base.Model.TableDrawing, false, true) { IsVisible = true };
                Items.Add(tableDrawingView);
                _recipeQueryViewModel = GetRecipeQueryViewModel(model.RecipeQuery, project);
                Items.Add(_recipeQueryViewModel);
                // The query child is added and then removed for ComputerFormat, so that index 3
                // stays its slot when the format handler reinserts it.
                if (base.Model.RecipeNormalSetting.ShowDataConfig.DisplayFormat ==
                    RecipeDataFormat.ComputerFormat)
                {
                    Items.Remove(_recipeQueryViewModel);
                }

                var controlSettingsView = new ControlSettingsPropertyViewModel(Model.ControlSettings,
                    ControlSettings.None, new ControlSettingsPropertyViewNew
                    {
                    })
                {
                    ElementType = GuiQueryElementType.Recipe
                };
                Items.Add(controlSettingsView);
                {
                    var displaySettingsView =
                        new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false);
                    Items.Add(displaySettingsView);
                }
                DisplayName = StringParser.Parse("${res:RecipeDataDisplay}");
                Items.Add(new RecipeFunctionButtonViewModel(base.Model.ButtonViewInfo));
            }
        }

        private RecipeDataSettingsViewModel GetRecipeDataSettingsViewModel(RecipeSettingData data,
            IHmiProject project)
        {
            if (project == null) throw new ArgumentNullException("project");

            // The view model and its info both come from IoC; the info is loaded from the saved
            // data with the project's device, address label, formula, language and text library
            // services.
            RecipeDataSettingsViewModel dataSettingsViewModel = IoC.Resolve<RecipeDataSettingsViewModel>();
            dataSettingsViewModel.Model = IoC.Resolve<RecipeSettingInfo>()
                        .Load(data, project.Services.DeviceService,
                            project.Services.AddressLabelService, project.Services.FormulaService,
                            project.Services.LanguageConfigurationService,
                            project.Services.TextLibraryService);
            return dataSettingsViewModel;
        }

        /// <summary>
        /// Snapshot of the column list used outside double-word format; its fixed rows (empty Id)
        /// are matched again by DataItemName when leaving double-word format.
        /// </summary>
        private RecipeItemSettingDataList      D2CacheSettingData{get;set;}
        /// <summary>
        /// Snapshot of the double-word column list; its formula rows are reused by Id when
        /// double-word format is chosen again.
        /// </summary>
        private RecipeItemSettingDataList      DwCacheSetData{get;set;}

        private RecipeNormalViewModel GetRecipeNormalViewModel(RecipeNormalData data,
            [NotNull] IHmiProject project)
        {
            if (project == null) throw new ArgumentNullException("project");
            RecipeNormalViewModel normalViewModel = IoC.Resolve<RecipeNormalViewModel>();
            normalViewModel.Model = IoC.Resolve<RecipeNormalInfo>()
                        .Load(data, project.Services.DeviceService, project.Services.AddressLabelService);
            // Removing before adding keeps a single handler on the info even if IoC hands back an
            // instance that was already subscribed.
            normalViewModel.Model.ShowInfoConfig.PropertyChanged -= NormalData_PropertyChanged;
            normalViewModel.Model.ShowInfoConfig.PropertyChanged += NormalData_PropertyChanged;
            return normalViewModel;
        }

        private void NormalData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a DisplayFormat change triggers the rebuild; other property changes on the info
            // are ignored.
            if (e.PropertyName == "DisplayFormat")
            {
                _recipeDataSettingsView.Model.DisplayFormat =
                    Model.RecipeNormalSetting.ShowDataConfig.DisplayFormat;
                if (Model.RecipeNormalSetting.ShowDataConfig.DisplayFormat ==
                    RecipeDataFormat.ComputerFormat)
                {
                    Items.Remove(_recipeQueryViewModel);
                }
                else if (!Items.ToList()
                    .Where(x => x.Equals(_recipeQueryViewModel)).Any())
                {
                    // Index 3 puts the query child back after normal settings, data settings and
                    // table drawing, which is where the constructor placed it.
                    this.Items.Insert(3,_recipeQueryViewModel);
                }
                //配方格式切换时刷新
                IHmiProject project = HmiServices.ProjectService.CurrentProject;
                // The saved setting data takes the new format before UpdateNormalDat runs, since
                // that method branches on data.DisplayFormat.
                Model.RecipeSetting.DisplayFormat=Model.RecipeNormalSetting.ShowDataConfig.DisplayFormat;
                // With a null item list nothing is rebuilt or reloaded, but the format message
                // below is still published.
                if (Model.RecipeSetting.RecipeItemSettingList!=null) {
                    UpdateNormalDat(Model.RecipeSetting, project);
                    IoC.Resolve<RecipeDataSettingsViewModel>().Model = IoC.Resolve<RecipeSettingInfo>();
                    // The settings child's list is reloaded from the data just rebuilt, so the
                    // child shows the columns for the new format.
                    _recipeDataSettingsView.Model.RecipeItemSettingList = IoC.Resolve<RecipeItemSettingInfoList>().Load(
                        Model.RecipeSetting.RecipeItemSettingList,
                        project.Services.LanguageConfigurationService, project.Services.TextLibraryService,
                        project.Services.DeviceService, project.Services.AddressLabelService, 1);
                }
                // Other listeners on the aggregator learn the new format after the column list has
                // been rebuilt.
                FenviDor.Services.Fs.EventAggregator.Publish(new DisplayFormatUpdatMessage() {DisplayFormat = Model.RecipeSetting.DisplayFormat});
            }
        }

        /// <summary>
        /// Rebuilds data.RecipeItemSettingList for data.DisplayFormat: double-word format gets
        /// fixed columns followed by rows per formula data item, other formats get only fixed
        /// columns. A null or empty list is left unchanged.
        /// </summary>
        private void UpdateNormalDat(RecipeSettingData data,IHmiProject hmiProject)
        {
            if (data.RecipeItemSettingList!=null && data.RecipeItemSettingList.Count>0)
            {
                if (data.DisplayFormat==RecipeDataFormat.DoubleWordFormat)
                {
                    // Taken before the list is cleared, so it holds the rows of the format being
                    // left.
                    D2CacheSettingData = _recipeDataSettingsView.Model.RecipeItemSettingList.Data.Clone();

                    //数据格式为双字z移除所有的数据
                    data.RecipeItemSettingList.Clear();
                    //数据format为双字则 如果dataName==组号则进行移除
                    string  groupNumber  =StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}");
                    RecipeItemSettingData  groupNumberItem = data.RecipeItemSettingList.FirstOrDefault(x => x.Id==Guid.Empty && x.DataItemName ==groupNumber);
                    if (groupNumberItem!=null)
                    {
                        data.RecipeItemSettingList.Remove(groupNumberItem);
                    }
                    //数据format为双字则 如果dataName==序号则进行移除
                    string  itemNam  =StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Name}");
                    RecipeItemSettingData  itemNameItem = data.RecipeItemSettingList.FirstOrDefault(x => x.Id==Guid.Empty && x.DataItemName ==itemNam);
                    if (itemNameItem!=null)
                    {
                        data.RecipeItemSettingList.Remove(itemNameItem);
                    }
                    
                    //数据format为双字则 如果dataName==数据值则进行移除
                    string   value=StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Value}");
                    RecipeItemSettingData  valueItem = data.RecipeItemSettingList.FirstOrDefault(x => x.Id==Guid.Empty && x.DataItemName ==value);
                    if (valueItem!=null)
                    {
                        data.RecipeItemSettingList.Remove(valueItem);
                    }

                    IFormulaService    formulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
                    // With no recipe chosen, no formula columns can be built, so only the fixed
                    // columns are inserted. This returns before the double-word snapshot at the
                    // end is refreshed.
                    if (data.RecipeId==null||data.RecipeId==Guid.Empty)
                    {
                        var fixedColumns = new RecipeItemSettingDataList(hmiProject.Services.LanguageConfigurationService,
                            data.DisplayFormat);
                        for (int i = 0; i < fixedColumns.Count; i++) {
                            data.RecipeItemSettingList.Insert(i, fixedColumns[i]);
                        }
                        return;
                    }
                    // RecipeId goes through its string form into a Guid for the lookup; if the
                    // formula is missing or its DataProperty is not a FormulaDataPropertyInfo, no
                    // formula rows are added but fixed columns still are.
                    var formulaDataPropertyInfo = formulaService.GetFormula(Guid.Parse(data.RecipeId.ToString()))?.DataProperty as FormulaDataPropertyInfo;
                    if (formulaDataPropertyInfo != null)
                    {
                        // Number of language configurations, passed to every default row built
                        // below.
                        int count = hmiProject.Services.LanguageConfigurationService.Configurations.Count;
                        foreach (var item in formulaDataPropertyInfo.FormulaDataInfos)
                        {
                            // Only the constant part of each formula limit is carried into the
                            // row's limits.
                            VariableDto maxLimit = new VariableDto()
                            {
                                 Constant = item.MaxLimit.Constant
                            };
                            VariableDto minLimit = new VariableDto()
                            {
                                Constant = item.MinLimit.Constant
                            };
                            // A formula item whose non-empty Id already has a row is skipped, so a
                            // repeated Id yields rows only once.
                            if (data.RecipeItemSettingList.FirstOrDefault(x => x.Id == item.Id&&x.Id!=Guid.Empty)==null)
                            {
                                if (item.IsDataGroup)
                                {
                                    // A data group reuses every cached double-word row with its
                                    // Id; otherwise it gets GroupLength default rows numbered from
                                    // 1, so GroupLength 3 gives rows 1, 2 and 3.
                                    var childitem = DwCacheSetData?.Where(x => x.Id == item.Id);
                                    if (childitem != null && childitem.Any())
                                    {
                                        data.RecipeItemSettingList.AddRange(childitem);
                                        continue;
                                    }
                                    for (int i = 1; i <= item.GroupLength; i++)
                                    {
                                        RecipeItemSettingData recipeItemSettingData = new RecipeItemSettingData(RecipeItemSettingDto.Default(item.Id,
                                            item.Name, Hmi.DataTypeExtension.ToDto(item.DataType), (ushort) i, count,
                                            (sbyte) item.IntergerPlace,
                                            (byte) item.DecimalPlace, item.IsLeadZero, maxLimit, minLimit,true
                                            ));
                                        data.RecipeItemSettingList.Add(recipeItemSettingData);
                                    }
                                }
                                else
                                {
                                    // A single item reuses the first cached row with its Id, else
                                    // gets one default row with index 0.
                                    var t=DwCacheSetData?.FirstOrDefault(x=>x.Id==item.Id);
                                    if (t!=null)
                                    {
                                        data.RecipeItemSettingList.Add(t);
                                        continue;
                                    }
                                    RecipeItemSettingData recipeItemSetting = new RecipeItemSettingData(RecipeItemSettingDto.Default(item.Id, item.Name,
                                        Hmi.DataTypeExtension.ToDto(item.DataType), 0, count,
                                        (sbyte) item.IntergerPlace,
                                        (byte) item.DecimalPlace, item.IsLeadZero, maxLimit, minLimit,true
                                    ))
                                    {
                                    };
                                    data.RecipeItemSettingList.Add(recipeItemSetting);
                                }
                            }
                        }
                    }

                    string  GroupNumberGroup  =StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}");
                    // The group-number fixed row is taken out before the fixed columns for the
                    // format are put back at the top.
                    RecipeItemSettingData  groupNumberSetting = data.RecipeItemSettingList.FirstOrDefault(x => x.Id==Guid.Empty && x.DataItemName ==GroupNumberGroup);
                    if (groupNumberSetting!=null)
                    {
                        data.RecipeItemSettingList.Remove(groupNumberSetting);
                    }
                    
                    string RecipeName=StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                    // Every recipe-name fixed row is removed, not just the first.
                    var  recipeNameRecipeItems= data.RecipeItemSettingList.Where(x => x.Id==Guid.Empty && x.DataItemName ==RecipeName).ToList();
                    if (recipeNameRecipeItems!=null)
                    {
                        foreach (var recipeNameRecipeItem in recipeNameRecipeItems) {
                            data.RecipeItemSettingList.Remove(recipeNameRecipeItem);
                        }
                    }
                    // Fixed columns for the format are inserted at positions 0 onward, ahead of
                    // the formula rows.
                    var temp = new RecipeItemSettingDataList(hmiProject.Services.LanguageConfigurationService,
                        data.DisplayFormat);
                    for (int i = 0; i < temp.Count; i++) {
                        data.RecipeItemSettingList.Insert(i, temp[i]);
                    }
                    // Refreshes the double-word snapshot and returns, so D2CacheSettingData keeps
                    // the copy taken at the start of this branch.
                    DwCacheSetData = _recipeDataSettingsView.Model.RecipeItemSettingList.Data.Clone();
                    return;
                }
                else
                {
                    // Snapshot of the double-word column list taken before leaving that format. A
                    // later switch back reuses these per-formula rows by Id instead of rebuilding
                    // them with default settings. It is only taken when the list holds formula rows.
                    if (data.RecipeItemSettingList.Any(x => x.Id != Guid.Empty))
                    {
                        DwCacheSetData = _recipeDataSettingsView.Model.RecipeItemSettingList.Data.Clone();
                    }
                    // Outside double-word format no formula rows are kept: the list is cleared and
                    // refilled with fixed columns only.
                    data.RecipeItemSettingList.Clear();
                    var temp = new RecipeItemSettingDataList(hmiProject.Services.LanguageConfigurationService,
                        data.DisplayFormat);
                    for (int i = 0; i < temp.Count; i++)
                    {
                        // Each fixed column reuses the snapshot row with an empty Id and the same
                        // DataItemName. Add and Insert(i) both land at position i, as one row is
                        // added per pass; with three fixed columns and only the second cached,
                        // rows 0 and 2 are new and row 1 is the cached one.
                        var cutItem= D2CacheSettingData?.FirstOrDefault(x=>x.Id==Guid.Empty && x.DataItemName ==temp[i].DataItemName);
                        if (cutItem!=null)
                        {
                            data.RecipeItemSettingList.Add(cutItem);
                        }
                        else
                        {
                            data.RecipeItemSettingList.Insert(i, temp[i]);
                        }
                    }
                }
                // Reached only after the non-double-word rebuild; the double-word branch returns
                // before this line.
                D2CacheSettingData = _recipeDataSettingsView.Model.RecipeItemSettingList.Data.Clone();
            }
        }

        private RecipeQueryViewModel GetRecipeQueryViewModel(RecipeQueryData data,
            [NotNull] IHmiProject project)
        {
            if (project == null) throw new ArgumentNullException("project");

            // The query info gets the event aggregator from IoC along with the project's device
            // and address label services.
            RecipeQueryViewModel queryViewModel = IoC.Resolve<RecipeQueryViewModel>();
            queryViewModel.Model = IoC.Resolve<RecipeQueryInfo>()
                        .Load(data, IoC.Resolve<IEventAggregator>(), project.Services.DeviceService,
                            project.Services.AddressLabelService);
            return queryViewModel;
        }

        /// <summary>
        /// Maps each location frame to the first child of the matching type and leaves other frames
        /// to the base. First throws when no child matches, as for RecipeQuery while the query
        /// child is out of Items.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == RecipeDisplayLocationTable.RecipeNormalSetting)
            {
                return Items.First(t => t is RecipeNormalViewModel);
            }
            if (locationFrame == RecipeDisplayLocationTable.RecipeSetting)
            {
                return Items.First(t => t is RecipeDataSettingsViewModel);
            }
            if (locationFrame == RecipeDisplayLocationTable.RecipeQuery)
            {
                return Items.First(t => t is RecipeQueryViewModel);
            }
            if (locationFrame == RecipeDisplayLocationTable.TableDrawing)
            {
                return Items.First(t => t is TableDrawingViewModel);
            }
            if (locationFrame == RecipeDisplayLocationTable.DisplaySettings)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            if (locationFrame == RecipeDisplayLocationTable.ControlSettings)
            {
                return Items.First(t => t is ControlSettingsPropertyViewModel);
            }
            return base.LocateItem(locationFrame);
        }

        public void Handle(RecipeQueryAddressLengthChangedMessage message)
        {
            // The query child recomputes its address length whenever a
            // RecipeQueryAddressLengthChangedMessage arrives; a null model is skipped.
            _recipeQueryViewModel.Model?.RefreshQueryAddressLength();
        }

        public override void OK()
        {
            // Holds UseLabel from the common setting, and stays false when there is no common
            // setting.
            var isshowChinese = false;
            if (_recipeDataSettingsView.Model.RecipeCommonSetting!=null) {

                isshowChinese = _recipeDataSettingsView.Model.RecipeCommonSetting.UseLabel;
            }

            // Without a chosen recipe source OK shows a message and stops before saving and before
            // base.OK.
            if (_recipeDataSettingsView.Model.RecipeId == null || _recipeDataSettingsView.Model.RecipeId == Guid.Empty ) {
                string noMachineCodeMsg = StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectRecipeSource}");
                MessageService.ShowMessage(noMachineCodeMsg);
                return;
            }
            // Titles are checked only when the model is invalid and labels are not used; the first
            // item with an empty TitleDescriptionId stops OK, and an invalid model whose items all
            // have titles still goes on.
            if (!_recipeDataSettingsView.Model.IsValid&& !isshowChinese)
            {
                foreach (RecipeItemSettingInfo recipeItemSetting in _recipeDataSettingsView.Model.RecipeItemSettingList)
                {
                    if (recipeItemSetting.TitleDescriptionId == Guid.Empty)
                    {
                        string setTextLibDataIsNullMsg = StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TextLibDataIsNull}");
                        MessageService.ShowMessage(setTextLibDataIsNullMsg);
                        return;
                    }
                }              
            }
            // Formula info is saved only when the data settings child holds one.
            if (_recipeDataSettingsView.SaveFormulaInfo != null)
            {
                _recipeDataSettingsView.SaveFormulaInfo.Save();
            }
            // The operation record for this component's UniqueId is updated with the current
            // language's SN and the comment before the base OK runs.
            var info = Torvoto.Core.AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
            var uniqueId = Model.UniqueId;
            OperationRecordDAL.UpdateOperationRecordTextLib(uniqueId.ToString(), info.SN, Model.Comment);
           base.OK();
        }
    }
}
