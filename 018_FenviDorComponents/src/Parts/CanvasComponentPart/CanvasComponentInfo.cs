/*
 * Models a canvas component for the HMI designer as a CSLA child business object that owns three
 * child objects: normal settings, display settings holding the position, and dynamic-graph
 * settings. Child_Create builds them with 128×128 defaults, Child_Fetch rebuilds them from a DTO
 * and upgrades old DTOs, and Save writes them back into a DTO marked version 1. When the
 * position's width or height changes, OnChildChanged sets the normal settings' address length to
 * width times height and re-runs its length rule. The remaining members tie position values to WPF
 * properties for the designer view and set the icon and display name.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Services.Fs;
using System.Text;
using System.Xml.Linq;

namespace FenviDor.Components.Parts.CanvasComponentPart
{
    /// <summary>
    /// Serializable CSLA child object. The resource key names the menu text for creating a canvas.
    /// </summary>
    [Serializable]
    [ResourceKey("XML.MainMenu.StudioComponent.CreateCanvas")]
    public class CanvasComponentInfo : ComponentBase<CanvasComponentInfo>, ICanvasComponentModel
    {
        public override FenviDor.Hmi.GraphicType GraphicType
        {
            get { return FenviDor.Hmi.GraphicTypes.CanvasComponent; }
        }

        /// <summary>
        /// Registered as a Child relationship, so changes inside NormalInfo bubble up through the
        /// CSLA child-changed mechanism.
        /// </summary>
        public static readonly PropertyInfo<CanvasComponentNormalInfo> NormalInfoProperty = RegisterProperty<CanvasComponentNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        [NotNull]
        public CanvasComponentNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// Holds the dynamic-graph settings. Its UseDynamicGraph flag also changes the display name
        /// built in UpdateDisplayNameCore.
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        [NotNull]
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        #region 工厂方法

        /// <summary>
        /// The constructor is private, so instances come only from the CreateAsChild and
        /// FetchAsChild factories through the data portal.
        /// </summary>
        private CanvasComponentInfo()
        {
        }

        /// <summary>
        /// Goes through the CSLA data portal with componentId as the create criteria.
        /// </summary>
        public static CanvasComponentInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<CanvasComponentInfo>(new object[] { componentId });
        }

        /// <summary>
        /// BypassPropertyChecks lets the defaults be assigned without running rules or
        /// authorization. The 128×128 normal settings match the 128×128 position set just after.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                NormalInfo = CanvasComponentNormalInfo.CreateAsChild(128d, 128d);
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DisplaySettings.Position.Width = 128d;
                DisplaySettings.Position.Height = 128d;
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                DynamicGraphInfo.ComponentType = FenviDor.Hmi.Components.ComponentType.Canvas;
            }

            // The base creation runs only after all three children exist.
            base.Child_Create();
        }

        #region On事件

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Only the display settings' Position object is of interest here. An empty property
            // name is the INotifyPropertyChanged signal that every property changed, so it is
            // treated like a width or height change.
            if (e.ChildObject != null && e.ChildObject == DisplaySettings.Position && e.PropertyChangedArgs != null)
            {
                //宽与高
                if (e.PropertyChangedArgs.PropertyName == "Width"
                    || e.PropertyChangedArgs.PropertyName == "Height"
                    || e.PropertyChangedArgs.PropertyName == string.Empty)
                {
                    InitRegCountByPosition();
                    // The rule is checked after LoadAddressLength so it validates against the new
                    // length.
                    NormalInfo.CheckAddressLengthRule();
                }
            }
            base.OnChildChanged(e);
        }

        #endregion

        /// <summary>
        /// Truncates the area to an int. For example, 128×128 gives 16384 and 10.7×3 gives 32 (32.1
        /// cut toward zero).
        /// </summary>
        private void InitRegCountByPosition()
        {
            var col = (int) (DisplaySettings.Position.Width*DisplaySettings.Position.Height);
            NormalInfo.LoadAddressLength(col);
        }

        public static CanvasComponentInfo FetchAsChild(CanvasComponentInfoDto canvasComponentInfoDto)
        {
            return DataPortal.FetchChild<CanvasComponentInfo>(canvasComponentInfoDto);
        }

        /// <summary>
        /// Each child is replaced only when its DTO part is present. Otherwise the property keeps
        /// whatever it had before.
        /// </summary>
        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(CanvasComponentInfoDto canvasComponentInfoDto)
        {
            if (canvasComponentInfoDto == null)
            {
                throw new ArgumentNullException("canvasComponentInfoDto");
            }
            // DTOs older than version 1 get a new dynamic-graph DTO with a word control address
            // and canvas type, which replaces any stored one. Save stamps version 1, so re-saved
            // data skips this.
            if (canvasComponentInfoDto.Version < 1)
            {
                canvasComponentInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
                    {
                        ControlAddress = AddressInfoDto.GetWordAddress(),
                        ComponentType = ComponentTypeDto.Canvas
                    };
            }
            using (BypassPropertyChecks)
            {
                if (canvasComponentInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(canvasComponentInfoDto.DisplaySettings, false);
                }
                if (canvasComponentInfoDto.NormalInfo != null)
                {
                    NormalInfo = CanvasComponentNormalInfo.FetchAsChild(canvasComponentInfoDto.NormalInfo);
                    // Reads DisplaySettings.Position, so display settings must be loaded before
                    // this line. That is why DisplaySettings is fetched first.
                    InitRegCountByPosition();
                }
                if (canvasComponentInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(canvasComponentInfoDto.DynamicGraphInfo);
                }
            }
            base.Child_Fetch(canvasComponentInfoDto);
        }

        /// <summary>
        /// Fills the caller's DTO in place, creating any missing sub-DTO first so each child can
        /// write into it, and returns that same instance.
        /// </summary>
        public CanvasComponentInfoDto Save(CanvasComponentInfoDto canvasComponentInfoDto)
        {
            if (canvasComponentInfoDto == null)
            {
                throw new ArgumentNullException("canvasComponentInfoDto");
            }
            if (canvasComponentInfoDto.DisplaySettings == null)
            {
                canvasComponentInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }
            DisplaySettings.Save(canvasComponentInfoDto.DisplaySettings);

            if (canvasComponentInfoDto.NormalInfo == null)
            {
                canvasComponentInfoDto.NormalInfo = new CanvasComponentNormalInfoDto();
            }
            NormalInfo.Save(canvasComponentInfoDto.NormalInfo);

            if (canvasComponentInfoDto.DynamicGraphInfo == null)
            {
                canvasComponentInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }
            DynamicGraphInfo.Save(canvasComponentInfoDto.DynamicGraphInfo);
            // Marks the data as the current layout, so a later Child_Fetch keeps the saved
            // dynamic-graph settings.
            canvasComponentInfoDto.Version = 1;
            base.Save(canvasComponentInfoDto);
            return canvasComponentInfoDto;
        }

        #endregion

        /// <summary>
        /// The designer reads and writes the same Position object that OnChildChanged watches, so
        /// resizing through it updates the address length.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// Also names the root XAML element in GetViewXamlNode.
        /// </summary>
        public override Type ViewType
        {
            get { return typeof(CanvasComponent); }
        }

        #region ICanvasComponentModel 成员

        /// <summary>
        /// Explicit interface members expose the children through their model interfaces and keep
        /// the concrete typed properties public.
        /// </summary>
        ICanvasComponentNormalModel ICanvasComponentModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        IDisplaySettingsWithConditionModel ICanvasComponentModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IDynamicGraphModel ICanvasComponentModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        #endregion

        /// <summary>
        /// The root element is named after the view class in the custom namespace. It declares that
        /// namespace with the fsSharps prefix and sets WPF as the default namespace.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name, new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// X and Y bind to the Canvas.Left and Canvas.Top attached properties. The last three
        /// relations pass true, unlike Width and Height.
        /// </summary>
        protected override void AddUiPropertiesRelation(System.Collections.ObjectModel.Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            base.AddUiPropertiesRelation(relations);
        }
        
        /// <summary>
        /// Values arrive as objects and are converted with ToString and then Parse, which uses the
        /// current culture. A non-numeric value throws FormatException. Width and Height set here
        /// flow through OnChildChanged.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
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
        
        /// <summary>
        /// Mirrors SetUIPropertyValue, returning the same position fields, with the same lock match
        /// on the UI property.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return DisplaySettings.Position.X;
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return DisplaySettings.Position.Y;
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return DisplaySettings.Position.IsLocked;
            }
            return base.GetUIPropertyValue(relation);
        }
        
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the lock attribute is moved into the custom namespace, which the root node
            // declares. All other attribute names come from the base unchanged.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            return base.GetXamlAttributeName(relation);
        }

        protected override void UpdateIconKeyCore()
        {
            IconKey = "Icon.FenviDor.Canvas";
        }

        protected override void UpdateDisplayNameCore()
        {
            var displayname = new StringBuilder();
            // The localized dynamic-graph label, resolved through the ${res:...} syntax, is put
            // before the name only when a dynamic graph is in use.
            if (DynamicGraphInfo.UseDynamicGraph)
            {
                displayname.AppendFormat(StringParser.Parse("${res:HMI_Components_DynamicGraph}"));
            }
            displayname.Append(ComponentNameWithId);
            DisplayName = displayname.ToString();
        }
    }
}
