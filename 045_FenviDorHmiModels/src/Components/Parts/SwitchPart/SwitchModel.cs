/*
 * Holds the editable state of a switch part and moves it to and from a SwitchInfoDto. Load creates
 * the model, and LoadCore first upgrades the DTO in place according to its Version: size limits,
 * the dynamic graph block, switch settings and tag status ids. LoadCore then builds each sub-model
 * from the DTO, turning the legacy indicator and tag properties into the newer indicator and tag
 * data for files before version 3, and runs the base load last. Save writes each sub-model that is
 * present back into a DTO, stamps version 7 and then runs the base save. GetDisplayName composes a
 * one-line summary of the switch actions and the register indicator by looking up names in the
 * current project's services, and uses the private helpers to turn enum values into localized
 * resource text.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using CWin = System.Windows;
using FenviDor;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesign;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.Tag;
using FenviDor.Components.Text;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Services;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Converters;
using ICSharpCode.Core;

using Int32 = System.Int32;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    /// <summary>
    /// 开关的数据模型。
    /// </summary>
    [Serializable]
    public class SwitchModel : ComponentBaseModel, ISwitchModel, IHasComment, IHasWritableTextModel
    {
        #region IGraphicModel 成员

        /// <summary>
        /// Fixed for every instance, so switch parts are recognised by graphic type and not by any
        /// stored value.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Switch; }
        }

        /// <summary>
        /// Position is not stored here but read through DisplaySettings, so it is only available
        /// once DisplaySettings has been loaded or assigned; reading it while DisplaySettings is
        /// null throws.
        /// </summary>
        public override IGraphicPosition Position
        {
            get
            {
                return DisplaySettings.Position;
            }
        }

        #endregion

        #region ISwitchModel 成员

        public bool IsIndicator { get; set; }

        public SwitchPropertyModel SwitchProperty { get; set; }

        /// <summary>
        /// Returns the same object as IndicatorProperty, typed as the read-only interface.
        /// </summary>
        public IIndicatorPropertyModel Indicator
        {
            get
            {
                return IndicatorProperty;
            }
        }

        public IndicatorPropertyModel IndicatorProperty { get; set; }

        /// <summary>
        /// Set only inside LoadCore, either from the newer Indicator DTO for version 3 and later,
        /// or by converting the legacy IndicatorProperty for older files; it stays null when
        /// neither applies.
        /// </summary>
        public IndicatorData NewIndicator { get; private set; }

        public TagPropertyModel TagProperty { get; set; }

        /// <summary>
        /// Set only inside LoadCore, either from the Tag DTO for version 3 and later or by
        /// converting the legacy TagProperty for older files.
        /// </summary>
        public TagData NewTag { get; private set; }

        public GraphPropertyModel GraphProperty { get; set; }

        public ControlSettingsPropertyModel ControlSettingsProperty { get; set; }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// LoadCore fills this from the DTO's dynamic graph block, which the upgrade step creates
        /// for files before version 2; for newer files it is only set when the file carries that
        /// block.
        /// </summary>
        [NotNull]
        public DynamicGraphModel DynamicGraphInfo { get; set; }

        public SwitchSettingsData SwitchSettings { get; set; }

        private Guid RecipeId { get; set; }

        #region ISwitchModel显示接口实现

        /// <summary>
        /// The explicit interface members below hand out the concrete properties through their
        /// interface types, so callers holding ISwitchModel get read-only access.
        /// </summary>
        ISwitchPropertyModel ISwitchModel.SwitchProperty
        {
            get { return SwitchProperty; }
        }

        ITagPropertyModel ISwitchModel.TagProperty
        {
            get { return TagProperty; }
        }

        IGraphPropertyModel ISwitchModel.GraphProperty
        {
            get { return GraphProperty; }
        }

        IControlSettingsPropertyModel ISwitchModel.ControlSettingsProperty
        {
            get { return ControlSettingsProperty; }
        }

        IDisplaySettingsWithConditionModel ISwitchModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IDynamicGraphModel ISwitchModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        IIndicator ISwitchModel.NewIndicator
        {
            get { return NewIndicator; }
        }

        ITagData ISwitchModel.NewTag
        {
            get { return NewTag; }
        }

        ISwitchSettingsData ISwitchModel.SwitchSettings
        {
            get { return SwitchSettings; }
        }
        #endregion
        #endregion

        #region 加载&保存
        /// <summary>
        /// The DTO passed in is upgraded in place by LoadCore, so the caller's object is changed as
        /// a side effect of loading.
        /// </summary>
        [NotNull]
        public static SwitchModel Load([NotNull] SwitchInfoDto switchInfoDto)
        {
            if (switchInfoDto == null)
            {
                throw new ArgumentNullException("switchInfoDto");
            }
            var result = new SwitchModel();
            result.LoadCore(switchInfoDto);
            return result;
        }

        /// <summary>
        /// Order matters here: every upgrade step rewrites the DTO before any model field is read
        /// from it. For example, the version 7 step must fill SwitchSettings before that value is
        /// copied into the model further down.
        /// </summary>
        private void LoadCore(SwitchInfoDto switchInfoDto)
        {
            // Files below version 1 get default size limits. A file whose DisplaySettings has no
            // Position skips this step.
            if (switchInfoDto.Version < 1)
            {
                //修正各种值，防止出现未定义错误
                if (switchInfoDto.DisplaySettings.Position != null)
                {
                    // Old files carried no size limits; forcing width and height to at least 1 with no
                    // upper bound keeps later sizing from working with undefined limits. A file with
                    // no position skips this and goes on with the later upgrades.
                    switchInfoDto.DisplaySettings.Position.MinWidth = 1;
                    switchInfoDto.DisplaySettings.Position.MaxWidth = double.PositiveInfinity;
                    switchInfoDto.DisplaySettings.Position.MinHeight = 1;
                    switchInfoDto.DisplaySettings.Position.MaxHeight = double.PositiveInfinity;
                }
            }

            // Any dynamic graph block stored by files before version 2 is replaced with a new one
            // that has a word control address and the Switch component type, so the later load
            // step always finds one for such files.
            if (switchInfoDto.Version < 2)
            {
                switchInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Switch
                };
            }

            // Files before version 7 have no SwitchSettings, so one is derived from the legacy
            // SwitchProperty before the model reads it.
            if (switchInfoDto.Version < 7)
            {
                switchInfoDto.SwitchSettings = SwitchPropertyDtoToSwitchSettingsDto.ToNewSwitchSettings(switchInfoDto.SwitchProperty);
            }

            // A negative Version skips every switch-specific field, and only the base load runs.
            if (switchInfoDto.Version >= 0)
            {
                IsIndicator = switchInfoDto.IsIndicator;
                // Version 1
                if (switchInfoDto.SwitchSettings != null)
                {
                    SwitchSettings = new SwitchSettingsData(switchInfoDto.SwitchSettings);
                }
                if (switchInfoDto.IndicatorProperty != null)
                {
                    // Version 0
                    IndicatorProperty = IndicatorPropertyModel.Load(switchInfoDto.IndicatorProperty);
                }
                // From version 3 on, the DTO carries the newer Indicator and Tag blocks directly.
                // Older files take the else branch, which converts the legacy IndicatorProperty
                // and TagProperty instead.
                if (switchInfoDto.Version > 2)
                {
                    // Version 3
                    if (switchInfoDto.Indicator != null)
                    {
                        NewIndicator = new IndicatorData(switchInfoDto.Indicator);
                    }
                    // Version 4
                    if (switchInfoDto.Tag != null)
                    {
                        // Files before version 6 get their tag statuses renumbered to match list
                        // positions. For example, ids [3, 0, 7] are sorted to [0, 3, 7] and become
                        // 0, 1, 2.
                        if (switchInfoDto.Version < 6)
                        {
                            //规范Id
                            List<TagStatusDto> tempResult = new List<TagStatusDto>(switchInfoDto.Tag.Statuses.OrderBy(t => t.Id));
                            switchInfoDto.Tag.Statuses.Clear();
                            // The statuses are sorted once by id before renumbering, and equal
                            // ids keep their relative order as OrderBy is stable.
                            for (int i = 0; i < tempResult.Count; i++)
                            {
                                var tempStatus = tempResult[i];
                                // Only statuses whose id differs from their position are
                                // rewritten; the rest keep their value.
                                if (tempStatus.Id != i)
                                {
                                    tempStatus.Id = i;
                                }
                                // Only for the Tag usage type, the language items of each status
                                // are renumbered 1..n in LanguageId order. Because the iteration
                                // variable is assigned to, the items are reference objects, so the
                                // change reaches tempStatus.Items. For example, ids [4, 2, 2] sort
                                // to [2, 2, 4] and become 1, 2, 3.
                                if (switchInfoDto.Tag.UsingType == TextUsingTypeDto.Tag)
                                {
                                    int id = 1;
                                    var commitStatusItems = tempStatus.Items.OrderBy(t => t.LanguageId).ToList();
                                    foreach (var item in commitStatusItems)
                                    {
                                        item.LanguageId = id;
                                        id++;
                                    }
                                }
                                // Keeps only items whose LanguageId appears once in the status,
                                // and every item sharing an id is dropped: ids [1, 1, 2] keep only
                                // the item with 2. After the Tag renumbering above the ids are
                                // distinct, so nothing is removed in that case.
                                tempStatus.Items =
                                    tempStatus.Items.Where(
                                        tagStatusLanguageDto =>
                                        tempStatus.Items.FindAll(t => t.LanguageId == tagStatusLanguageDto.LanguageId).Count <= 1).ToList();
                                // Statuses are added back in sorted order, so list position and
                                // the new id agree.
                                switchInfoDto.Tag.Statuses.Add(tempStatus);
                            }
                        }
                        // The tag data is built from the DTO after any renumbering, so it sees the
                        // corrected ids.
                        NewTag = new TagData(switchInfoDto.Tag);
                    }
                }
                else
                {
                    //新版之前的版本
                    if (switchInfoDto.IndicatorProperty != null)
                    {
                        // A file with no SwitchProperty is treated as having the switch function
                        // disabled.
                        bool enableSwitchFunction = switchInfoDto.SwitchProperty?.SwitchFunctionIsEnabled ?? false;
                        SwitchBitFuncInfoDto bitFunc;
                        // A bit or multi-bit indicator takes the address of the first bit action,
                        // and a word indicator takes the address of the first word action. The
                        // address is null when no such action exists, and any other register
                        // control type leaves NewIndicator unset.
                        switch (switchInfoDto.IndicatorProperty.RegisterControlType)
                        {
                            case RegisterControlTypeDto.BitRegister:
                            case RegisterControlTypeDto.MultiBitCombine:
                                bitFunc = switchInfoDto.SwitchProperty?.ActionList.FirstOrDefault(t => t is SwitchBitFuncInfoDto) as SwitchBitFuncInfoDto;
                                NewIndicator = new IndicatorData(switchInfoDto.IndicatorProperty.ToIndicator(enableSwitchFunction, bitFunc?.Address));
                                break;
                            case RegisterControlTypeDto.WordRegister:
                                var wordFunc = switchInfoDto.SwitchProperty?.ActionList.FirstOrDefault(t => t is SwitchWordFuncInfoDto) as SwitchWordFuncInfoDto;
                                NewIndicator = new IndicatorData(switchInfoDto.IndicatorProperty.ToIndicator(enableSwitchFunction, wordFunc?.Address));
                                break;
                        }
                    }
                    // Legacy tag settings are converted into the newer tag data only for files
                    // before version 3.
                    if (switchInfoDto.TagProperty != null)
                    {
                        NewTag = new TagData(switchInfoDto.TagProperty.ToTag());
                    }
                }
                // The legacy TagProperty is loaded for every version alongside NewTag, because
                // GetWritableTextModels and IsLanguageIndependent read it.
                if (switchInfoDto.TagProperty != null)
                {
                    // Version 0
                    TagProperty = TagPropertyModel.Load(switchInfoDto.TagProperty);
                }
                if (switchInfoDto.GraphProperty != null)
                {
                    // Version 0
                    GraphProperty = GraphPropertyModel.Load(switchInfoDto.GraphProperty);
                }
                if (switchInfoDto.ControlSettingsProperty != null)
                {
                    // Version 0
                    if (switchInfoDto.ControlSettingsProperty.VisibilityInfo != null)
                    {
                        // Visibility conditions are discarded when the enable type is Always
                        // or when visibility is not governed by control logic, so only conditions
                        // that can take effect reach the loaded model.
                        if ((switchInfoDto.ControlSettingsProperty.EnableType ==
                            ControlSettingsEnableTypeDto.Always) || (!switchInfoDto.ControlSettingsProperty.VisibilityInfo.IsControlLogic))
                        {
                            switchInfoDto.ControlSettingsProperty.VisibilityInfo.ConditionCollection?.Clear();

                        }
                    }

                    // The control settings are loaded after the visibility conditions above may
                    // have been cleared, so the model never holds conditions that cannot take
                    // effect.
                    ControlSettingsProperty = ControlSettingsPropertyModel.Load(switchInfoDto.ControlSettingsProperty);
                }
                // Loading DisplaySettings is what makes Position readable on this model.
                if (switchInfoDto.DisplaySettings != null)
                {
                    // Version 0
                    DisplaySettings = DisplaySettingsWithConditionModel.Load(switchInfoDto.DisplaySettings, false);
                }
                if (switchInfoDto.DynamicGraphInfo != null)
                {
                    // Version 1
                    DynamicGraphInfo = DynamicGraphModel.Load(switchInfoDto.DynamicGraphInfo);
                }
            }
            // The base fields are loaded after the switch fields, from the same upgraded DTO.
            base.LoadCore(switchInfoDto);
        }

        /// <summary>
        /// Writes into the caller's DTO and returns it. Each sub-block is created when missing and
        /// written only when the matching model part is non-null, so absent parts leave the DTO's
        /// existing content untouched.
        /// </summary>
        public SwitchInfoDto Save(SwitchInfoDto switchInfoDto)
        {
            if (switchInfoDto == null)
            {
                throw new ArgumentNullException("switchInfoDto");
            }
            // IsIndicator is written unconditionally, unlike the optional parts below.
            switchInfoDto.IsIndicator = IsIndicator;
            if (SwitchSettings != null)
            {
                if (switchInfoDto.SwitchSettings == null)
                {
                    switchInfoDto.SwitchSettings = new SwitchSettingsDto();
                }
                // SaveTo returns a new DTO that replaces whatever SwitchSettings the target held.
                switchInfoDto.SwitchSettings = SwitchSettings.SaveTo();
            }
            if (IndicatorProperty != null)
            {
                // Version 0
                if (switchInfoDto.IndicatorProperty == null)
                {
                    switchInfoDto.IndicatorProperty = new IndicatorPropertyInfoDto();
                }
                // The indicator property saves into the existing DTO object and does not replace
                // it.
                IndicatorProperty.Save(switchInfoDto.IndicatorProperty);
            }
            if (TagProperty != null)
            {
                // Version 0
                if (switchInfoDto.TagProperty == null)
                {
                    switchInfoDto.TagProperty = new TagPropertyInfoDto();
                }
                TagProperty.Save(switchInfoDto.TagProperty);
            }
            if (GraphProperty != null)
            {
                // Version 0
                if (switchInfoDto.GraphProperty == null)
                {
                    switchInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(switchInfoDto.GraphProperty);
            }
            if (ControlSettingsProperty != null)
            {
                // Version 0
                if (switchInfoDto.ControlSettingsProperty == null)
                {
                    switchInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
                }
                ControlSettingsProperty.Save(switchInfoDto.ControlSettingsProperty);
            }
            if (DisplaySettings != null)
            {
                // Version 0
                if (switchInfoDto.DisplaySettings == null)
                {
                    switchInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(switchInfoDto.DisplaySettings);
            }
            // DynamicGraphInfo is written only when the load set it; otherwise the DTO keeps an
            // empty dynamic graph block.
            if (switchInfoDto.DynamicGraphInfo == null)
            {
                // The dynamic graph block in the DTO is made non-null even when this model has no
                // DynamicGraphInfo to write into it.
                switchInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }
            {
                // Version 1
                DynamicGraphInfo?.Save(switchInfoDto.DynamicGraphInfo);
            }
            {
                // Version 3
                if (NewIndicator != null)
                {
                    if (switchInfoDto.Indicator == null)
                    {
                        switchInfoDto.Indicator = new IndicatorDto();
                    }
                    // SaveTo returns a new DTO that replaces the target's Indicator block.
                    switchInfoDto.Indicator = NewIndicator.SaveTo();
                }
            }
            {
                // Version 4
                if (NewTag != null)
                {
                    if (switchInfoDto.Tag == null)
                    {
                        switchInfoDto.Tag = new TagDto();
                    }
                    // As with the indicator, the Tag block is replaced by the DTO that SaveTo
                    // returns.
                    switchInfoDto.Tag = NewTag.SaveTo();
                }
            }
            // Version 7
            switchInfoDto.Version = 7;
            // The version is stamped before the base save runs, so a later Load skips every
            // upgrade step for this DTO.
            base.Save(switchInfoDto);
            return switchInfoDto;
        }
        #endregion

        #region IHasTextModel Members

        /// <summary>
        /// Requires TagProperty to be set. It yields one adapter per tag state, keyed by that
        /// state's Id and sharing the same TagProperty, and the result is built into a list at call
        /// time.
        /// </summary>
        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            return TagProperty.TagStateInfos.Select(tagStateInfo => new TagWritableTextModelAdapter(TagProperty, tagStateInfo.Id)).ToList();
        }

        /// <summary>
        /// Requires TagProperty to be set, like GetWritableTextModels.
        /// </summary>
        public bool IsLanguageIndependent
        {
            get { return TagProperty.IsLanguageIndependent; }
        }

        #endregion

        #region ISwitchModel 成员

        /// <summary>
        /// Collects three lists and then joins them: address texts from actions and the indicator,
        /// the matching function-type names, and standalone texts for window and function-key
        /// actions. It reads the current project's services throughout, and for formula indicator
        /// addresses it also writes into the address data.
        /// </summary>
        public string GetDisplayName()
        {
            List<string> addresss = new List<string>();
            List<string> switchTypes = new List<string>();
            List<string> indicatorAndTages = new List<string>();

            // Set only by formula-transfer and data-transfer actions, whose address entries
            // already carry their own brackets; this changes how the final string is wrapped.
            bool canDisplayType = false;

            if (SwitchSettings != null)
            {
                // Actions contribute only when the switch is in use and has an action list.
                if (SwitchSettings.UseSwitch && SwitchSettings.ActionList != null)
                {
                    foreach (var switchAction in SwitchSettings.ActionList)
                    {
                        switch (switchAction.Function)
                        {
                            // Adds an entry such as "[RP_Mix,D100,20]" made of recipe name,
                            // transfer address and formula length. An unknown RecipeId leaves the
                            // name and the length empty, because a null int interpolates as empty
                            // text.
                            case SwitchFunctionType.FormulaTransfer:
                                var switchActionItem = switchAction as IRecipeTransferSwitchActionData;
                                var formulasItem = HmiServices.ProjectService.CurrentProject.Services.FormulaService.Formulas.
                                    FirstOrDefault(p => p.Id == switchActionItem.RecipeId);
                                string recipeName = formulasItem?.Normal.Name;
                                string name = recipeName != null ? "RP_" + recipeName : string.Empty;
                                string transferRecipe = AddressHelper.GetAbbreviation(switchActionItem.Address, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                                    HmiServices.ProjectService.CurrentProject.Services.AddressLabelService);
                                int? fomulaLength = HmiServices.ProjectService.CurrentProject.Services.FormulaService.Formulas.
                                    FirstOrDefault(p => p.Id == switchActionItem.RecipeId)?.Normal.FormulaLength;
                                addresss.Add($"[{name},{transferRecipe},{fomulaLength}]");
                                switchTypes.Add(ResourceEnumTextConverter.Instance.Convert(switchAction.Function).ToString());
                                canDisplayType = true;
                                break;
                            case SwitchFunctionType.DataTransfer:
                                var transferDataItem = switchAction as IDataTransferSwitchActionData;
                                var sourceAddressStr = AddressHelper.GetAbbreviation(transferDataItem.SourceAddress, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                                    HmiServices.ProjectService.CurrentProject.Services.AddressLabelService);
                                var targetAddressStr = AddressHelper.GetAbbreviation(transferDataItem.TargetAddress, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                                    HmiServices.ProjectService.CurrentProject.Services.AddressLabelService);
                                // A variable capacity shows its address abbreviation, or null when
                                // no variable is set; a constant capacity shows the constant
                                // itself.
                                var capacityStr = transferDataItem.TransferCapacity.VariableType == Hmi.Components.Common.VariableType.Variable
                                    ? (transferDataItem.TransferCapacity.Variable != null
                                        ? AddressHelper.GetAbbreviation(transferDataItem.TransferCapacity.Variable, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                                            HmiServices.ProjectService.CurrentProject.Services.AddressLabelService)
                                        : null)
                                    : transferDataItem.TransferCapacity.Constant;
                                //[Address→Address,容量]切换类型
                                addresss.Add($"[{sourceAddressStr},{targetAddressStr},{capacityStr}]");
                                switchTypes.Add(ResourceEnumTextConverter.Instance.Convert(switchAction.Function).ToString());
                                canDisplayType = true;
                                break;
                            // Bit actions add the bare address abbreviation and leave
                            // canDisplayType false, so the final string wraps their entries in
                            // brackets.
                            case SwitchFunctionType.Bit:
                                var bitSwitchActionItem = switchAction as IBitSwitchActionData;
                                addresss.Add(AddressHelper.GetAbbreviation(bitSwitchActionItem.Address, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                                    HmiServices.ProjectService.CurrentProject.Services.AddressLabelService));
                                switchTypes.Add(ResourceEnumTextConverter.Instance.Convert(switchAction.Function).ToString());
                                break;
                            case SwitchFunctionType.Word:
                                var wordActionItem = switchAction as IWordSwitchActionData;
                                // A formula word address is shown as a fixed label followed by its
                                // RecipeAddress rather than by a device abbreviation.
                                AddressData addressDatas = wordActionItem.Address as AddressData;
                                if (addressDatas != null && addressDatas.IsFormula)
                                {
                                    string recipeName1 = "";
                                    addresss.Add($"配方寄存器：{recipeName1},{addressDatas.RecipeAddress}");
                                }
                                else
                                {

                                    addresss.Add(AddressHelper.GetAbbreviation(wordActionItem.Address, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                                        HmiServices.ProjectService.CurrentProject.Services.AddressLabelService));
                                }
                                switchTypes.Add(ResourceEnumTextConverter.Instance.Convert(switchAction.Function).ToString());

                                break;
                            // Window actions go to the standalone list and add no type name.
                            case SwitchFunctionType.Window:
                                var windowOperActionItem = switchAction as IWindowOperSwitchActionData;
                                string winStr = GetFuncTypeString(windowOperActionItem.FuncType);
                                switch (windowOperActionItem.FuncType)
                                {
                                    case SwitchWindowFuncType.Switch:
                                    case SwitchWindowFuncType.Close:
                                    case SwitchWindowFuncType.BackHome:
                                        // Switch, Close and BackHome look up the target among
                                        // Basic windows by UniqueId and append its Id after a
                                        // colon, for example "Switch:3". An unmatched window
                                        // leaves nothing after the colon.
                                        int? result = HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager.GetWindows(Hmi.Window.WindowType.Basic).
                                            FirstOrDefault(p => p.Settings.UniqueId == windowOperActionItem.Window)?.Settings.Id;
                                        winStr = $"{winStr}:{result}";
                                        break;
                                }
                                indicatorAndTages.Add(winStr);
                                break;
                            // These four function-key types share one data class, and GetContent
                            // picks the text for each.
                            case SwitchFunctionType.Keyboard:
                            case SwitchFunctionType.Macro:
                            case SwitchFunctionType.System:
                            case SwitchFunctionType.Print:
                                var functionKeySwitchActionData = switchAction as FunctionKeySwitchActionData;
                                indicatorAndTages.Add(GetContent(functionKeySwitchActionData));
                                break;
                        }
                    }
                }
            }

            // The indicator contributes only when it is in use, has a Usage, and is in register
            // mode.
            if (NewIndicator != null)
            {
                if (NewIndicator.UseIndicator)
                {
                    if (NewIndicator.Usage != null)
                    {
                        if (NewIndicator.Usage.DisplayType == IndicatorDisplayType.RegisterMode)
                        {
                            AddressData address = null;
                            // The address comes from the sub-setting that matches the control
                            // type; a missing sub-setting leaves it null.
                            IndicatorRegisterControlData control = NewIndicator.Usage.RegisterControl;
                            if (control != null)
                            {
                                switch (control.ControlType)
                                {
                                    case RegisterControlType.BitRegister:
                                        address = control.Bit?.Address;
                                        break;
                                    case RegisterControlType.WordRegister:
                                        address = control.Word?.Address;
                                        break;
                                    case RegisterControlType.MultiBitCombine:
                                        address = control.Combined?.Address;
                                        break;
                                }
                            }
                            // With no open project, the indicator adds neither an address nor a
                            // type name.
                            if (HmiServices.ProjectService.CurrentProject != null)
                            {
                                // For a formula address, this call modifies the address data
                                // itself. It takes the device id of the first Recipe device and a
                                // word register key for the recipe, and parses MainAddress from
                                // the text after the last underscore of RecipeAddress, so "R_25"
                                // gives 25. A non-numeric tail makes Convert.ToUInt32 throw.
                                if (address != null && address.IsFormula)
                                {
                                    IDevice device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.FirstOrDefault(x => x.DeviceType == DeviceType.Recipe);
                                    address.Raw.DeviceId = device.Id;
                                    if (address.RecipeId != Guid.Empty)
                                    {
                                        var key = new FormulaRegisterKey(address.RecipeId, FormulaRegisterType.Word);
                                        address.Raw.FormulaRegisterId = key;
                                        address.Raw.MainAddress = Convert.ToUInt32(address.RecipeAddress.Split('_').LastOrDefault());
                                    }
                                }
                                // A null address adds a null entry, which string.Join writes as
                                // empty text.
                                addresss.Add(address != null ? AddressHelper.GetAbbreviation(address, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                                    HmiServices.ProjectService.CurrentProject.Services.AddressLabelService, 0u, address != null && address.IsFormula, address == null ? "" : address.RecipeAddress)
                                    : null);
                                // The type name comes from the converter given the control type
                                // together with a fixed suffix, not from the action function as
                                // above.
                                switchTypes.Add(ResourceEnumTextConverter.Instance.MultiConvert(new object[] { NewIndicator.Usage.RegisterControl?.ControlType, "_2" }).ToString());
                            }
                        }
                    }
                }
            }

            string switchActionStr = string.Empty;
            if (addresss.Count > 0)
            {
                // Examples: a single bit action gives "[M0]Bit"; a single formula transfer gives
                // "[RP_Mix,D100,20]FormulaTransfer" with no extra brackets; any two entries give
                // "[a,b]" followed by the joined type names.
                if (!canDisplayType || (addresss.Count > 1))
                {
                    switchActionStr = "[" + string.Join(",", addresss) + "]" + string.Join(",", switchTypes);
                }
                else
                {
                    switchActionStr = string.Join(",", addresss) + string.Join(",", switchTypes);
                }
            }
            // Window and function-key texts follow the address part after a comma, or stand alone
            // when there is no address.
            if (indicatorAndTages.Count > 0)
            {
                if (addresss.Count > 0)
                {
                    switchActionStr += ",";
                }
                switchActionStr += string.Join(",", indicatorAndTages);
            }
            return switchActionStr;
        }

        /// <summary>
        /// Starts with the function type's text and appends space-separated details. A print action
        /// whose orientation matches neither case returns an empty string, and keyboard types with
        /// no extra branch show only type and key names.
        /// </summary>
        private string GetContent(FunctionKeySwitchActionData data)
        {
            string txt = string.Empty;
            SwitchFunctionType switchFunctionType = data.Function;
            string functionTypeStr = ResourceEnumTextConverter.Instance.Convert(switchFunctionType).ToString();
            switch (switchFunctionType)
            {
                case SwitchFunctionType.Keyboard:
                    // The key name comes first; only the five cases below add a further detail.
                    string keyboardStr = GetKeyboardString(data.KeyboardFunc.KeyboardFuncType);
                    txt = functionTypeStr + " " + keyboardStr;
                    switch (data.KeyboardFunc.KeyboardFuncType)
                    {
                        case SwitchKeyboardFuncType.Unicode:
                            txt = txt + " " + data.KeyboardFunc.Key;
                            break;
                        case SwitchKeyboardFuncType.MoveCursor:
                            string cursorStr = GetCursorString(data.KeyboardFunc.CursorDirection);
                            txt = txt + " " + cursorStr;
                            break;
                        case SwitchKeyboardFuncType.SelectText:
                            string textStr = GetTextString(data.KeyboardFunc.TextSelectionType);
                            txt = txt + " " + textStr;
                            break;
                        case SwitchKeyboardFuncType.ManipulateText:
                            string editStr = GetManipulateString(data.KeyboardFunc.TextManipulationType);
                            txt = txt + " " + editStr;
                            break;
                        case SwitchKeyboardFuncType.MapKeyboard:
                            string mapStr = GetMapString(data.KeyboardFunc.MapKeyboardFunction);
                            txt = txt + " " + mapStr;
                            break;
                    }

                    break;
                case SwitchFunctionType.Macro:
                    // The macro name comes from the current project's macro service.
                    string macroStr = HmiServices.ProjectService.CurrentProject.Services.MacroService.GetMacroName(data.MacroFunc.Macro);
                    txt = functionTypeStr + " " + macroStr;
                    break;
                case SwitchFunctionType.System:
                    string systemOperStr = ResourceEnumTextConverter.Instance.Convert(data.SystemFunc.SwitchFKeySystemType).ToString();
                    txt = functionTypeStr + " " + systemOperStr;
                    switch (data.SystemFunc.SwitchFKeySystemType)
                    {
                        case SwitchFKeySystemType.ExtendedMemoryIsEnabled:
                            string importStr = string.Empty;
                            // A path outside the three listed cases leaves an empty detail, so the
                            // text ends in a trailing space.
                            switch (data.SystemFunc.ExtendedMemoryPath)
                            {
                                case SwitchExtendedMemoryType.USB1:
                                    importStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}");
                                    break;
                                case SwitchExtendedMemoryType.USB2:
                                    importStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}");
                                    break;
                                case SwitchExtendedMemoryType.SD:
                                    importStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}");
                                    break;
                            }
                            txt = txt + " " + importStr;
                            break;
                        case SwitchFKeySystemType.ImportExportIsEnabled:
                            string impotExportStr = GetImportString(data.SystemFunc.ImportExportType);
                            txt = txt + " " + impotExportStr;
                            break;
                        case SwitchFKeySystemType.SpecifiedFileIsEnabled:
                            string backupOperStr = string.Empty;
                            // The HMI case reuses a resource key that belongs to the video media
                            // part.
                            switch (data.SystemFunc.SpecifiedFilePath)
                            {
                                case SwitchSpecifiedFileType.USB1:
                                    backupOperStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}");
                                    break;
                                case SwitchSpecifiedFileType.USB2:
                                    backupOperStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}");
                                    break;
                                case SwitchSpecifiedFileType.SD:
                                    backupOperStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}");
                                    break;
                                case SwitchSpecifiedFileType.HMI:
                                    backupOperStr = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaFileSources.HMI}");
                                    break;
                            }
                            txt = txt + " " + backupOperStr;
                            break;
                    }
                    break;
                case SwitchFunctionType.Print:
                    // Only the print orientation is shown, with its own resource text for each
                    // case.
                    switch (data.Print.PrintOrientation)
                    {
                        case SwitchPrintOrientation.Horizontal:
                            txt = functionTypeStr + " " + StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintHorizontal}");
                            break;
                        case SwitchPrintOrientation.Vertical:
                            txt = functionTypeStr + " " + StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintVertical}");
                            break;
                    }
                    break;
            }
            return txt;
        }

        /// <summary>
        /// Builds the resource key from the enum member's name, so each listed value needs a
        /// resource of that name; any unlisted value returns an empty string.
        /// </summary>
        private string GetFuncTypeString(SwitchWindowFuncType switchWindowFuncType)
        {
            string str = string.Empty;
            switch (switchWindowFuncType)
            {
                case SwitchWindowFuncType.Switch:
                case SwitchWindowFuncType.Close:
                case SwitchWindowFuncType.Return:
                case SwitchWindowFuncType.ControlBar:
                case SwitchWindowFuncType.BackHome:
                case SwitchWindowFuncType.Popup:
                    str = StringParser.Parse("${res:Switch.SwitchWindowFuncType." + switchWindowFuncType.ToString() + "}");
                    break;
            }
            return str;
        }

        /// <summary>
        /// Same key-from-name pattern as the window helper, and unlisted keyboard types give an
        /// empty string.
        /// </summary>
        private string GetKeyboardString(SwitchKeyboardFuncType switchKeyboardFuncType)
        {
            string str = string.Empty;
            switch (switchKeyboardFuncType)
            {
                case SwitchKeyboardFuncType.Unicode:
                case SwitchKeyboardFuncType.Return:
                case SwitchKeyboardFuncType.MoveCursor:
                case SwitchKeyboardFuncType.SelectText:
                case SwitchKeyboardFuncType.ManipulateText:
                case SwitchKeyboardFuncType.Backspace:
                case SwitchKeyboardFuncType.MapKeyboard:
                case SwitchKeyboardFuncType.Clear:
                case SwitchKeyboardFuncType.Cancel:
                    str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType." + switchKeyboardFuncType.ToString() + "}");
                    break;
            }
            return str;
        }

        /// <summary>
        /// Resource key built from the direction's name; unlisted directions give an empty string.
        /// </summary>
        private string GetCursorString(SwitchCursorDirection switchCursorDirection)
        {
            string str = string.Empty;
            switch (switchCursorDirection)
            {
                case SwitchCursorDirection.MoveLeft:
                case SwitchCursorDirection.MoveRight:
                case SwitchCursorDirection.MoveUp:
                case SwitchCursorDirection.MoveDown:
                case SwitchCursorDirection.BOL:
                case SwitchCursorDirection.EOL:
                case SwitchCursorDirection.First:
                case SwitchCursorDirection.Last:
                    str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection." + switchCursorDirection.ToString() + "}");
                    break;
            }
            return str;
        }

        /// <summary>
        /// Only Begin and End have text; any other selection type gives an empty string.
        /// </summary>
        private string GetTextString(SwitchTextSelectionType switchTextSelectionType)
        {
            string str = string.Empty;
            switch (switchTextSelectionType)
            {
                case SwitchTextSelectionType.Begin:
                case SwitchTextSelectionType.End:
                    str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextSelectionType." + switchTextSelectionType.ToString() + "}");
                    break;
            }
            return str;
        }

        /// <summary>
        /// Resource key built from the manipulation type's name; unlisted types give an empty
        /// string.
        /// </summary>
        private string GetManipulateString(SwitchTextManipulationType switchTextManipulationType)
        {
            string str = string.Empty;
            switch (switchTextManipulationType)
            {
                case SwitchTextManipulationType.Cut:
                case SwitchTextManipulationType.Paste:
                case SwitchTextManipulationType.Copy:
                case SwitchTextManipulationType.DeleteRow:
                    str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextManipulationType." + switchTextManipulationType.ToString() + "}");
                    break;
            }
            return str;
        }
        /// <summary>
        /// Resource key built from the map function's name; unlisted functions give an empty
        /// string.
        /// </summary>
        private string GetMapString(SwitchMapKeyboardFunction switchMapKeyboardFunction)
        {
            string str = string.Empty;
            switch (switchMapKeyboardFunction)
            {
                case SwitchMapKeyboardFunction.Forward:
                case SwitchMapKeyboardFunction.Return:
                case SwitchMapKeyboardFunction.Upward:
                case SwitchMapKeyboardFunction.Backward:
                case SwitchMapKeyboardFunction.Cancel:
                case SwitchMapKeyboardFunction.Downward:
                    str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction." + switchMapKeyboardFunction.ToString() + "}");
                    break;
            }
            return str;
        }
        /// <summary>
        /// Four values follow the key-from-name pattern, the two RW values use their own keys, and
        /// anything else gives an empty string.
        /// </summary>
        private string GetImportString(SwitchImportExportType switchImportExportType)
        {
            string str = string.Empty;
            switch (switchImportExportType)
            {
                case SwitchImportExportType.FormulaToHMI:
                case SwitchImportExportType.HMIToFormula:
                case SwitchImportExportType.ProjectToHMI:
                case SwitchImportExportType.HMIToProject:
                    str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView." + switchImportExportType.ToString() + "}");
                    break;
                // These keys are fixed names, not built from the enum member name like the cases
                // above.
                case SwitchImportExportType.HMIToRW:
                    str = StringParser.Parse("${res:ExportFromHmiToRw}");
                    break;
                case SwitchImportExportType.RWToHMI:
                    str = StringParser.Parse("${res:ImportFromRwToHmi}");

                    break;
            }
            return str;
        }
        #endregion
    }
}
