/*
 * Keeps the model of a switch or indicator-light component as a CSLA child object, and converts it
 * to and from a SwitchInfoDto. CreateAsChild and FetchAsChild go through the DataPortal to
 * Child_Create or Child_Fetch. Child_Fetch first upgrades the DTO in place by its Version number
 * and then builds the children from it. Save writes the children back, stamps Version 7 and
 * refreshes the operation-record and recipe-log tables. Any change to a child recomputes
 * DisplayName and IconKey from SwitchSettings and Indicator. The Width, Height, X, Y and IsLocked
 * UI values are read from and written to DisplaySettings.Position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Services;
using System.Collections.ObjectModel;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.Tag;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;

// ReSharper disable CompareOfFloatsByEqualityOperator

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 开关/指示灯
    /// </summary>
    [Serializable]
    [ResourceKey("开关/指示灯")]
    public class SwitchInfo : ComponentBase<SwitchInfo>, IContainWindows, ISwitchInfo, IGraphPropertyable,
                              IHandle<AddressLabelChildChangedMessage>, IHandle<AddressLabelNameChangedMessage>,
                              IHasWritableTextModel, ISwitchModel
    {
        /// <summary>
        /// Set and read only through GraphicPosition and GetPosition. It is left out of
        /// serialization and CSLA undo, so it can be null after a copy or an undo.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private GraphicPosition _graphicPosition;

        /// <summary>
        /// Set from the isIndicator argument when created and copied from the DTO when fetched. The
        /// display name and icon logic below do not read it; they read SwitchSettings.UseSwitch and
        /// Indicator.UseIndicator.
        /// </summary>
        public static readonly PropertyInfo<bool> IsIndicatorProperty =
            RegisterProperty<bool>(c => c.IsIndicator);

        public bool IsIndicator
        {
            get { return GetProperty(IsIndicatorProperty); }
            set { SetProperty(IsIndicatorProperty, value); }
        }


        public static readonly PropertyInfo<SwitchPropertyInfo> SwitchPropertyProperty =
            RegisterProperty<SwitchPropertyInfo>(c => c.SwitchProperty, RelationshipTypes.Child);

        public SwitchPropertyInfo SwitchProperty
        {
            get { return GetProperty(SwitchPropertyProperty); }
            private set { SetProperty(SwitchPropertyProperty, value); }
        }


        public static readonly PropertyInfo<IndicatorPropertyInfo> IndicatorPropertyProperty =
            RegisterProperty<IndicatorPropertyInfo>(c => c.IndicatorProperty, RelationshipTypes.Child);

        /// <summary>
        /// The interface's Indicator member returns the IndicatorProperty child, not the Indicator
        /// data. The Indicator data is exposed as ISwitchModel.NewIndicator.
        /// </summary>
        IIndicatorPropertyModel ISwitchModel.Indicator
        {
            get { return IndicatorProperty; }
        }

        public IndicatorPropertyInfo IndicatorProperty
        {
            get { return GetProperty(IndicatorPropertyProperty); }
            private set { SetProperty(IndicatorPropertyProperty, value); }
        }
            
        /// <summary>
        /// The indicator model that Save, UpdateDisplayNameCore, UpdateIconKeyCore and the recipe
        /// log use. Child_Fetch builds it from DTO.Indicator when the DTO's Version is above 2.
        /// Otherwise ToNewIndicator converts the legacy IndicatorProperty.
        /// </summary>
        public static readonly PropertyInfo<IndicatorData> IndicatorPropertyDefine =
            RegisterProperty<IndicatorData>(c => c.Indicator, RelationshipTypes.Child);
        public IndicatorData Indicator
        {
            get { return GetProperty(IndicatorPropertyDefine); }
            private set { SetProperty(IndicatorPropertyDefine, value); }
        }
        
        public static readonly PropertyInfo<TagPropertyInfo> TagPropertyProperty =
            RegisterProperty<TagPropertyInfo>(c => c.TagProperty, RelationshipTypes.Child);

        public TagPropertyInfo TagProperty
        {
            get { return GetProperty(TagPropertyProperty); }
            private set { SetProperty(TagPropertyProperty, value); }
        }
        
        /// <summary>
        /// When the DTO's Version is above 2, Child_Fetch fills it from DTO.Tag, renumbering the
        /// status ids first for Versions below 6. Otherwise it is converted from the legacy
        /// TagProperty.
        /// </summary>
        public static readonly PropertyInfo<TagData> TagDataProperty =
            RegisterProperty<TagData>(c => c.Tag, RelationshipTypes.Child);
        /// <summary>
        /// 标签属性Model
        /// </summary>
        public TagData Tag
        {
            get { return GetProperty(TagDataProperty); }
            set { SetProperty(TagDataProperty, value); }
        }
        

        /// <summary>
        /// The only graph that IGraphPropertyable.GetGraphs yields.
        /// </summary>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty =
            RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);

        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        /// <summary>
        /// 操作权限属性
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsPropertyProperty =
            RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettingsProperty, RelationshipTypes.Child);
        /// <summary>
        /// 操作权限属性
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettingsProperty
        {
            // OnChildChanged keeps IsEnabled equal to SwitchSettings.UseSwitch, and
            // IsPropertyEffective reports this property as effective only while the switch is in
            // use.
            get { return GetProperty(ControlSettingsPropertyProperty); }
            set { SetProperty(ControlSettingsPropertyProperty, value); }
        }

        /// <summary>
        /// Owns the Position that Position, SetUIPropertyValue and GetUIPropertyValue read and
        /// write, so it must be non-null before any of those run.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 展示设置
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// On creation its ComponentType is set to Switch. A DTO below Version 2 gets a new
        /// word-address DTO in its place before loading.
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        /// <summary>
        /// 动态图形属性对象
        /// </summary>
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }
        
        /// <summary>
        /// While UseSwitch is true, its ActionList drives the display name, the icon key, the
        /// referenced window ids, the operation record and the switch recipe log.
        /// </summary>
        public static readonly PropertyInfo<SwitchSettingsData> SwitchSettingsProperty =
            RegisterProperty<SwitchSettingsData>(c => c.SwitchSettings, RelationshipTypes.Child);

        public SwitchSettingsData SwitchSettings
        {
            get { return GetProperty(SwitchSettingsProperty); }
            set { SetProperty(SwitchSettingsProperty, value); }
        }
        /// <summary>
        /// These explicit ISwitchModel members hand out the CSLA children typed as model interfaces
        /// without copying them.
        /// </summary>
        IIndicator ISwitchModel.NewIndicator
        {
            get { return Indicator; }
        }
        public ITagData NewTag
        {
            get { return Tag; }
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
        ISwitchPropertyModel ISwitchModel.SwitchProperty
        {
            get { return SwitchProperty; }
        }

        private readonly StringBuilder _displayNameStringBuilder = new StringBuilder();
        
        /// <summary>
        /// Private so that instances are made only through CreateAsChild or FetchAsChild and the
        /// DataPortal.
        /// </summary>
        private SwitchInfo()
        {
        }
        
        /// <summary>
        /// The defaults make a switch that controls a bit register. DataPortal.CreateChild passes
        /// the three arguments to Child_Create.
        /// </summary>
        public static SwitchInfo CreateAsChild(int componentId, bool isIndicator=false,RegisterControlType type= RegisterControlType.BitRegister)
        {
            return DataPortal.CreateChild<SwitchInfo>(componentId, isIndicator, type);
        }

        /// <summary>
        /// Builds a fresh component. BypassPropertyChecks sets the properties without running CSLA
        /// rules or authorization. Every child is created whatever the mode, so none of them is
        /// null after creation.
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(int componentId, bool isIndicator, RegisterControlType type)
        {
            using (BypassPropertyChecks)
            {
                SwitchSettings = new SwitchSettingsData(new Components.Parts.SwitchNew.SwitchSettingsDto());
                Indicator = new IndicatorData();
                Tag = new TagData();
                GraphProperty = GraphPropertyInfo.CreateAsChild();
                ControlSettingsProperty = ControlSettingsPropertyInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                DynamicGraphInfo.ComponentType =Hmi.Components.ComponentType.Switch;
                ComponentId = componentId;
                // The current project's device service is passed to each indicator data
                // constructor below.
                var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                // Indicator mode: the usage's register control gets the requested type. Only the
                // matching Bit, Word or Combined part is built, and the other two are nulled. For
                // example, WordRegister yields a Word part with DataType.Int16. An unlisted type
                // leaves the parts as the usage constructor made them.
                if (isIndicator)
                {
                    Indicator.UseIndicator = true;
                    Indicator.Usage = new FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage.IndicatorUsageData(deviceService)
                    {
                        RegisterControl = { ControlType=type}
                    };
                    switch (type)
                    {
                        case RegisterControlType.BitRegister:
                            Indicator.Usage.RegisterControl.Bit=new FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit.IndicatorBitData(deviceService);
                            Indicator.Usage.RegisterControl.Word = null;
                            Indicator.Usage.RegisterControl.Combined = null;
                            break;
                        case RegisterControlType.WordRegister:
                            Indicator.Usage.RegisterControl.Bit=null;
                            Indicator.Usage.RegisterControl.Word = new FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord.IndicatorWordData(deviceService,DataType.Int16);
                            Indicator.Usage.RegisterControl.Combined = null;
                            break;
                        case RegisterControlType.MultiBitCombine:
                            Indicator.Usage.RegisterControl.Bit=null;
                            Indicator.Usage.RegisterControl.Word = null;
                            Indicator.Usage.RegisterControl.Combined = new FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined.IndicatorCombinedData(deviceService);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Switch mode: the switch is turned on with an empty action list, and
                    // Indicator keeps whatever defaults its constructor gives.
                    SwitchSettings.UseSwitch = true;
                    SwitchSettings.ActionList = new SwitchActionDataList();
                }
                IsIndicator = isIndicator;
            }
            // The parameterless creation step runs after the bypass block ends, once every child
            // above exists.
            Child_Create();
        }

        /// <summary>
        /// The DataPortal routes the DTO to Child_Fetch.
        /// </summary>
        public static SwitchInfo FetchAsChild(SwitchInfoDto switchInfoDto)
        {
            return DataPortal.FetchChild<SwitchInfo>(switchInfoDto);
        }

        /// <summary>
        /// Loads from a DTO in two phases. The DTO is first upgraded in place according to its
        /// Version, so the caller's object is changed. Then the children are built from it. A child
        /// whose DTO part is null is left unset, so after a fetch any child property can be null.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [UsedImplicitly]
        private void Child_Fetch(SwitchInfoDto switchInfoDto)
        {
            if (switchInfoDto == null)
            {
                throw new ArgumentNullException(nameof(switchInfoDto));
            }
            // Saved data older than version 1 gets fixed size limits: a minimum of 1 and no
            // maximum for both width and height. If the DTO has no position, the limits are
            // skipped and loading continues with the later upgrade steps.
            if (switchInfoDto.Version < 1)
            {
                if (switchInfoDto.DisplaySettings.Position != null)
                {
                    switchInfoDto.DisplaySettings.Position.MinWidth = 1d;
                    switchInfoDto.DisplaySettings.Position.MaxWidth = Double.PositiveInfinity;
                    switchInfoDto.DisplaySettings.Position.MinHeight = 1d;
                    switchInfoDto.DisplaySettings.Position.MaxHeight = Double.PositiveInfinity;
                }
            }

            // Below Version 2, any dynamic-graph data in the DTO is replaced by a new DTO with a
            // word address and the Switch component type.
            if (switchInfoDto.Version < 2)
            {
                switchInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress =  FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Switch
                };
            }
            // Below Version 7, SwitchSettings is rebuilt from the legacy SwitchProperty,
            // overwriting any SwitchSettings in the DTO. This runs before ToNewIndicator, which
            // reads the rebuilt UseSwitch.
            if (switchInfoDto.Version < 7)
            {
                switchInfoDto.SwitchSettings =
                    Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.SwitchPropertyDtoToSwitchSettingsDto.ToNewSwitchSettings(switchInfoDto.SwitchProperty);
            }

            using (BypassPropertyChecks)
            {
                IsIndicator = switchInfoDto.IsIndicator;
                if (switchInfoDto.SwitchSettings != null)
                {
                    SwitchSettings = new SwitchSettingsData(switchInfoDto.SwitchSettings);
                }

                // Version selects the DTO shape: 3 and above use Indicator and Tag directly, and 0
                // to 2 convert the legacy IndicatorProperty and TagProperty. For example, Version
                // 2 takes the else branch and Version 3 does not.
                if (switchInfoDto.Version > 2)
                {
                    if (switchInfoDto.Indicator != null)
                    {
                        Indicator = new IndicatorData(switchInfoDto.Indicator);
                    }

                    if (switchInfoDto.Tag != null)
                    {
                        // Only Versions 3 to 5 reach this renumbering, because this branch needs
                        // Version above 2.
                        if (switchInfoDto.Version < 6)
                        {
                            SyncAndInitSwitchTagStatusId(switchInfoDto);
                        }
                        Tag = new TagData(switchInfoDto.Tag);
                    }
                }
                else
                {
                    if (switchInfoDto.IndicatorProperty != null)
                    {
                        ToNewIndicator(switchInfoDto);
                    }

                    if (switchInfoDto.TagProperty != null)
                    {
                        Tag = new TagData(switchInfoDto.TagProperty.ToTag());
                    }
                }

                if (switchInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(switchInfoDto.GraphProperty);
                }
                if (switchInfoDto.ControlSettingsProperty != null)
                {
                    // When the control is always enabled, or control logic is off, the stored
                    // visibility conditions are cleared from the DTO before loading, so they do
                    // not come back.
                    if (switchInfoDto.ControlSettingsProperty.VisibilityInfo != null)
                    {
                        if (switchInfoDto.ControlSettingsProperty.EnableType == ControlSettingsEnableTypeDto.Always
                            || switchInfoDto.ControlSettingsProperty.VisibilityInfo.IsControlLogic == false)
                        {
                            switchInfoDto.ControlSettingsProperty.VisibilityInfo.ConditionCollection?.Clear();
                        }
                    }
                    ControlSettingsProperty = ControlSettingsPropertyInfo.FetchAsChild(switchInfoDto.ControlSettingsProperty);
                }
                if (switchInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(switchInfoDto.DisplaySettings, false);
                }

                if (switchInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo =
                        DynamicGraphInfo.FetchAsChild(switchInfoDto.DynamicGraphInfo);
                }
            }
            // The base class's fetch runs last, after this component's own children are set from
            // the same DTO.
            base.Child_Fetch(switchInfoDto);
        }
        /// <summary>
        /// Builds Indicator from the legacy IndicatorProperty, passing UseSwitch from the
        /// already-upgraded SwitchSettings (false when absent). The address comes from the first
        /// matching action in the legacy SwitchProperty. Bit and MultiBitCombine take the first bit
        /// action, and WordRegister takes the first word action. With no SwitchProperty or no such
        /// action, the address passed is null. Any other register type leaves Indicator unchanged.
        /// </summary>
        private void ToNewIndicator(SwitchInfoDto switchInfoDto)
        {
            bool useSwitch= switchInfoDto.SwitchSettings?.UseSwitch ?? false;
            switch (switchInfoDto.IndicatorProperty.RegisterControlType)
            {
                case RegisterControlTypeDto.BitRegister:
                case RegisterControlTypeDto.MultiBitCombine:
                    var indicatorBit = switchInfoDto.SwitchProperty?.ActionList.FirstOrDefault(t => t is SwitchBitFuncInfoDto) as SwitchBitFuncInfoDto;
                    Indicator = new IndicatorData(switchInfoDto.IndicatorProperty.ToIndicator(useSwitch,indicatorBit?.Address));
                    break;
                case RegisterControlTypeDto.WordRegister:
                    var indicatorWord = switchInfoDto.SwitchProperty?.ActionList.FirstOrDefault(t => t is SwitchWordFuncInfoDto) as SwitchWordFuncInfoDto;
                    Indicator = new IndicatorData(switchInfoDto.IndicatorProperty.ToIndicator(useSwitch,indicatorWord?.Address));
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Rebuilds the tag status list in ascending old Id order and renumbers the ids from 0. For
        /// example, ids 3, 7 and 5 become 0, 1 and 2, taken in the order 3, 5, 7. OrderBy is
        /// stable, so equal ids keep their list order.
        /// </summary>
        private static void SyncAndInitSwitchTagStatusId(SwitchInfoDto switchInfoDto)
        {
            var originStatues = new List<TagStatusDto>(switchInfoDto.Tag.Statuses);
            switchInfoDto.Tag.Statuses.Clear();
            int tagStatusId = 0;
            foreach (var tempStatus in originStatues.OrderBy(t=>t.Id))
            {
                if (tempStatus.Id!=tagStatusId)
                {
                    tempStatus.Id = tagStatusId;
                }

                // For the Tag using type, each status's items get language ids 1, 2, 3 and so on,
                // in ascending order of their old ids, so every id in a status is unique.
                if (switchInfoDto.Tag.UsingType==Components.Text.TextUsingTypeDto.Tag)
                {
                    int langId = 1;
                    foreach (var itemDto in tempStatus.Items.OrderBy(t=>t.LanguageId))
                    {
                        itemDto.LanguageId = langId;
                        langId++;
                    }
                }
                // Drops every item whose language id occurs more than once, removing all copies,
                // not all but one. For example, ids [1,1,2] leave only [2]. After the renumbering
                // above, nothing is dropped in Tag mode.
                tempStatus.Items =
                    tempStatus.Items.Where(tagStatusLanguageDto =>
                                    tempStatus.Items.FindAll(t => t.LanguageId == tagStatusLanguageDto.LanguageId).Count <= 1)
                                .ToList();
                switchInfoDto.Tag.Statuses.Add(tempStatus);
                tagStatusId++;
            }
        }

        /// <summary>
        /// Writes each non-null child into the given DTO. SwitchSettings, Indicator and Tag are
        /// replaced by the DTO their SaveTo returns. The graph, control, display and dynamic-graph
        /// children write into the object already in the DTO. As side effects it then updates the
        /// operation-record table and the recipe logs, passes the DTO to the base save and returns
        /// the same DTO.
        /// </summary>
        public SwitchInfoDto Save(SwitchInfoDto switchInfoDto)
        {
            if (switchInfoDto == null)
            {
                throw new ArgumentNullException(nameof(switchInfoDto));
            }
            switchInfoDto.IsIndicator = IsIndicator;
            if (SwitchSettings != null)
            {
                if (switchInfoDto.SwitchSettings == null)
                {
                    switchInfoDto.SwitchSettings = new Components.Parts.SwitchNew.SwitchSettingsDto();
                }
                switchInfoDto.SwitchSettings = SwitchSettings.SaveTo();
            }

            if (GraphProperty != null)
            {
                if (switchInfoDto.GraphProperty == null)
                {
                    switchInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(switchInfoDto.GraphProperty);
            }
            if (ControlSettingsProperty != null)
            {
                if (switchInfoDto.ControlSettingsProperty == null)
                {
                    switchInfoDto.ControlSettingsProperty =
                        new ControlSettingsPropertyInfoDto();
                }
                ControlSettingsProperty.Save(switchInfoDto.ControlSettingsProperty);
            }
            if (DisplaySettings!= null)
            {
                if (switchInfoDto.DisplaySettings == null)
                {
                    switchInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(switchInfoDto.DisplaySettings);
            }
            if (DynamicGraphInfo!= null)
            {
                if (switchInfoDto.DynamicGraphInfo == null)
                {
                    switchInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(switchInfoDto.DynamicGraphInfo);
            }
            if (Indicator != null)
            {
                if (switchInfoDto.Indicator == null)
                {
                    switchInfoDto.Indicator = new Components.Parts.Indicator.IndicatorDto();
                }
                switchInfoDto.Indicator = this.Indicator.SaveTo();
            }
            if (Tag != null)
            {
                if (switchInfoDto.Tag == null)
                {
                    switchInfoDto.Tag = new TagDto();
                }
                switchInfoDto.Tag = this.Tag.SaveTo();
            }
            // 7 is the highest Version that Child_Fetch tests. A saved DTO reloads with no upgrade
            // steps and takes the Version above 2 branch.
            switchInfoDto.Version = 7;

            // An enabled switch gets an operation record named "DisplayName_ComponentId", for
            // example "[D0]K_5", or an empty name when there is no ProjectContext. Its text for
            // the current language is rewritten with the stored description if one exists,
            // otherwise with Comment. Without an enabled switch the record is deleted.
            if (SwitchSettings != null&&SwitchSettings.UseSwitch)
            {
                string dispalyName = ProjectContext == null ? String.Empty : (DisplayName + "_" + ComponentId);
                OperationRecordDAL.InsertOperationRecordComponent(UniqueId.ToString(), Location, dispalyName,
                                                                  GraphicType.ToString(), WindowId, false, false);
                var info = Torvoto.Core.AppService.Invoke<HMI.LanguageInfo>("GetCurrentLanguageInfo");
                DataTable currentRecordText = OperationRecordDAL.GetRecordTextLibForSN(UniqueId.ToString(), info.SN);
                if (currentRecordText.Rows.Count > 0)
                {
                    OperationRecordDAL.UpdateOperationRecordTextLib(UniqueId.ToString(), info.SN,
                                                                    currentRecordText.Rows[0]["Description"].ToString());
                }
                else
                {
                    string description = Comment;
                    OperationRecordDAL.UpdateOperationRecordTextLib(UniqueId.ToString(), info.SN, description);
                }
            }
            else
            {
                OperationRecordDAL.DeleteOperationRecordComponentByComponentId(UniqueId.ToString());
            }
            //开关-更新配方表----start
            RecipeFunctionDAL.DelRecipeLogInfo((int)RecipeOperType.BitSwitch, WindowId, UniqueId.ToString());
            // The component's BitSwitch log rows are always deleted first and then re-added, one
            // for each word action whose address is a formula. This way, repeated saves do not
            // pile up duplicates, and disabling the switch leaves no rows.
            if (SwitchSettings!=null && SwitchSettings.UseSwitch)
            {
                foreach (var action in SwitchSettings.ActionList)
                {              
                    var wordAction = action as FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData;
                    if (wordAction != null&&wordAction.Address.IsFormula)
                    {
                        RecipeFunctionDAL.AddRecipeLogInfo((int)RecipeOperType.BitSwitch, wordAction.Address.RecipeId.ToString(), wordAction.Address.RecipeDataId.ToString(), WindowId, UniqueId.ToString());
                    }
                }
            }
            //开关-更新配方表----end

            //指示灯-更新配方表----start
            RecipeFunctionDAL.DelRecipeLogInfo((int)RecipeOperType.BitEditor, WindowId, UniqueId.ToString());
            // The BitEditor log is rebuilt the same way. A row is added only for an enabled
            // indicator in register mode with a word register whose address is a formula.
            if (Indicator != null&&Indicator.UseIndicator && Indicator.Usage.DisplayType == IndicatorDisplayType.RegisterMode 
                && Indicator.Usage.RegisterControl.ControlType == RegisterControlType.WordRegister)
            {
                var ad = Indicator.Usage.RegisterControl.Word.Address;
                if (ad.IsFormula)
                {
                    RecipeFunctionDAL.AddRecipeLogInfo((int)RecipeOperType.BitEditor, ad.RecipeId.ToString(), ad.RecipeDataId.ToString(), WindowId, UniqueId.ToString());
                }
            }
            // 指示灯-更新配方表----end

            base.Save(switchInfoDto);
            return switchInfoDto;
        }

        /// <summary>
        /// A change to SwitchSettings.UseSwitch is mirrored into ControlSettingsProperty.IsEnabled.
        /// Every child change, of any kind, then recomputes the display name and the icon key.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (ReferenceEquals(e.ChildObject, SwitchSettings) && e.PropertyChangedArgs.PropertyName == SwitchSettingsData.UseSwitchProperty.Name)
            {
                ControlSettingsProperty.IsEnabled = SwitchSettings.UseSwitch;
            }
            UpdateDisplayName();
            UpdateIconKey();
        }

        /// <summary>
        /// Builds DisplayName from three lists: address parts in strValue, function texts in
        /// strKeyValue, and window or function-key texts in strKeyboardFunValue. Without current
        /// project services it returns early, and DisplayName stays as it was.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            if (HmiServices.ProjectService.CurrentProject?.Services == null)
            {
                return;
            }
            List<string> strValue = new List<string>();
            List<string> strKeyValue = new List<string>();
            List<string> strKeyboardFunValue = new List<string>();
            bool isFormula = false;
            if (SwitchSettings != null&&SwitchSettings.UseSwitch&&(SwitchSettings.ActionList!=null))
            {
                foreach (var action in SwitchSettings.ActionList)
                {
                    switch (action.Function)
                    {
                        // Recipe transfer adds "[RP_name,address,length]", for example
                        // "[RP_Mix,D100,10]". An unknown recipe gives an empty name part and an
                        // empty length. isFormula later decides whether the value gets extra
                        // brackets.
                        case SwitchFunctionType.FormulaTransfer:
                            var recipeAction = action as IRecipeTransferSwitchActionData;
                            var recipeName =
                                HmiServices
                                    .ProjectService.CurrentProject.Services.FormulaService
                                    .Formulas.FirstOrDefault(p => p.Id == recipeAction.RecipeId)?.Normal.Name;
                            string tempRecipe = recipeName != null ? "RP_" + recipeName : string.Empty;
                            string temprecipefuncaddress = recipeAction.Address.GetAbbreviation(ProjectContext.Services.DeviceService, ProjectContext.Services.AddressLabelService, 0u, false, "");
                            int? rpn =
                                HmiServices.ProjectService.CurrentProject.Services.FormulaService
                                          .Formulas.FirstOrDefault(p => p.Id == recipeAction.RecipeId)?.Normal.FormulaLength;
                            strValue.Add(string.Format("[{0},{1},{2}]", tempRecipe, temprecipefuncaddress,rpn));
                            strKeyValue.Add(Torvoto.Obdetor.Commons.Windows.Converters.ResourceEnumTextConverter.Instance.Convert(action.Function).ToString());
                            isFormula = true;
                            break;
                        // For both source and target, a formula address shows as the fixed label,
                        // and any other AddressData shows as its abbreviation. A non-AddressData
                        // address stays null and prints as empty. The third part is the variable's
                        // abbreviation, or the constant when the capacity is a constant.
                        case SwitchFunctionType.DataTransfer:
                            var info = action as IDataTransferSwitchActionData;
                            object sourceAddress = null;
                            object targetAddress = null;
                            var sourceAdjaddress = info.SourceAddress as AddressData;
                            if (sourceAdjaddress != null)
                            {
                                if (sourceAdjaddress.IsFormula)
                                {
                                    sourceAddress = "配方组";
                                }
                                else
                                {
                                    sourceAddress = info.SourceAddress.GetAbbreviation(ProjectContext.Services.DeviceService, ProjectContext.Services.AddressLabelService, 0u, false, "");
                                }
                            }

                            var targetAdjaddress = info.TargetAddress as AddressData;
                            if (targetAdjaddress != null)
                            {
                                if (targetAdjaddress.IsFormula)
                                {
                                    targetAddress = "配方组";
                                }
                                else
                                {
                                    targetAddress = info.TargetAddress.GetAbbreviation(ProjectContext.Services.DeviceService, ProjectContext.Services.AddressLabelService, 0u, false, "");
                                }
                            }
                            object opearationAdress = info.TransferCapacity.VariableType != Hmi.Components.Common.VariableType.Constant ? info.TransferCapacity.Variable?.GetAbbreviation(ProjectContext.Services.DeviceService, ProjectContext.Services.AddressLabelService, 0u, false, "") : info.TransferCapacity.Constant;

                            strValue.Add(string.Format("[{0},{1},{2}]", sourceAddress, targetAddress, opearationAdress));
                            strKeyValue.Add(ResourceEnumTextConverter.Instance.Convert(action.Function).ToString());
                            isFormula = true;
                            break;
                        // A formula bit address shows as the fixed label, otherwise as the address
                        // abbreviation. The function text is added in both cases.
                        case SwitchFunctionType.Bit:
                            var bitAdjaction = action as IBitSwitchActionData;
                            var tempBitAddress = bitAdjaction.Address as AddressData;
                            if (tempBitAddress != null && tempBitAddress.IsFormula)
                            {
                                strValue.Add("配方组");
                                strKeyValue.Add(ResourceEnumTextConverter.Instance.Convert(action.Function).ToString());
                            }
                            else
                            {

                                strValue.Add(bitAdjaction.Address.GetAbbreviation(ProjectContext.Services.DeviceService, ProjectContext.Services.AddressLabelService, 0u, false, ""));
                                strKeyValue.Add(ResourceEnumTextConverter.Instance.Convert(action.Function).ToString());
                            }
                            break;
                        // A formula word address shows the label text, then the name found in
                        // RecipeInfos for RecipeId, then the recipe address. A missing or blank
                        // name becomes "".
                        case SwitchFunctionType.Word:
                            var wordAdjaction = action as IWordSwitchActionData;
                            var tempAddress = wordAdjaction.Address as AddressData;
                            if (tempAddress != null && tempAddress.IsFormula)
                            {
                                var recipeInfo = RecipeInfos?.FirstOrDefault(x => x.Id == RecipeId)?.NormalInfo?.Name;
                                if (string.IsNullOrWhiteSpace(recipeInfo))
                                {
                                    recipeInfo = "";
                                }
                                strValue.Add("配方寄存器：" + recipeInfo + "," + tempAddress.RecipeAddress);

                                strKeyValue.Add(ResourceEnumTextConverter.Instance.Convert(action.Function).ToString());
                            }
                            else
                            {
                                strValue.Add(wordAdjaction.Address.GetAbbreviation(ProjectContext.Services.DeviceService, ProjectContext.Services.AddressLabelService, 0u, false, ""));
                                strKeyValue.Add(ResourceEnumTextConverter.Instance.Convert(action.Function).ToString());
                            }
                            break;
                        // Window actions add their function-type text. For Switch, Close and
                        // BackHome, ":" and the Id of the basic window whose UniqueId matches are
                        // appended, for example "text:3". An unmatched window leaves an empty id
                        // after the colon.
                        case SwitchFunctionType.Window:
                            var wind = action as IWindowOperSwitchActionData;
                            var comboBoxFuncType = SwitchWindowFuncTypeCollection.Fetch().FirstOrDefault(p => p.Key == wind.FuncType).Value;
                            switch (wind.FuncType)
                            {
                                case SwitchWindowFuncType.Switch:
                                case SwitchWindowFuncType.Close:
                                case SwitchWindowFuncType.BackHome:
                                    var windowID = HmiServices.ProjectService.CurrentProject.Services.WindowService
                                                              .WindowManager.GetWindows(FenviDor.Hmi.Window.WindowType.Basic)
                                                              .FirstOrDefault(p => p.Settings.UniqueId == wind.Window)
                                                              ?.Settings.Id;
                                    comboBoxFuncType = string.Format("{0}:{1}", comboBoxFuncType, windowID);
                                    break;
                            }
                            strKeyboardFunValue.Add(comboBoxFuncType);
                            break;
                        // These four function-key kinds are rendered by GetContent and go into the
                        // keyboard list, not into the address values.
                        case SwitchFunctionType.Keyboard:
                        case SwitchFunctionType.Macro:
                        case SwitchFunctionType.System:
                        case SwitchFunctionType.Print:
                            var keyBoardAction = action as FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions.FunctionKeySwitchActionData;
                            strKeyboardFunValue.Add(GetContent (keyBoardAction));
                            break;
                        default:
                            break;
                    }
                }
            }
            // An indicator in register mode adds its address, taken from the Bit, Word or Combined
            // part that matches ControlType. This happens only when ProjectContext is set.
            if (this.Indicator != null && this.Indicator.UseIndicator && this.Indicator.Usage != null)
            {
                if (this.Indicator.Usage.DisplayType == IndicatorDisplayType.RegisterMode)
                {
                    AddressData addressData = null;
                    var control = this.Indicator.Usage.RegisterControl;
                    if (control != null)
                    {
                        switch (control.ControlType)
                        {
                            case RegisterControlType.BitRegister:
                                addressData = control.Bit?.Address;
                                break;
                            case RegisterControlType.WordRegister:
                                addressData = control.Word?.Address;
                                break;
                            case RegisterControlType.MultiBitCombine:
                                addressData = control.Combined?.Address;
                                break;
                            default:
                                break;
                        }
                    }

                    if (ProjectContext != null)
                    {
                        // A formula address has its raw register rewritten as a side effect of the
                        // refresh. It gets the first Recipe-type device, a word formula key for
                        // RecipeId, and a main address parsed from the last "_" segment of
                        // RecipeAddress. For example, "..._12" gives 12, and a non-numeric segment
                        // makes Convert.ToUInt32 throw.
                        if (addressData != null && addressData.IsFormula)
                        {
                            var faceplateType = HmiServices.ProjectService.CurrentProject.Services.DeviceService
                                           .Devices
                                           .FirstOrDefault(x => x.DeviceType == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe);

                            if (addressData.Raw != null)
                            {
                                addressData.Raw.DeviceId = faceplateType.Id;

                                if (addressData.RecipeId != Guid.Empty)
                                {
                                    var key = new Hmi.FormulaLibrary.FormulaRegisterKey(addressData.RecipeId, Hmi.FormulaLibrary.FormulaRegisterType.Word);
                                    addressData.Raw.FormulaRegisterId = key;

                                    addressData.Raw.MainAddress = Convert.ToUInt32(addressData.RecipeAddress.Split('_').LastOrDefault());
                                    var fr = ProjectContext.Services.FormulaService.FormulaRegisters.FirstOrDefault(x => x.Key.Id == addressData.RecipeId && x.Key.RegisterType == Hmi.FormulaLibrary.FormulaRegisterType.Word);
                                    addressData.Raw.RegisterId = new FenviDor.Hmi.Device.Configuration.RegisterIdentity(fr.RegisterId, fr.AddressWidth);
                                }
                            }
                        }
                        strValue.Add(addressData?.GetAbbreviation(ProjectContext.Services.DeviceService, ProjectContext.Services.AddressLabelService, 0u, addressData.IsFormula, addressData.RecipeAddress));
                        // The key text comes from converting the control type together with the
                        // "_2" suffix.
                        strKeyValue.Add(
                            Torvoto.Obdetor.Commons.Windows.Converters.ResourceEnumTextConverter.Instance.MultiConvert(
                                new object[]
                                    {
                                        this.Indicator.Usage?.RegisterControl?.ControlType, ("_2")
                                    }).ToString());
                    }
                }
            }
            // With any values present, and either no transfer action or more than one value, the
            // values are bracketed and followed by the key texts. For example, one bit value D0
            // with key K gives "[D0]K", and two give "[D0,D1]K1,K2". A single transfer value,
            // already bracketed, is not wrapped again.
            string temp = string.Empty;
            if (strValue.Count > 0)
            {
                if (!isFormula || strValue.Count > 1)
                {
                    temp = "[" + string.Join(",", strValue) + "]" +
                           string.Join(",", strKeyValue);
                }
                else
                {
                    temp = string.Join(",", strValue) + string.Join(",", strKeyValue);
                }

            }
            // Window and function-key texts follow after a comma when values exist. For example,
            // "[D0]K,text:3", or just "text:3" with no values.
            if (strKeyboardFunValue.Count > 0)
            {
                if (strValue.Count > 0)
                {
                    temp += ",";
                }
                temp += string.Join(",", strKeyboardFunValue);
            }
            this.DisplayName = temp;
        }

        /// <summary>
        /// 展示
        /// </summary>
        public string GetContent(FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions.FunctionKeySwitchActionData data)
        {
            // Starts from an empty string, so a function type not listed below, or a Print with an
            // unlisted orientation, returns "" without even the function text.
            var strValue = string.Empty;
            var funtype = data.Function;
            string funstr =
                        Torvoto.Obdetor.Commons.Windows.Converters.ResourceEnumTextConverter.Instance.Convert(funtype)
                              .ToString();
            switch (funtype)
            {
                case SwitchFunctionType.Keyboard:
                    // Keyboard functions give the function text, a space and the keyboard subtype
                    // text. A subtype missing from the collection adds nothing after the space.
                    // Each listed subtype then appends its own detail after another space.
                    string str =
                        SwitchKeyboardFuncTypeCollection.Fetch()
                                                        .FirstOrDefault(
                                                            p =>
                                                            p.Key == data.KeyboardFunc.KeyboardFuncType)?.
                                                         Value;
                    strValue = funstr + " " + str;
                    switch (data.KeyboardFunc.KeyboardFuncType)
                    {
                        case SwitchKeyboardFuncType.Unicode:
                            strValue += " " + data.KeyboardFunc.Key;
                            break;
                        case SwitchKeyboardFuncType.MoveCursor:
                            string cursorDirection =
                                SwitchCursorDirectionCollection.Fetch()
                                                               .FirstOrDefault(
                                                                   p =>
                                                                   p.Key ==
                                                                   data.KeyboardFunc.CursorDirection)?.Value;
                            strValue += " " + cursorDirection;
                            break;
                        case SwitchKeyboardFuncType.SelectText:
                            string textSelection =
                                SwitchTextSelectionTypeCollection.Fetch()
                                                                 .FirstOrDefault(
                                                                     p =>
                                                                     p.Key ==
                                                                     data.KeyboardFunc.TextSelectionType)
                                                                 ?.Value;
                            strValue += " " + textSelection;
                            break;
                        case SwitchKeyboardFuncType.ManipulateText:
                            string textManipulation =
                                SwitchTextManipulationTypeCollection.Fetch()
                                                                    .FirstOrDefault(
                                                                        p =>
                                                                        p.Key ==
                                                                        data.KeyboardFunc.TextManipulationType)
                                                                    ?.Value;
                            strValue += " " + textManipulation;
                            break;
                        case SwitchKeyboardFuncType.MapKeyboard:
                            string mapKeyboardFunction =
                                SwitchMapKeyboardFunctionCollection.Fetch()
                                                                   .FirstOrDefault(
                                                                       p =>
                                                                       p.Key ==
                                                                       data.KeyboardFunc.MapKeyboardFunction)
                                                                   ?.Value;
                            strValue += " " + mapKeyboardFunction;
                            break;

                    }
                    break;
                case SwitchFunctionType.Macro:
                    // The macro name comes from the current project's macro service.
                    string strMacro =HmiServices.ProjectService.CurrentProject.Services.MacroService.GetMacroName(data.MacroFunc.Macro);
                    strValue = funstr + " " + strMacro;
                    break;
                // System functions append the system-type text. Extended memory and specified-file
                // types also append a storage location text, which stays empty for an unlisted
                // location. Import/export appends its type text.
                case SwitchFunctionType.System:
                    string strFun =
                        Torvoto.Obdetor.Commons.Windows.Converters.ResourceEnumTextConverter.Instance.Convert
                            (data.SystemFunc.SwitchFKeySystemType).ToString();
                    strValue = funstr + " " + strFun;

                    switch (data.SystemFunc.SwitchFKeySystemType)
                    {
                        case SwitchFKeySystemType.ExtendedMemoryIsEnabled:
                            string memoryPath = string.Empty;
                            switch (data.SystemFunc.ExtendedMemoryPath)
                            {
                                case SwitchExtendedMemoryType.USB1:
                                    memoryPath = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}");
                                    break;
                                case SwitchExtendedMemoryType.USB2:
                                    memoryPath = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}");
                                    break;
                                case SwitchExtendedMemoryType.SD:
                                    memoryPath = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}");
                                    break;
                                default:
                                    break;
                            }
                            strValue += " " + memoryPath;
                            break;
                        case SwitchFKeySystemType.ImportExportIsEnabled:

                            string importExportType =
                                SwitchImportExportTypeCollection.Fetch()
                                                                .FirstOrDefault(
                                                                    p =>
                                                                    p.Key ==
                                                                    data.SystemFunc.ImportExportType)?.Value;
                            strValue += " " + importExportType;
                            break;
                        case SwitchFKeySystemType.SpecifiedFileIsEnabled:
                            string filePath = string.Empty;
                            switch (data.SystemFunc.SpecifiedFilePath)
                            {
                                case SwitchSpecifiedFileType.USB1:
                                    filePath = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}");
                                    break;
                                case SwitchSpecifiedFileType.USB2:
                                    filePath = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}");
                                    break;
                                case SwitchSpecifiedFileType.SD:
                                    filePath = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}");
                                    break;
                                case SwitchSpecifiedFileType.HMI:
                                    filePath = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaFileSources.HMI}");
                                    break;
                                default:
                                    break;
                            }
                            strValue += " " + filePath;
                            break;
                        default:
                            break;
                    }

                    break;
                case SwitchFunctionType.Print:
                    switch (data.Print.PrintOrientation)
                    {
                        case SwitchPrintOrientation.Horizontal:
                            strValue = funstr + " " + StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintHorizontal}");
                            break;
                        case SwitchPrintOrientation.Vertical:
                            strValue = funstr + " " + StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintVertical}");
                            break;
                        default:
                            break;
                    }

                    break;
                default:
                    break;
            }
            return strValue;
        }
        /// <summary>
        /// Chooses IconKey while the switch is in use and has an action list. More than one action
        /// gives the generic switch icon. One action gives an icon by interface type, tested in the
        /// order shown. Zero actions give an empty key, and in that case the indicator is not
        /// looked at.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            string iconKey = string.Empty;
            if (SwitchSettings.UseSwitch&&SwitchSettings.ActionList!=null)
            {
                if (SwitchSettings.ActionList.Count > 1)
                {
                    iconKey = "Icon.FenviDor.Switch";
                }
                else if (SwitchSettings.ActionList.Count == 1)
                {
                    var switchAction = SwitchSettings.ActionList[0];
                    if (switchAction is IBitSwitchActionData)
                    {
                        iconKey = "Icon.FenviDor.BitSetup";
                    }
                    else if (switchAction is IWordSwitchActionData)
                    {
                        iconKey = "Icon.FenviDor.WordSetup";
                    }
                    else if (switchAction is IWindowOperSwitchActionData)
                    {
                        iconKey = "Icon.FenviDor.WinOpr";
                    }
                    else if (switchAction is IFunctionKeySwitchActionData)
                    {
                        iconKey = "Icon.FenviDor.FunKey";
                    }
                    else if (switchAction is IDataTransferSwitchActionData)
                    {
                        iconKey = "Icon.FenviDor.DataTran";
                    }
                    else if (switchAction is IRecipeTransferSwitchActionData)
                    {
                        iconKey = "Icon.FenviDor.FormulaTran";
                    }
                }
            }
            else if (this.Indicator.UseIndicator)
            {
                if (this.Indicator.Usage?.DisplayType == IndicatorDisplayType.RegisterMode)
                {
                    if (this.Indicator.Usage?.RegisterControl?.ControlType == RegisterControlType.BitRegister)
                    {
                        iconKey = "Icon.FenviDor.BitIndicatorLight";
                    }
                    else
                    {
                        iconKey = "Icon.FenviDor.WordIndicatorLight";
                    }
                }
            }
            IconKey = iconKey;
        }

        #region 产生组件名称

        /// <summary>
        /// Sets GraphicName and the id-based component name before the base refresh runs.
        /// </summary>
        public override void UpdateDisplayNameImmediately()
        {
            GraphicName = GetGraphicsName();
            UpdateComponentNameWithId();
            base.UpdateDisplayNameImmediately();
        }
        #endregion

        #region IHandle

        /// <summary>
        /// Address label changes can alter the abbreviations that GetAbbreviation returns, so the
        /// display name is rebuilt.
        /// </summary>
        public void Handle(AddressLabelChildChangedMessage message)
        {
            UpdateDisplayName();
        }

        public void Handle(AddressLabelNameChangedMessage message)
        {
            UpdateDisplayName();
        }
        #endregion

        /// <summary>
        /// Returns the window ids of every Window-type action, with duplicates kept, as a deferred
        /// query over the live action list. An empty list is returned when ActionList is null.
        /// </summary>
        public IEnumerable<Guid> GetWindowsIds()
        {
            if (SwitchSettings.ActionList != null)
            {
                return
                    SwitchSettings.ActionList.Where(p => p.Function == SwitchFunctionType.Window)
                                               .OfType<IWindowOperSwitchActionData>()
                                               .Select(w => w.Window);
            }

            return new List<Guid>();
        }
        
        /// <summary>
        /// The control settings property counts as effective only while the switch is in use. Every
        /// other property is left to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (ReferenceEquals(property, ControlSettingsPropertyProperty))
            {
                return SwitchSettings.UseSwitch;
            }

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Always yields exactly one item, which is null if GraphProperty is unset.
        /// </summary>
        IEnumerable<GraphPropertyInfo> IGraphPropertyable.GetGraphs()
        {
            yield return GraphProperty;
        }

        public override GraphicType GraphicType => GraphicTypes.Switch;

        [CanBeNull]
        public GraphicPosition GraphicPosition
        {
            get { return _graphicPosition; }
            set { _graphicPosition = value; }
        }

        /// <summary>
        /// The editable position is the DisplaySettings one, not the GraphicPosition field.
        /// </summary>
        public override IEditableGraphicsPosition Position => DisplaySettings.Position;

        #region IGraphicModel

        /// <summary>
        /// Returns the non-serialized GraphicPosition field, which can be null, not
        /// DisplaySettings.Position.
        /// </summary>
        public IReadonlyGraphicPosition GetPosition()
        {
            return GraphicPosition;
        }

        public override Type ViewType => typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Switch);

        /// <summary>
        /// Builds the view root element, named after the view type, in the designer's XML
        /// namespace. It declares that namespace under a prefix and the WPF presentation namespace
        /// as the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.hmi-designer.example/xaml/presentation") + ViewType.Name,
                                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmi-designer.example/xaml/presentation"),
                                new XAttribute("xmlns", @"http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// Pairs each position property with the WPF property it feeds. The Set and Get overrides
        /// below handle these same five pairs.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty,
                                                 true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Parses the value's text into DisplaySettings.Position, so a value whose text does not
        /// parse throws. Width and height are raised to at least 1 after they are set, for example
        /// 0.4 becomes 1. X and Y are not clamped. IsLocked is matched on the UI property, not the
        /// model property.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.WidthProperty))
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                if (DisplaySettings.Position.Width < 1)
                {
                    DisplaySettings.Position.Width = 1;
                }

                return;
            }

            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.HeightProperty))
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                if (DisplaySettings.Position.Height < 1)
                {
                    DisplaySettings.Position.Height = 1;
                }

                return;
            }

            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.XProperty))
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }

            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.YProperty))
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }

            if (ReferenceEquals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }

            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Reading width or height also clamps the stored value up to 1. A read can therefore
        /// change the model and raise its change notifications.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.WidthProperty))
            {
                if (DisplaySettings.Position.Width < 1)
                {
                    DisplaySettings.Position.Width = 1;
                }

                return DisplaySettings.Position.Width;
            }

            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.HeightProperty))
            {
                if (DisplaySettings.Position.Height < 1)
                {
                    DisplaySettings.Position.Height = 1;
                }

                return DisplaySettings.Position.Height;
            }

            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.XProperty))
            {
                return DisplaySettings.Position.X;
            }

            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.YProperty))
            {
                return DisplaySettings.Position.Y;
            }

            if (ReferenceEquals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
            {
                return DisplaySettings.Position.IsLocked;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// The IsLocked attribute name is put in the designer namespace declared on the view node.
        /// Every other attribute keeps the base name.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (ReferenceEquals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
            {
                return XNamespace.Get("http://schemas.hmi-designer.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }
        #endregion

        #region IHasWritableTextModel
        /// <summary>
        /// Returns one adapter per tag state of TagProperty, keyed by the state's Id, collected
        /// into a list at call time.
        /// </summary>
        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            var writableTextModels = TagProperty.TagStateInfos.Select(tagStateInfo => new Hmi.Models.Components.Parts.SwitchPart.TagWritableTextModelAdapter(TagProperty, tagStateInfo.Id)).ToList();

            return writableTextModels;
        }

        /// <summary>
        /// Taken directly from TagProperty.
        /// </summary>
        public bool IsLanguageIndependent
        {
            get { return TagProperty.IsLanguageIndependent; }
        }

        ISwitchSettingsData ISwitchModel.SwitchSettings
        {
            get { return SwitchSettings; }
        }

        /// <summary>
        /// Read only by the formula word branch of UpdateDisplayNameCore. When it is null or has no
        /// entry for RecipeId, the recipe name shown is empty.
        /// </summary>
        private List<HMI.Formula.FormulaInfo> RecipeInfos { get; set; }

        private Guid RecipeId { get; set; }
        #endregion
    }
}
