/*
 * Holds the editable data of one single-selector HMI component as a CSLA object with six child
 * objects: display settings, normal info, setting info, graph property, control settings and
 * communication settings. The children are built fresh in Child_Create or loaded from a DTO in
 * Child_Fetch, which first upgrades DTOs below version 2. Save writes them back into the DTO and
 * stamps it as version 2. The UI property methods link the position in DisplaySettings to WPF
 * width, height, canvas left/top and the design-time lock flag. Changes to NormalInfo's addresses
 * or mode, and address-label messages, recompute DisplayName, and some of those changes also
 * recompute IconKey.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using ICSharpCode.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Services;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// The component model behind the SingleSelector view. It answers to ISingleSelectorModel, to
    /// graph-property and comment lookups, and to two address-label message types.
    /// </summary>
    [Serializable]
    [ResourceKey("选单")]
    public class SingleSelectorInfo : ComponentBase<SingleSelectorInfo>,
        ISingleSelectorModel,
        IGraphPropertyable,
        IHasComment,
        IHandle<AddressLabelChildChangedMessage>,
        IHandle<AddressLabelNameChangedMessage>
    {
        /// <summary>
        /// Used in three places: as the namespace of the root view element, as the URI of the
        /// fsSharps prefix, and as the namespace of the IsLocked XAML attribute.
        /// </summary>
        private const string PresentationNamespace = "http://schemas.torvoto.example/xaml/presentation";

        #region 属性

        public override GraphicType GraphicType
        {
            // Always the single-selector graphic type, whatever the child data holds.
            get { return GraphicTypes.SingleSelector; }
        }

        public override Type ViewType
        {
            // GetViewXamlNode uses the Name of this type as the local name of the root XAML
            // element.
            get { return typeof(SingleSelector); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA tracks its edit state and its changes reach
        /// OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// No separate position is stored; every position read or write goes through
        /// DisplaySettings.Position.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get
            {
                return
                    DisplaySettings
                        .Position;
            }
        }

        /// <summary>
        /// NormalInfo supplies the addresses, data-source mode and state type used by
        /// UpdateDisplayNameCore, OnChildChanged and UpdateIconKeyCore.
        /// </summary>
        public static readonly PropertyInfo<SingleSelectorNormalInfo> NormalInfoProperty =
            RegisterProperty<SingleSelectorNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        public SingleSelectorNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// SettingInfo holds the state list used by GetWritableTextModels and the
        /// IsLanguageIndependent flag.
        /// </summary>
        public static readonly PropertyInfo<SingleSelectorSettingInfo> SettingInfoProperty =
            RegisterProperty<SingleSelectorSettingInfo>(c => c.SettingInfo, RelationshipTypes.Child);

        public SingleSelectorSettingInfo SettingInfo
        {
            get { return GetProperty(SettingInfoProperty); }
            private set { SetProperty(SettingInfoProperty, value); }
        }


        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty =
            RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);

        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsPropertyProperty =
            RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettingsProperty, RelationshipTypes.Child);

        /// <summary>
        /// This is the only child property here with a public setter; the other five can only be
        /// set inside the class.
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettingsProperty
        {
            get { return GetProperty(ControlSettingsPropertyProperty); }
            set { SetProperty(ControlSettingsPropertyProperty, value); }
        }

        public static readonly PropertyInfo<CommunicationSettingInfo> CommunicationSettingsProperty =
            RegisterProperty<CommunicationSettingInfo>(c => c.CommunicationSettings, RelationshipTypes.Child);
        
        public CommunicationSettingInfo CommunicationSettings
        {
            get { return GetProperty(CommunicationSettingsProperty); } 
            private set { SetProperty(CommunicationSettingsProperty, value); }
        }
        #endregion

        #region ISingleSelectorModel Implementation

        /// <summary>
        /// The explicit interface members return the same child instances typed as their model
        /// interfaces, so interface callers see the concrete objects.
        /// </summary>
        IDisplaySettingsWithConditionModel ISingleSelectorModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        ISingleSelectorNormalModel ISingleSelectorModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        ISingleSelectorSettingModel ISingleSelectorModel.SettingInfo
        {
            get { return SettingInfo; }
        }

        IGraphPropertyModel ISingleSelectorModel.GraphProperty
        {
            get { return GraphProperty; }
        }

        IControlSettingsPropertyModel ISingleSelectorModel.ControlSettingsProperty
        {
            get { return ControlSettingsProperty; }
        }

        /// <summary>
        /// Public, unlike the other interface members, and named in the singular while the backing
        /// property is CommunicationSettings.
        /// </summary>
        public ICommunicationSettingModel CommunicationSetting
        {
            get { return CommunicationSettings; }
        }

        /// <summary>
        /// Builds an empty root element in the presentation namespace. Because the fsSharps prefix
        /// is declared for that URI, LINQ to XML writes it as &lt;fsSharps:SingleSelector&gt;, and
        /// WPF's presentation namespace becomes the default for unprefixed content.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            XNamespace presentation = PresentationNamespace;
            return new XElement(
                presentation + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", PresentationNamespace),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        #endregion

        #region 工厂

        /// <summary>
        /// The CSLA data portal routes this call to Child_Create with the same two arguments.
        /// </summary>
        public static SingleSelectorInfo CreateAsChild(int componentId, bool hasDefaultSize = false)
        {
            return DataPortal.CreateChild<SingleSelectorInfo>(componentId, hasDefaultSize);
        }

        /// <summary>
        /// Assigns all six children before calling base.Child_Create. BypassPropertyChecks lets the
        /// private setters assign values without running authorization or business-rule checks
        /// during construction.
        /// </summary>
        protected void Child_Create(int componentId, bool hasDefaultSize)
        {
            using (BypassPropertyChecks)
            {
                NormalInfo = SingleSelectorNormalInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                SettingInfo = SingleSelectorSettingInfo.CreateAsChild();
                GraphProperty = GraphPropertyInfo.CreateAsChild();
                ControlSettingsProperty = ControlSettingsPropertyInfo.CreateAsChild();
                CommunicationSettings = CommunicationSettingInfo.CreateAsChild();

                // With hasDefaultSize the component starts at 100 by 100. Otherwise the size is
                // whatever DisplaySettingsWithConditionModelInfo.CreateAsChild gives.
                if (hasDefaultSize)
                {
                    DisplaySettings.Position.Width = 100;
                    DisplaySettings.Position.Height = 100;
                }
            }

            base.Child_Create();
        }

        /// <summary>
        ///     添加属性依赖关系
        /// </summary>
        /// <param name="relations"></param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Each relation pairs a position model property with a WPF dependency property. X, Y
            // and IsLocked pass an extra true argument that width and height do not.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            // The base relations are added after these five.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        ///     设置属性值
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="value"></param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Each branch parses value.ToString(), so any value whose text is a number works: a
            // boxed 120.0 becomes "120" and then 120. Text that is not a number throws
            // FormatException, and a null value throws NullReferenceException.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }
            // The lock flag is matched on UIProperty, not ModelProperty, as GetUIPropertyValue and
            // GetXamlAttributeName also do. bool.Parse accepts "True" or "False" in any letter
            // case.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }
            // Relations not handled here go to the base implementation.
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        ///     获取UI属性值
        /// </summary>
        /// <param name="relation"></param>
        /// <returns></returns>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // The mirror of SetUIPropertyValue: it returns the current boxed double or bool from
            // DisplaySettings.Position for the five mapped relations.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
                return
                    DisplaySettings.Position.Width;
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
                return
                    DisplaySettings.Position.Height;
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty) return
                DisplaySettings.Position.X;
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
                return
                    DisplaySettings.Position.Y;
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return DisplaySettings.Position.IsLocked;
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Only the IsLocked attribute is moved into the presentation namespace, keeping the base
        /// name's text as the local name. All other attributes keep the base name as is.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get(PresentationNamespace) + base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Builds the tree label from NormalInfo. For a recipe group with an entered address it is
        /// "[address,recipe]State", and without an address "[recipe]State". In every other mode it
        /// is "[read,write,mode]State". If NormalInfo is null the name is empty.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var builder = new StringBuilder();
            if (NormalInfo != null)
            {
                // Loads the localized recipe word through the ICSharpCode resource-parser syntax.
                var recipeToken = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                if (NormalInfo.DataSourceRootType == DataSourceRootType.RecipeGroupName)
                {
                    if (NormalInfo.IsEnterAddress)
                    {
                        var address = NormalInfo.DataSourceAddress.Abbreviation;
                        // Format index 0, the state-type text, is written after the bracket, not
                        // first.
                        builder.AppendFormat("[{1},{2}]{0}", ResourceEnumTextConverter.Instance.Convert(NormalInfo.StateAttribType), address, recipeToken);
                    }
                    else
                    {
                        builder.AppendFormat("[{1}]{0}", ResourceEnumTextConverter.Instance.Convert(NormalInfo.StateAttribType), recipeToken);
                    }
                }
                else
                {
                    // In AllNumbersBitAddress mode both read and write come from
                    // AuthorizedReadWriteAddress. In other modes the write slot repeats the read
                    // address unless IsReadAndWriteAddressDifferent is set. For example, read D10
                    // with the flag off shows "[D10,D10,mode]".
                    var readAddress = NormalInfo.DataSourceRootType != DataSourceRootType.AllNumbersBitAddress
                        ? NormalInfo.ReadAddress.Abbreviation
                        : NormalInfo.AuthorizedReadWriteAddress.Abbreviation;
                    var writeAddress = NormalInfo.DataSourceRootType != DataSourceRootType.AllNumbersBitAddress
                        ? (NormalInfo.IsReadAndWriteAddressDifferent ? NormalInfo.WriteAddress.Abbreviation : NormalInfo.ReadAddress.Abbreviation)
                        : NormalInfo.AuthorizedReadWriteAddress.Abbreviation;
                    builder.AppendFormat("[{1},{2},{3}]{0}", ResourceEnumTextConverter.Instance.Convert(NormalInfo.StateAttribType), readAddress, writeAddress,
                                         ResourceEnumTextConverter.Instance.Convert(NormalInfo.DataSourceRootType));
                }
            }
            DisplayName = builder.ToString();
        }

        /// <summary>
        /// The base runs first so normal change propagation happens. The name and icon are then
        /// refreshed only when the changed child is one of NormalInfo's four address objects,
        /// matched by reference, or when the changed property has one of the six listed names.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (NormalInfo != null)
                if (ReferenceEquals(e.ChildObject, NormalInfo.ReadAddress) || ReferenceEquals(e.ChildObject, NormalInfo.WriteAddress) ||
                    ReferenceEquals(e.ChildObject, NormalInfo.AuthorizedReadWriteAddress) || ReferenceEquals(e.ChildObject, NormalInfo.DataSourceAddress) ||
                    (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == SingleSelectorNormalInfo.IsReadAndWriteAddressDifferentProperty.Name
                       || e.PropertyChangedArgs.PropertyName == SingleSelectorNormalInfo.StateAttribTypeProperty.Name
                       || e.PropertyChangedArgs.PropertyName == SingleSelectorNormalInfo.ReadAddressProperty.Name
                       || e.PropertyChangedArgs.PropertyName == SingleSelectorNormalInfo.WriteAddressProperty.Name
                       || e.PropertyChangedArgs.PropertyName == SingleSelectorNormalInfo.DataSourceRootTypeProperty.Name
                       || e.PropertyChangedArgs.PropertyName == SingleSelectorNormalInfo.IsEnterAddressProperty.Name)))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }
        }

        /// <summary>
        /// Address labels can change the abbreviation text shown in the name, so the name is
        /// rebuilt; the icon is left unchanged.
        /// </summary>
        public void Handle(AddressLabelChildChangedMessage message)
        {
            UpdateDisplayName();
        }
        public void Handle(AddressLabelNameChangedMessage message)
        {
            UpdateDisplayName();
        }

        /// <summary>
        /// Needs a non-null NormalInfo. Only ListingAndCheckBox and DropDownListing have icons; any
        /// other StateAttribType throws ArgumentOutOfRangeException.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            var iconKey = string.Empty;
            switch (NormalInfo.StateAttribType)
            {
                case StateAttribType.ListingAndCheckBox:
                    iconKey = "Icon.FenviDor.ListBox";
                    break;
                case StateAttribType.DropDownListing:
                    iconKey = "Icon.FenviDor.DropList";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            IconKey = iconKey;
        }
        #endregion

        #region 存储
        /// <summary>
        /// The CSLA data portal routes this call to Child_Fetch.
        /// </summary>
        public static SingleSelectorInfo FetchAsChild(SingleSelectorInfoDto singleSelectorInfoDto)
        {
            return DataPortal.FetchChild<SingleSelectorInfo>(singleSelectorInfoDto);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(SingleSelectorInfoDto singleSelectorInfoDto)
        {
            if (singleSelectorInfoDto == null) throw new ArgumentNullException("singleSelectorInfoDto");
            // Upgrades older DTOs in place. Below version 2 the DTO gets default communication
            // settings, which are then loaded below like any other non-null part.
            if (singleSelectorInfoDto.Version < 2)
            {
                singleSelectorInfoDto.CommunicationSettings = CommunicationSettingInfoDto.Default();
            }
            using (BypassPropertyChecks)
            {
                if (singleSelectorInfoDto.DisplaySettings != null)
                {
                    // Below version 1 the stored position gets a minimum of 1 and no upper limit
                    // for width and height, before DisplaySettings reads it.
                    if (singleSelectorInfoDto.Version < 1)
                    {
                        var position = singleSelectorInfoDto.DisplaySettings.Position;
                        if (position != null)
                        {
                            const double noMaxWidth = double.PositiveInfinity;
                            const double noMaxHeight = double.PositiveInfinity;
                            position.MinWidth = 1;
                            position.MaxWidth = noMaxWidth;
                            position.MinHeight = 1;
                            position.MaxHeight = noMaxHeight;
                        }
                    }
                    // A DTO part that is null leaves the matching property unset, so the children
                    // that Child_Create would have built are absent in that case.
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(singleSelectorInfoDto.DisplaySettings, false);
                }
                if (singleSelectorInfoDto.NormalInfo != null)
                {
                    NormalInfo = SingleSelectorNormalInfo.FetchAsChild(singleSelectorInfoDto.NormalInfo);
                }
                if (singleSelectorInfoDto.SettingInfo != null)
                {
                    SettingInfo = SingleSelectorSettingInfo.FetchAsChild(singleSelectorInfoDto.SettingInfo);
                }
                if (singleSelectorInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(singleSelectorInfoDto.GraphProperty);
                }
                if (singleSelectorInfoDto.ControlSettingsProperty != null)
                {
                    ControlSettingsProperty = ControlSettingsPropertyInfo.FetchAsChild(singleSelectorInfoDto.ControlSettingsProperty);
                }
                if (singleSelectorInfoDto.CommunicationSettings!=null)
                {
                    CommunicationSettings = CommunicationSettingInfo.FetchAsChild(
                        singleSelectorInfoDto.CommunicationSettings);
                }
            }

            // The base fetch runs after all children are loaded.
            base.Child_Fetch(singleSelectorInfoDto);
        }

        /// <summary>
        /// Writes into the DTO the caller passes and returns that same instance. It always stamps
        /// version 2, so Child_Fetch skips both upgrade steps when the DTO is read back.
        /// </summary>
        public SingleSelectorInfoDto Save(SingleSelectorInfoDto singleSelectorInfoDto)
        {
            if (singleSelectorInfoDto == null) throw new ArgumentNullException("singleSelectorInfoDto");
            singleSelectorInfoDto.Version = 2;
            if (DisplaySettings != null)
            {
                // DTO parts that already exist are reused and overwritten; missing parts are
                // created first. A null child is skipped and leaves its DTO part as it was.
                if (singleSelectorInfoDto.DisplaySettings == null) singleSelectorInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                DisplaySettings.Save(singleSelectorInfoDto.DisplaySettings);
            }
            if (NormalInfo != null)
            {
                if (singleSelectorInfoDto.NormalInfo == null) singleSelectorInfoDto.NormalInfo = new SingleSelectorNormalInfoDto();
                NormalInfo.Save(singleSelectorInfoDto.NormalInfo);
            }
            if (SettingInfo != null)
            {
                if (singleSelectorInfoDto.SettingInfo == null) singleSelectorInfoDto.SettingInfo = new SingleSelectorSettingInfoDto();
                SettingInfo.Save(singleSelectorInfoDto.SettingInfo);
            }
            if (GraphProperty != null)
            {
                if (singleSelectorInfoDto.GraphProperty == null) singleSelectorInfoDto.GraphProperty = new GraphPropertyInfoDto();
                GraphProperty.Save(singleSelectorInfoDto.GraphProperty);
            }
            if (ControlSettingsProperty != null)
            {
                if (singleSelectorInfoDto.ControlSettingsProperty == null) singleSelectorInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
                ControlSettingsProperty.Save(singleSelectorInfoDto.ControlSettingsProperty);
            }
            if (CommunicationSettings != null)
            {
                if (singleSelectorInfoDto.CommunicationSettings==null)
                {
                    singleSelectorInfoDto.CommunicationSettings = new CommunicationSettingInfoDto();
                }
                CommunicationSettings.Save(singleSelectorInfoDto.CommunicationSettings);
            }
            // Base fields are saved after the children, the same order Child_Fetch uses when
            // loading.
            base.Save(singleSelectorInfoDto);
            return singleSelectorInfoDto;
        }

        /// <summary>
        /// The component has exactly one graph property, so the sequence yields only that object,
        /// even if it is null.
        /// </summary>
        IEnumerable<GraphPropertyInfo> IGraphPropertyable.GetGraphs()
        {
            yield return GraphProperty;
        }
        #endregion


        /// <summary>
        /// Excluded from binary serialization and from CSLA undo snapshots. It holds only runtime
        /// state, is not saved by Save, and starts as null after deserialization.
        /// </summary>
        [NonSerialized, Csla.NotUndoable]
        private GraphicPosition _graphicPosition;
        [Torvoto.Annotations.CanBeNull]
        public GraphicPosition GraphicPosition
        {
            get { return _graphicPosition; }
            set { _graphicPosition = value; }
        }
        /// <summary>
        /// Returns the runtime GraphicPosition, which may be null. It does not return
        /// DisplaySettings.Position.
        /// </summary>
        public IReadonlyGraphicPosition GetPosition()
        {
            return GraphicPosition;
        }
        /// <summary>
        /// Creates one adapter per state in SettingInfo, each tied to SettingInfo and that state's
        /// Id. ToList fixes the set when this is called, so states added later are not included.
        /// </summary>
        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            return SettingInfo.SingleSelectorStateInfos.Select(t => new SingleSelectorWritableTextModelAdapter(SettingInfo, t.Id)).ToList();
        }

        /// <summary>
        /// Reads the flag straight from SettingInfo, so it needs a non-null SettingInfo.
        /// </summary>
        public bool IsLanguageIndependent
        {
            get { return SettingInfo.IsLanguageIndependent; }
        }
    }
}
