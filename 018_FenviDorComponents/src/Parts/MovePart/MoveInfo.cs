/*
 * Holds the editable model of a move part as a CSLA child object, keeping its axis addresses,
 * graph, display settings, status indicator and tag as managed child properties. A new part gets
 * defaults in Child_Create, while a stored part comes from a MoveInfoDto in Child_Fetch, which
 * first upgrades older DTO versions in place. Save writes the children back into a DTO stamped
 * version 3. Designer width, height, position and lock values are routed to
 * DisplaySettings.Position through the UI property relations. The display name is rebuilt from the
 * axis and indicator addresses whenever those children or address labels change.
 */
namespace FenviDor.Components.Parts.MovePart
{
    using Csla;
    using Csla.Core;

    using Torvoto.Services;

    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Components.Parts.Indicator;
    using FenviDor.Hmi.Components.Parts.MovePart;
    using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
    using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
    using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
    using FenviDor.Hmi.Components.Parts.Tag;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Parts.Indicator;
    using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
    using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
    using FenviDor.Hmi.Models.Components.Parts.Tag;
    using FenviDor.Hmi.Services;

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;

    using Torvoto.Annotations;

    using System;
    using System.ComponentModel;

    using FenviDor.Components.Parts.Tag;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;
    using Torvoto.Obdetor.Commons.Windows;

    /// <summary>
    /// 移动元件模型
    /// </summary>
    [Serializable]
    [ResourceKey("移动元件")]
    public class MoveInfo : ComponentBase<MoveInfo>, ISwitchInfo
        , IHandle<AddressLabelChildChangedMessage>, IHandle
        , IHandle<AddressLabelNameChangedMessage>
        , IGraphPropertyable, IHasPosition, IHasWritableTextModel, IMoveModel
    {
        #region Fiels

        /// <summary>
        /// 普通信息 - PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<MovePartNormalInfo> MovePartNormalInfoProperty =
            RegisterProperty<MovePartNormalInfo>(c => c.MovePartNormalInfo, RelationshipTypes.Child);

        /// <summary>
        /// 普通信息 - PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<IndicatorPropertyInfo> IndicatorPropertyProperty =
            RegisterProperty<IndicatorPropertyInfo>(c => c.IndicatorProperty, RelationshipTypes.Child);

        /// <summary>
        /// 普通信息 - PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<TagPropertyInfo> TagPropertyProperty =
            RegisterProperty<TagPropertyInfo>(c => c.TagProperty, RelationshipTypes.Child);

        /// <summary>
        /// 普通信息 - PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty =
            RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);

        /// <summary>
        /// 普通信息 - PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 状态指示器
        /// </summary>
        public static readonly PropertyInfo<IndicatorData> IndicatorPropertyDefine =
            RegisterProperty<IndicatorData>(c => c.Indicator, RelationshipTypes.Child);

        /// <summary>
        /// 状态指示器
        /// </summary>
        public static readonly PropertyInfo<TagData> TagDataProperty =
            RegisterProperty<TagData>(c => c.Tag, RelationshipTypes.Child);

        #endregion Fiels

        /// <summary>
        /// The _graphic position.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private GraphicPosition _graphicPosition;

        #region Implementation of IGraphicModel

        /// <summary>
        /// Gets 图形类型
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.Move;

        #region Implementation of IMoveModel

        /// <summary>
        /// 普通信息.
        /// </summary>
        public MovePartNormalInfo MovePartNormalInfo
        {
            // The value is read through the CSLA managed property registered as a Child
            // relationship, so edits inside this object bubble up to OnChildChanged. The private
            // setter is only used during create and fetch.
            get { return GetProperty(MovePartNormalInfoProperty); }
            private set { SetProperty(MovePartNormalInfoProperty, value); }
        }

        /// <summary>
        /// 状态指示器
        /// </summary>
        public IndicatorPropertyInfo IndicatorProperty => GetProperty(IndicatorPropertyProperty);

        /// <summary>
        /// 登陆标签
        /// </summary>
        public TagPropertyInfo TagProperty => GetProperty(TagPropertyProperty);

        /// <summary>
        /// 属性 - 图形属性.
        /// </summary>
        public GraphPropertyInfo GraphProperty
        {
            // Stays unassigned after a fetch whose DTO has no GraphProperty, so the null-guarded
            // paths in Save and the graph enumeration must allow for null.
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        /// <summary>
        /// Gets DisplaySettings.
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            // Position, SetUIPropertyValue and GetUIPropertyValue dereference this value without a
            // null check, so they need DisplaySettings to have been created or fetched first.
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        #endregion

        #endregion

        #region WritableProperty

        /// <summary>
        /// 状态指示器
        /// </summary>
        public IIndicator NewIndicator => Indicator;

        /// <summary>
        /// 状态指示器
        /// </summary>
        public ITagData NewTag => Tag;

        /// <summary>
        /// Gets 数据模型.
        /// </summary>
        public IndicatorData Indicator
        {
            // Can be null when Child_Create ran without a current project's device service or when
            // the fetched DTO had no indicator; UpdateDisplayNameCore, OnChildChanged and Save
            // each check for that.
            get { return GetProperty(IndicatorPropertyDefine); }
            private set { SetProperty(IndicatorPropertyDefine, value); }
        }

        /// <summary>
        /// Gets 数据模型.
        /// </summary>
        public TagData Tag
        {
            // Unlike the other children this setter is public. GetWritableTextModels and
            // IsLanguageIndependent dereference Tag without a null check.
            get { return GetProperty(TagDataProperty); }
            set { SetProperty(TagDataProperty, value); }
        }

        #endregion

        #region CommonPropertys

        /// <summary>
        /// 当前模型的位置信息.
        /// </summary>
        public override IEditableGraphicsPosition Position => DisplaySettings.Position;

        /// <summary>
        /// 视图类型.
        /// </summary>
        public override Type ViewType => typeof(Move);

        #endregion

        #region Implementation of IMoveModel

        /// <summary>
        /// These explicit implementations hand out the same child objects typed as the model
        /// interfaces, so callers that only know IMoveModel see the abstractions rather than the
        /// concrete CSLA types.
        /// </summary>
        IMovePartNormalModel IMoveModel.MovePartNormalInfo => MovePartNormalInfo;

        IIndicatorPropertyModel IMoveModel.IndicatorProperty => IndicatorProperty;

        ITagPropertyModel IMoveModel.TagProperty => TagProperty;

        IGraphPropertyModel IMoveModel.GraphProperty => GraphProperty;

        IDisplaySettingsWithConditionModel IMoveModel.DisplaySettings => DisplaySettings;

        #endregion

        #region Overrides of ComponentBase<MoveInfo>

        #region Overrides of ComponentBase<MoveInfo>

        /// <summary>
        /// The get view xaml node.
        /// </summary>
        /// <returns>
        /// The <see cref="XElement"/>.
        /// </returns>
        protected override XElement GetViewXamlNode()
        {
            // The root element is named after ViewType and placed in the custom presentation
            // namespace. It declares the fsSharps prefix for that namespace and makes the WPF
            // presentation namespace the default.
            var root = new XElement(XName.Get(ViewType.Name, "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
            // Only the bare root element with its namespace declarations is returned from here.
            return root;
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveInfo" /> class.
        /// Initializes a new instance of the <see cref="MoveInfo"/> class.
        /// </summary>
        public MoveInfo()
        {
        }

        /// <summary>
        /// The create as child.
        /// </summary>
        /// <param name="componentId">The component id.</param>
        /// <returns>
        /// The <see cref="MoveInfo"/>.
        /// </returns>
        public static MoveInfo CreateAsChild(int componentId)
        {
            // The call goes through the CSLA data portal with componentId as the create criterion,
            // so the object comes back marked as a child.
            return DataPortal.CreateChild<MoveInfo>(componentId);
        }

        #endregion

        /// <summary>
        /// Called when child create is called.
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the default children be assigned without CSLA running
            // business rules or authorization for each SetProperty.
            using (BypassPropertyChecks)
            {
                MovePartNormalInfo = MovePartNormalInfo.CreateAsChild();
                GraphProperty = GraphPropertyInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);

                // With no open project the device service is null, and the indicator is then left
                // unassigned instead of being built without a device.
                var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
                if (deviceService != null)
                {
                    // The default indicator is switched on and uses a single bit register on the
                    // current device. Word and Combined are explicitly cleared, so only the Bit
                    // branch is populated.
                    Indicator = new IndicatorData
                    {
                        Usage =
                        new IndicatorUsageData(deviceService)
                        {
                            RegisterControl = { ControlType = RegisterControlType.BitRegister, Bit = new IndicatorBitData(deviceService), Word = null, Combined = null }
                        },
                        UseIndicator = true
                    };
                }
            }
            // Tag is assigned outside the bypass block, so its SetProperty runs with normal
            // property checks. It is always created, even when the indicator was skipped.
            Tag = new TagData();
            // The base create runs only after all children exist, so anything it does can already
            // see them.
            base.Child_Create();
        }

        /// <summary>
        /// Adds the ui properties relation.
        /// </summary>
        /// <param name="relations">The relations.</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to the element's size, while X and Y map to the Canvas attached
            // Left and Top. The lock flag maps to the design-time lock property. These relations
            // are added before the base relations.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty,
                Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty,
                Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// The set ui property value.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="value">The value.</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Each value goes through ToString and then Parse, so a boxed double and its
            // current-culture string form are both accepted. For example, a boxed 120.5 becomes
            // "120.5" and then 120.5 again. A null value throws NullReferenceException, and text
            // that does not parse throws FormatException.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
            }
            else
            {
                // Relations not handled here, including every relation added by the base, are left
                // to the base implementation.
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// The get ui property value.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <returns>The <see cref="object" />.</returns>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // The checks run in the same order as in SetUIPropertyValue, so a relation round-trips
            // to the same Position field. The results are boxed double or bool values.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }

            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }

            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return DisplaySettings.Position.X;
            }

            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return DisplaySettings.Position.Y;
            }

            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return DisplaySettings.Position.IsLocked;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// The get xaml attribute name.
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <returns>The <see cref="XName" />.</returns>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the lock relation gets its attribute name moved into the custom presentation
            // namespace. Every other relation keeps the name chosen by the base.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Updates the display name core.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // Address abbreviations are collected in a fixed order: X axis, then Y axis, then the
            // indicator address. For example, X on with "a", Y off and a bit indicator at "c"
            // gives "[a,c]" followed by the part name. With nothing in use the result is "[]"
            // followed by the name.
            var addresses = new List<string>();
            if (MovePartNormalInfo != null)
            {
                // XReadAddress and YReadAddress are dereferenced without null checks, so an
                // enabled axis needs its read address to exist.
                if (MovePartNormalInfo.IsUseXAxis)
                {
                    var address = MovePartNormalInfo.XReadAddress.Abbreviation;
                    addresses.Add(address);
                }
                if (MovePartNormalInfo.IsUseYAxis)
                {
                    var address = MovePartNormalInfo.YReadAddress.Abbreviation;
                    addresses.Add(address);
                }
            }
            // The indicator address is added only when the indicator is in use, a project is open,
            // and the usage is in register mode with a register control present. Auto-loop usage
            // adds nothing.
            if (Indicator != null && Indicator.UseIndicator)
            {
                var services = HmiServices.ProjectService.CurrentProject?.Services;
                if (services != null && Indicator.Usage != null
                    && Indicator.Usage.DisplayType == IndicatorDisplayType.RegisterMode
                    && Indicator.Usage.RegisterControl != null)
                {
                    // This fresh bit address is the fallback. It is kept when the selected control
                    // type's sub-object is null or the control type matches no case.
                    AddressData address = AddressData.CreateBit(services.DeviceService);
                    switch (Indicator.Usage.RegisterControl.ControlType)
                    {
                        case RegisterControlType.BitRegister:
                            if (Indicator.Usage.RegisterControl.Bit != null)
                            {
                                address = Indicator.Usage.RegisterControl.Bit.Address;
                            }
                            break;
                        case RegisterControlType.WordRegister:
                            if (Indicator.Usage.RegisterControl.Word != null)
                            {
                                address = Indicator.Usage.RegisterControl.Word.Address;
                            }
                            break;
                        case RegisterControlType.MultiBitCombine:
                            if (Indicator.Usage.RegisterControl.Combined != null)
                            {
                                address = Indicator.Usage.RegisterControl.Combined.Address;
                            }
                            break;
                        default:
                            break;
                    }

                    // A null address or abbreviation yields a null entry. string.Join renders it
                    // as an empty string, so the list can contain an empty slot such as "[a,]".
                    string data = address?.GetAbbreviation(services.DeviceService, services.AddressLabelService);
                    addresses.Add(data);
                }
            }

            // The localized part name from the resource key passed to StringParser is appended
            // after the bracketed address list.
            DisplayName = $"[{string.Join(",", addresses)}]" + StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.Name}");
        }

        /// <summary>
        /// Ons the child changed.
        /// </summary>
        /// <param name="e">The <see cref="ChildChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handler runs first. The refresh below happens only when both Indicator and
            // MovePartNormalInfo exist.
            base.OnChildChanged(e);
            if (Indicator != null && MovePartNormalInfo != null)
            {
                // A refresh is triggered either when the changed child is one of the two read
                // address objects, or when the property name matches an axis flag, a read address
                // or the indicator's UseIndicator. The match is by name only, so any child raising
                // a property with one of those names also triggers it.
                if ((e.ChildObject == MovePartNormalInfo.XReadAddress || e.ChildObject == MovePartNormalInfo.YReadAddress) ||
                    (e.PropertyChangedArgs != null &&
                     (e.PropertyChangedArgs.PropertyName == MovePartNormalInfo.IsUseXAxisProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == MovePartNormalInfo.IsUseYAxisProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == MovePartNormalInfo.XReadAddressProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == MovePartNormalInfo.YReadAddressProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == IndicatorPropertyInfo.UseIndicatorProperty.Name)))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AddressLabelChildChangedMessage message)
        {
            // GetAbbreviation consults the address label service, so a label change can alter the
            // rendered addresses, and the name is rebuilt.
            UpdateDisplayName();
        }

        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AddressLabelNameChangedMessage message)
        {
            UpdateDisplayName();
        }

        /// <summary>
        /// 更新图标
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            // The icon key is constant and does not depend on the part's axis or indicator
            // settings.
            IconKey = "Icon.FenviDor.Move";
        }

        #region IO操作

        #region 获取

        /// <summary>
        /// 获得数据模型
        /// </summary>
        /// <param name="moveInfoDto"></param>
        /// <returns></returns>
        public static MoveInfo FetchAsChild(MoveInfoDto moveInfoDto)
        {
            // The call goes through the CSLA data portal, which invokes the private Child_Fetch
            // with this DTO and returns the object marked as a child.
            return DataPortal.FetchChild<MoveInfo>(moveInfoDto);
        }

        /// <summary>
        /// fetch child.
        /// </summary>
        /// <param name="moveInfoDto"></param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(MoveInfoDto moveInfoDto)
        {
            // Upgrades and loading both modify the DTO in place, so a null DTO is rejected before
            // anything is touched.
            if (moveInfoDto == null) throw new ArgumentNullException(nameof(moveInfoDto));

            // 版本小于2时，要处理Indicator，Tag处的相关信息
            if (moveInfoDto.Version < 2)
            {
                // For DTOs older than version 2, the new-style Indicator and Tag are rebuilt from
                // the legacy property DTOs. These overwrite any Indicator or Tag already on the
                // DTO, and the resulting tag statuses are renumbered by SyncTagStatus.
                if (moveInfoDto.IndicatorProperty != null)
                {
                    moveInfoDto.Indicator = moveInfoDto.IndicatorProperty.ToIndicator(false, null);
                }
                if (moveInfoDto.TagProperty != null)
                {
                    moveInfoDto.Tag = moveInfoDto.TagProperty.ToTag();
                    SyncTagStatus(moveInfoDto);
                }
            }
            // Checks are bypassed while the fetched children are assigned. Children whose DTO part
            // is null stay unassigned, because the fetch path does not run Child_Create.
            using (BypassPropertyChecks)
            {
                if (moveInfoDto.MovePartNormalInfo != null)
                {
                    MovePartNormalInfo = MovePartNormalInfo.FetchAsChild(moveInfoDto.MovePartNormalInfo);
                }

                if (moveInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(moveInfoDto.GraphProperty);
                }

                if (moveInfoDto.DisplaySettings != null)
                {
                    // For DTOs older than version 1, the position's limits are set to a minimum of
                    // 1 and an unbounded maximum before the display settings are built from it.
                    if (moveInfoDto.Version < 1)
                    {
                        var position = moveInfoDto.DisplaySettings.Position;
                        if (position != null)
                        {
                            position.MinWidth = 1;
                            position.MaxWidth = double.PositiveInfinity;
                            position.MinHeight = 1;
                            position.MaxHeight = double.PositiveInfinity;
                        }
                    }

                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(moveInfoDto.DisplaySettings, false);
                }

                if (moveInfoDto.Indicator != null)
                {
                    Indicator = new IndicatorData(moveInfoDto.Indicator);
                }

                // 版本小于3时，要处理Tag中statuses的统一问题
                if (moveInfoDto.Tag != null)
                {
                    // For DTOs older than version 3, tag statuses are forced to ids 0 through
                    // statusCount inclusive. statusCount stays 1 for a bit register, giving two
                    // statuses. Otherwise it comes from the auto-loop status count or from the
                    // word or combined register's status list. For example, a word register with 3
                    // statuses yields ids 0 to 3.
                    if (moveInfoDto.Version < 3)
                    {
                        int statusCount = 1;
                        // 有指示器属性时
                        if (moveInfoDto.Indicator != null && moveInfoDto.Indicator.UseIndicator)
                        {
                            // The usage, auto-loop and register-control objects are dereferenced
                            // without null checks once the indicator is in use.
                            if (moveInfoDto.Indicator.Usage.DisplayType == IndicatorDisplayTypeDto.AutoLoopMode)
                            {
                                statusCount = moveInfoDto.Indicator.Usage.AutoLoop.StatusCount;
                            }
                            else
                            {
                                switch (moveInfoDto.Indicator.Usage.RegisterControl.ControlType)
                                {
                                    case RegisterControlTypeDto.BitRegister:
                                        break;
                                    case RegisterControlTypeDto.WordRegister:
                                        statusCount = moveInfoDto.Indicator.Usage.RegisterControl.Word.Statuses.Count;
                                        break;
                                    case RegisterControlTypeDto.MultiBitCombine:
                                        statusCount = moveInfoDto.Indicator.Usage.RegisterControl.Combined.Statuses.Count;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        // The statuses are copied before the clear and sorted by Id. In the loop,
                        // index i keeps the i-th sorted status renumbered to i and drops any
                        // beyond statusCount. For example, ids 2 and 5 with statusCount 3 become 0
                        // and 1, and blank statuses 2 and 3 are appended.
                        List<TagStatusDto> temp = new List<TagStatusDto>(moveInfoDto.Tag.Statuses).OrderBy(t => t.Id).ToList();
                        moveInfoDto.Tag.Statuses.Clear();
                        for (int i = 0; i <= statusCount; i++)
                        {
                            if (temp.Count - 1 >= i)
                            {
                                temp[i].Id = i;
                                moveInfoDto.Tag.Statuses.Add(temp[i]);
                            }
                            else
                            {
                                // Each filler status gets one centred, empty-text item per
                                // configured language with the default font. With no open project
                                // its item list stays empty.
                                TagStatusDto status = new TagStatusDto
                                {
                                    Id = i,
                                    Items = new List<TagStatusLanguageDto>()
                                };
                                var languageConfigurationService = HmiServices.ProjectService.CurrentProject?.Services.LanguageConfigurationService;
                                if (languageConfigurationService != null)
                                {
                                    foreach (IReadonlyLanguageConfigItem languageConfig in languageConfigurationService.Languages)
                                    {
                                        status.Items.Add(new TagStatusLanguageDto
                                        {
                                            Font = FenviDor.Font.NewFontDto.Default(),
                                            HorizontalAlignment = FenviDor.Components.Text.HorizontalAlignmentDto.Center,
                                            LanguageId = languageConfig.Id,
                                            Text = string.Empty,
                                            VerticalAlignment = FenviDor.Components.Text.VerticalAlignmentDto.Center,
                                            Margin = new FenviDor.Components.Text.ThicknessDto()
                                        });
                                    }
                                }

                                moveInfoDto.Tag.Statuses.Add(status);
                            }
                        }
                    }

                    // The tag is built only after normalisation, so it reflects the corrected
                    // status list.
                    Tag = new TagData(moveInfoDto.Tag);
                }
            }

            // The base fetch runs after this class's children are loaded.
            base.Child_Fetch(moveInfoDto);
        }

        /// <summary>
        /// Requires moveInfoDto.Tag with non-null Statuses and status Items. Statuses are re-added
        /// in Id order and renumbered 0, 1, 2 and so on by position.
        /// </summary>
        private static void SyncTagStatus(MoveInfoDto moveInfoDto)
        {
            List<TagStatusDto> temp = new List<TagStatusDto>(moveInfoDto.Tag.Statuses);
            moveInfoDto.Tag.Statuses.Clear();
            int i = 0;
            foreach (TagStatusDto tempStatus in temp.OrderBy(t => t.Id).ToList())
            {
                if (tempStatus.Id != i)
                {
                    tempStatus.Id = i;
                }

                // For tag-type text, each status's language items are renumbered 1 upward in
                // LanguageId order. The objects are changed in place, so the list order itself is
                // not changed.
                if (moveInfoDto.Tag.UsingType == FenviDor.Components.Text.TextUsingTypeDto.Tag)
                {
                    int count = 1;
                    foreach (TagStatusLanguageDto languageItem in tempStatus.Items.OrderBy(t => t.LanguageId).ToList())
                    {
                        languageItem.LanguageId = count;
                        count++;
                    }
                }
                // Every item whose LanguageId occurs more than once is removed, including all
                // copies. For example, ids 1, 1, 2 keep only 2. After the renumbering above the
                // ids are unique, so nothing is removed in that case.
                tempStatus.Items = tempStatus.Items.Where(tagStatusLanguageDto => tempStatus.Items.FindAll(t => t.LanguageId == tagStatusLanguageDto.LanguageId).Count <= 1).ToList();
                moveInfoDto.Tag.Statuses.Add(tempStatus);

                i++;
            }
        }

        #endregion

        #region 保存

        /// <summary>
        /// 同步更新数据模型
        /// </summary>
        /// <param name="moveInfoDto"></param>
        /// <returns></returns>
        public MoveInfoDto Save(MoveInfoDto moveInfoDto)
        {
            if (moveInfoDto == null)
            {
                throw new ArgumentNullException(nameof(moveInfoDto));
            }

            // Saved data is stamped version 3, so the version < 3 status normalisation in
            // Child_Fetch applies only to older data.
            moveInfoDto.Version = 3;

            // Each child writes into the DTO's existing part, which is created first if missing. A
            // null child leaves that DTO part as it was.
            if (MovePartNormalInfo != null)
            {
                if (moveInfoDto.MovePartNormalInfo == null)
                {
                    moveInfoDto.MovePartNormalInfo = new MovePartNormalInfoDto();
                }
                MovePartNormalInfo.Save(moveInfoDto.MovePartNormalInfo);
            }

            if (GraphProperty != null)
            {
                if (moveInfoDto.GraphProperty == null)
                {
                    moveInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(moveInfoDto.GraphProperty);
            }

            if (DisplaySettings != null)
            {
                if (moveInfoDto.DisplaySettings == null)
                {
                    moveInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(moveInfoDto.DisplaySettings);
            }

            // The DTO's indicator is replaced by the object Indicator.SaveTo returns rather than
            // filled in place. The Tag below is handled the same way.
            if (Indicator != null)
            {
                if (moveInfoDto.Indicator == null)
                {
                    moveInfoDto.Indicator = new Parts.Indicator.IndicatorDto();
                }

                moveInfoDto.Indicator = Indicator.SaveTo();
            }

            if (Tag != null)
            {
                if (moveInfoDto.Tag == null)
                {
                    moveInfoDto.Tag = new Parts.Tag.TagDto();
                }

                moveInfoDto.Tag = Tag.SaveTo();
            }

            // The base save runs after this class's children are written. The same DTO instance is
            // returned.
            base.Save(moveInfoDto);
            return moveInfoDto;
        }
        #endregion

        #endregion

        #region Implement of IGraphPropertyable

        /// <summary>
        /// Gets the graphs.
        /// </summary>
        /// <returns></returns>
        IEnumerable<GraphPropertyInfo> IGraphPropertyable.GetGraphs()
        {
            // Exactly one graph is yielded, and it is null when GraphProperty was never assigned.
            yield return GraphProperty;
        }

        #endregion

        #region for IHmiComponentModel

        /// <summary>
        /// The graphic position.
        /// </summary>
        [CanBeNull]
        public GraphicPosition GraphicPosition
        {
            // The backing field is marked NonSerialized and NotUndoable, so it is left out of
            // serialization and CSLA undo snapshots. It is separate from the DisplaySettings
            // position used by Position.
            get
            {
                return this._graphicPosition;
            }
            set
            {
                this._graphicPosition = value;
            }
        }

        /// <summary>
        /// The get position.
        /// </summary>
        /// <returns>
        /// The <see cref="IReadonlyGraphicPosition"/>.
        /// </returns>
        public IReadonlyGraphicPosition GetPosition()
        {
            // The result can be null, because nothing in this class assigns GraphicPosition.
            return GraphicPosition;
        }

        /// <summary>
        /// Gets 读写模型.
        /// </summary>
        /// <returns>读写模型.</returns>
        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            // One writable text adapter is produced per tag status, keyed by that status's Id. The
            // Select is lazy, so the statuses are read when the result is enumerated.
            return this.Tag.Statuses.Select(tagStateInfo => new TagWritableTextModelAdapter(new TagPropertyInfoAdapter(this.Tag), tagStateInfo.Id));
        }

        /// <summary>
        /// Gets a value indicating whether IsLanguageIndependent.
        /// </summary>
        public bool IsLanguageIndependent => this.Tag.IsLanguageIndependent;

        #endregion
    }
}
