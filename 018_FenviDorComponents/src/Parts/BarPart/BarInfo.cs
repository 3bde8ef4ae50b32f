/*
 * Defines the design-time model of a bar or sector chart as a CSLA child object that owns five
 * child models: scale and mark, extensional, display settings with position, generic shape and
 * address settings, and dynamic graph. An instance is created with defaults or filled from a
 * BarInfoDto, and Save writes every non-null child back into a DTO stamped as version 1. Once the
 * children exist, Init hooks shape and position changes to ReSetScaleInfo, which keeps the scale's
 * axis length, maximum length and position type consistent with the current shape and size. The
 * class also maps position fields to WPF layout properties for the XAML view, and rebuilds the
 * display name and icon key when the shape or read address changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Controls;
using System.Xml.Linq;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Services;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Components.Parts.BarPart.BarGeneric;
using Csla;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using Point = System.Windows.Point;
using FenviDor.Components.Parts;

namespace FenviDor.Components.Parts.BarPart
{
    /// <summary>
    /// Registered as the bar graphic type and rendered by the Bar view; it also handles two address
    /// label messages so its display name follows label edits.
    /// </summary>
    [Serializable]
    [ResourceKey("棒图/扇形图")]
    public class BarInfo : ComponentBase<BarInfo>, IHandle<AddressLabelChildChangedMessage>, IBarModel, IHandle<AddressLabelNameChangedMessage>
    {
        /// <summary>
        /// Each child is registered with RelationshipTypes.Child, so CSLA treats it as part of this
        /// object graph and reports its changes through OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<BarScaleAndMarkInfo> BarScaleAndMarkInfoProperty = RegisterProperty<BarScaleAndMarkInfo>(c => c.BarScaleAndMarkInfo, RelationshipTypes.Child);
        public static readonly PropertyInfo<BarExtensionalInfo> ExtensionalProperty = RegisterProperty<BarExtensionalInfo>(c => c.Extensional, RelationshipTypes.Child);
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        public static readonly PropertyInfo<BarGenericInfo> GenericProperty = RegisterProperty<BarGenericInfo>(c => c.Generic, RelationshipTypes.Child);

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Bar; }
        }

        IGraphicPosition IGraphicModel.Position
        {
            get { return Position; }
        }

        public BarScaleAndMarkInfo BarScaleAndMarkInfo
        {
            get { return GetProperty(BarScaleAndMarkInfoProperty); }
            private set { SetProperty(BarScaleAndMarkInfoProperty, value); }
        }

        public BarExtensionalInfo Extensional
        {
            get { return GetProperty(ExtensionalProperty); }
            private set { SetProperty(ExtensionalProperty, value); }
        }

        public FenviDor.Components.Parts.DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// Position has no storage of its own and reads through DisplaySettings, so it only works
        /// once DisplaySettings has been created or fetched.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public BarGenericInfo Generic
        {
            get { return GetProperty(GenericProperty); }
            private set { SetProperty(GenericProperty, value); }
        }

        /// <summary>
        /// These explicit IBarModel members expose the same child objects under their interface
        /// types, with the member name kept exactly as the interface declares it.
        /// </summary>
        IBarExtensionalModel IBarModel.BarExtebsuonal
        {
            get { return Extensional; }
        }

        #region 动态展示属性

        public static readonly PropertyInfo<FenviDor.Components.Graphicses.DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<FenviDor.Components.Graphicses.DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        public FenviDor.Components.Graphicses.DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        #endregion

        #region View Xaml Configuration

        public override Type ViewType
        {
            get { return typeof(Bar); }
        }

        IBarGenericModel IBarModel.Generic
        {
            get { return Generic; }
        }

        IDynamicGraphModel IBarModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        IDisplaySettingsWithConditionModel IBarModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        protected override XElement GetViewXamlNode()
        {
            // Builds the root element named after the view type in the custom presentation
            // namespace, declares that namespace under a prefix, and makes the standard WPF
            // presentation namespace the default.
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                                new XAttribute(XNamespace.Xmlns + "fsSharps",
                                               "http://schemas.torvoto.com/xaml/presentation"),
                                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        #endregion

        #region 简单工厂

        /// <summary>
        /// Create a new object that is a child of its parent.
        /// </summary>
        public static BarInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<BarInfo>(componentId);
        }

        /// <summary>
        /// Create an object populated from DTO object.
        /// </summary>
        public static BarInfo FetchAsChild(BarInfoDto barInfoDto)
        {
            return DataPortal.FetchChild<BarInfo>(barInfoDto);
        }

        #endregion


        #region 数据访问（生成新建和加载代码）

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // The children must exist before ReSetScaleInfo and Init run, because both read
                // Generic, DisplaySettings and BarScaleAndMarkInfo; BypassPropertyChecks lets the
                // private setters assign them without rule or authorization checks.
                BarScaleAndMarkInfo = BarScaleAndMarkInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                // Default size is 50 wide by 100 high, so ReSetScaleInfo gives a horizontal
                // clavate bar an axis length of 25 and a vertical one 50.
                DisplaySettings.Position.Width = 50;
                DisplaySettings.Position.Height = 100;
                Generic = BarGenericInfo.CreateAsChild();
                Extensional = BarExtensionalInfo.CreateAsChild();
                ReSetScaleInfo();
                Init();

                // DynamicGraphInfo is created after Init, since neither ReSetScaleInfo nor the
                // handlers use it.
                DynamicGraphInfo = FenviDor.Components.Graphicses.DynamicGraphInfo.CreateAsChild();
                DynamicGraphInfo.ComponentType = Hmi.Components.ComponentType.Bar;
            }

            base.Child_Create();
        }

        protected override void OnFetchedCore()
        {
            base.OnFetchedCore();
            // Attaches the change handlers to the Generic and DisplaySettings instances present
            // when this hook runs.
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // A deserialized copy gets its handlers attached again and its name and icon
            // refreshed, so it reacts to shape and position changes like a created or fetched one.
            Init();
            UpdateDisplayName();
            UpdateIconKey();
        }

        /// <summary>
        /// Every call adds one more subscription per child, and nothing here removes them.
        /// </summary>
        void Init()
        {
            Generic.PropertyChanged += Generic_PropertyChanged;
            DisplaySettings.PropertyChanged += DisplaySettings_PropertyChanged;
        }

        void Generic_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the shape and the two direction settings affect where the scale sits and how
            // long it is; all other Generic changes are ignored.
            if (e.PropertyName == BarGenericInfo.BarShapeProperty.Name
                || e.PropertyName == BarGenericInfo.ClavateDirectionProperty.Name
                || e.PropertyName == BarGenericInfo.SectorDirectionProperty.Name)
            {
                ReSetScaleInfo();
            }
        }

        void DisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the whole Position property recomputes the axis length from the new
            // width or height.
            if (e.PropertyName == FenviDor.Components.Parts.DisplaySettingsWithConditionModelInfo.PositionProperty.Name)
            {
                ReSetScaleInfo();
            }
        }

        //当直线的长度改变了，要改变棒图刻度的长度
        //当条形图的形状改变了，要改变棒图刻度的位置
        void ReSetScaleInfo()
        {
            if (Generic.BarShape == BarShape.Clavate)
            {
                // A clavate bar without a scale object, for example one fetched from a DTO that
                // had none, is left untouched.
                if (BarScaleAndMarkInfo.ScalePropertyInfo != null)
                {
                    if (Generic.ClavateDirection == BarClavateDirection.Right ||
                        Generic.ClavateDirection == BarClavateDirection.Left)
                    {
                        // A horizontal bar spans its width, so the axis is half of it: width 50
                        // gives AxisLength 25. The maximum scale length comes from the HMI window
                        // width.
                        BarScaleAndMarkInfo.ScalePropertyInfo.AxisLength = DisplaySettings.Position.Width / 2d;
                        BarScaleAndMarkInfo.ScalePropertyInfo.ScaleMaxLength = AppService.Invoke<int>("HMI.GetHMIWindowWidth");

                        // A horizontal bar only accepts a scale above or below it; any other
                        // position, such as Left, is reset to Up.
                        if (BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType != ScalePositionType.Up &&
                            BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType != ScalePositionType.Down)
                        {
                            BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType = ScalePositionType.Up;
                        }
                    }
                    else if (Generic.ClavateDirection == BarClavateDirection.Up ||
                             Generic.ClavateDirection == BarClavateDirection.Down)
                    {
                        // A vertical bar uses half its height instead: height 100 gives AxisLength
                        // 50. The limit comes from the HMI window height.
                        BarScaleAndMarkInfo.ScalePropertyInfo.AxisLength = DisplaySettings.Position.Height / 2d;
                        BarScaleAndMarkInfo.ScalePropertyInfo.ScaleMaxLength = AppService.Invoke<int>("HMI.GetHMIWindowHeight");

                        // A vertical bar only accepts a left or right scale; any other position,
                        // such as Up, is reset to Left.
                        if (BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType != ScalePositionType.Left &&
                            BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType != ScalePositionType.Right)
                        {
                            BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType = ScalePositionType.Left;
                        }
                    }
                }
            }

            // This is a separate check rather than an else branch, but a bar has only one shape,
            // so at most one branch applies.
            if (Generic.BarShape == BarShape.Sector)
            {
                BarScaleAndMarkInfo.ScalePropertyInfo.AxisLength = DisplaySettings.Position.Width / 2d;
                // The maximum scale length for a sector is half the window width, using integer
                // division: a width of 801 gives 400. With a sector width of 80, AxisLength is 40.
                BarScaleAndMarkInfo.ScalePropertyInfo.ScaleMaxLength = AppService.Invoke<int>("HMI.GetHMIWindowWidth") / 2;

                // A sector allows only an Inside or Outside scale, as the shuttle slider does. Any
                // other position falls back to Inside.
                if (BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType != ScalePositionType.Inside &&
                    BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType != ScalePositionType.Outside)
                {
                    BarScaleAndMarkInfo.ScalePropertyInfo.ScalePositionType = ScalePositionType.Inside;
                }
            }
        }

        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the IsLocked attribute is written in the custom presentation namespace declared
            // on the root element; all other attributes keep the base naming.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            else
            {
                return base.GetXamlAttributeName(relation);
            }
        }

        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to the element size, X and Y to the Canvas offsets, and
            // IsLocked to the design-time property; the base relations are appended after these.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Incoming values are parsed from their string form, so "12.5" sets a width of 12.5 on
            // the shared Position object.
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
                base.SetUIPropertyValue(relation, value);
            }
        }

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue: position-related relations read from
            // DisplaySettings.Position, and all others fall through to the base.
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

        protected override void UpdateDisplayNameCore()
        {
            var stringBuilder = new StringBuilder();
            if (Generic != null)
            {
                // Produces the address abbreviation in brackets followed by the shape text, e.g.
                // abbreviation D100 and shape text Clavate give "[D100]Clavate"; if Generic is
                // null the name is empty.
                stringBuilder.AppendFormat("[{1}]{0}", ResourceEnumTextConverter.Instance.Convert(Generic.BarShape), Generic.ReadAddress.Abbreviation);
            }
            DisplayName = stringBuilder.ToString();
        }

        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (Generic != null)
            {
                // The name and icon are refreshed when the changed child is the read address
                // itself, or when the changed property is the shape or the read address.
                if (e.ChildObject == Generic.ReadAddress
                    || (e.PropertyChangedArgs != null &&
                        (e.PropertyChangedArgs.PropertyName == BarGenericInfo.BarShapeProperty.Name ||
                         e.PropertyChangedArgs.PropertyName == BarGenericInfo.ReadAddressProperty.Name)))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        public void Handle(AddressLabelChildChangedMessage message)
        {
            // Label messages only refresh the display name, since the icon depends on the shape
            // alone.
            UpdateDisplayName();
        }

        public void Handle(AddressLabelNameChangedMessage message)
        {
            UpdateDisplayName();
        }

        /// <summary>
        /// 根据棒图形状更新Icon索引
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            string iconKey;

            // Any shape other than Clavate or Sector throws ArgumentOutOfRangeException, so adding
            // a shape requires a new icon case here.
            switch (Generic.BarShape)
            {
                case BarShape.Clavate:
                    iconKey = "Icon.FenviDor.ClavateChart";
                    break;
                case BarShape.Sector:
                    iconKey = "Icon.FenviDor.SectorChart";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            IconKey = iconKey;
        }

        #endregion

        #region 从 Dto 填充

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(BarInfoDto barInfoDto)
        {
            if (barInfoDto == null)
            {
                throw new ArgumentNullException("barInfoDto");
            }

            // DTOs older than version 1 carry no dynamic graph data, so a default one is built
            // with a word address and the Bar component type; Save stamps version 1, so later
            // loads keep the saved data.
            if (barInfoDto.Version < 1)
            {
                barInfoDto.DynamicGraphInfo = new FenviDor.Components.Graphicses.DynamicGraphInfoDto()
                {
                    ControlAddress =
                        FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                    ComponentType =
                        FenviDor.Components.ComponentTypeDto.Bar
                };
            }

            using (BypassPropertyChecks)
            {
                // A null section in the DTO leaves that child unset, and nothing here creates a
                // default for it.
                if (barInfoDto.BarScaleAndMarkInfo != null)
                {
                    BarScaleAndMarkInfo = BarScaleAndMarkInfo.FetchAsChild(barInfoDto.BarScaleAndMarkInfo);
                }
                if (barInfoDto.Extensional != null)
                {
                    Extensional = BarExtensionalInfo.FetchAsChild(barInfoDto.Extensional);
                }
                if (barInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(barInfoDto.DisplaySettings, false);
                }
                if (barInfoDto.Generic != null)
                {
                    Generic = BarGenericInfo.FetchAsChild(barInfoDto.Generic);
                }
                if (barInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = FenviDor.Components.Graphicses.DynamicGraphInfo.FetchAsChild(barInfoDto.DynamicGraphInfo);
                }
            }
            // The base fetch runs after the children are assigned, so it sees the loaded children.
            base.Child_Fetch(barInfoDto);
        }

        #endregion

        #region 保存Dto

        public BarInfoDto Save(BarInfoDto barInfoDto)
        {
            if (barInfoDto == null)
            {
                throw new ArgumentNullException("barInfoDto");
            }

            // Each non-null child saves into the matching DTO section, which is created only if
            // the DTO lacks it; a null child leaves its DTO section unchanged.
            if (BarScaleAndMarkInfo != null)
            {
                if (barInfoDto.BarScaleAndMarkInfo == null)
                {
                    barInfoDto.BarScaleAndMarkInfo = new BarScaleAndMarkInfoDto();
                }
                BarScaleAndMarkInfo.Save(barInfoDto.BarScaleAndMarkInfo);
            }
            if (Extensional != null)
            {
                if (barInfoDto.Extensional == null)
                {
                    barInfoDto.Extensional = new BarExtensionalInfoDto();
                }
                Extensional.Save(barInfoDto.Extensional);
            }
            if (DisplaySettings != null)
            {
                if (barInfoDto.DisplaySettings == null)
                {
                    barInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(barInfoDto.DisplaySettings);
            }
            if (Generic != null)
            {
                if (barInfoDto.Generic == null)
                {
                    barInfoDto.Generic = new BarGenericInfoDto();
                }
                Generic.Save(barInfoDto.Generic);
            }
            if (DynamicGraphInfo != null)
            {
                if (barInfoDto.DynamicGraphInfo == null)
                {
                    barInfoDto.DynamicGraphInfo = new FenviDor.Components.Graphicses.DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(barInfoDto.DynamicGraphInfo);
            }

            // The version stamp marks the DTO as already containing the dynamic graph section,
            // which Child_Fetch relies on.
            barInfoDto.Version = 1;

            // The base class writes its own fields into the same DTO, which is then returned to
            // the caller.
            base.Save(barInfoDto);
            return barInfoDto;
        }

        #endregion
    }
}
