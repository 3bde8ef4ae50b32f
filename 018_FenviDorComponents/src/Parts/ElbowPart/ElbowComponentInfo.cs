/*
 * Models an elbow shape on the design canvas as a CSLA child business object that owns three child
 * objects: display settings (which carry the position), a graph property set and dynamic-graph
 * settings. The factory methods go through the data portal, which runs Child_Create to build
 * default children or Child_Fetch to rebuild them from a DTO. Save writes the children back into a
 * DTO and stamps it with Version 1. The designer view reads and writes the position and lock state
 * through UI property relations backed by DisplaySettings.Position, and those relations also
 * decide how XAML attributes are named.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using Csla;
using Torvoto.Annotations;
using System.Xml.Linq;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.ElbowPart
{
    /// <summary>
    /// Serializable is needed because CSLA moves business objects through the data portal by
    /// serialization.
    /// </summary>
    [Serializable]
    [ResourceKey("XML.MainMenu.StudioComponent.CreateElbow")]
    public class ElbowComponentInfo : ComponentBase<ElbowComponentInfo>, IGraphPropertyable, IElbowComponentModel
    {
        #region IHmiComponentModel Members

        public override GraphicType GraphicType => GraphicTypes.ElbowComponent;

        #region Properties

        #region Graphices

        /// <summary>
        /// Registering it with RelationshipTypes.Child makes CSLA treat this object as a managed
        /// child of the component, so CSLA tracks its parent link and state.
        /// </summary>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphicsesPropertyProperty =
            RegisterProperty<GraphPropertyInfo>(c => c.GraphicsesProperty, RelationshipTypes.Child);
        /// <summary>
        /// The setter is private, so this child is replaced only on the create and fetch paths.
        /// </summary>
        [NotNull]
        public GraphPropertyInfo GraphicsesProperty
        {
            get { return GetProperty(GraphicsesPropertyProperty); }
            private set { SetProperty(GraphicsesPropertyProperty, value); }
        }

        #endregion

        #region DisplaySettings

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        #endregion

        #region DynamicGraphInfo

        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);
        [NotNull]
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        #endregion

        #endregion
        #endregion

        #region 构造函数
        /// <summary>
        /// The private constructor forces callers to use CreateAsChild or FetchAsChild, so the data
        /// portal always runs the matching child hook.
        /// </summary>
        private ElbowComponentInfo()
        {
            /* require use of factory methods */
        }

        public static ElbowComponentInfo CreateAsChild(int componentId)
        {
            // The data portal builds the instance and calls the child-create hook, passing
            // componentId along as criteria.
            return DataPortal.CreateChild<ElbowComponentInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running authorization or
            // business rules on each property.
            using (BypassPropertyChecks)
            {
                this.DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                this.GraphicsesProperty = GraphPropertyInfo.CreateAsChild();
                this.IconKey = "Icon.FenviDor.Elbow";
                
                this.DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                // This line reads the child through the property, so it must follow the assignment
                // above; swapping the two lines would set the type on the previous value.
                DynamicGraphInfo.ComponentType = FenviDor.Hmi.Components.ComponentType.Elbow;
            }
            // The base hook runs after every child exists, so any base logic that touches them
            // finds them populated.
            base.Child_Create();
        }

        public static ElbowComponentInfo FetchAsChild(ElbowComponentInfoDto elbowComponentInfoDto)
        {
            // The data portal calls the private Child_Fetch below with this DTO.
            return DataPortal.FetchChild<ElbowComponentInfo>(elbowComponentInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(ElbowComponentInfoDto elbowComponentInfoDto)
        {
            if (elbowComponentInfoDto == null)
            {
                throw new ArgumentNullException("elbowComponentInfoDto");
            }

            // Save always stamps Version 1, so a DTO below 1 never went through it. Such a DTO
            // gets a fresh dynamic-graph DTO with a word control address and the Elbow type,
            // replacing whatever it held. For example, Version 0 is rebuilt, while Version 1 keeps
            // its saved dynamic graph.
            if (elbowComponentInfoDto.Version < 1)
            {
                DynamicGraphInfoDto dynamicGraphInfoDto = new DynamicGraphInfoDto
                {
                    ControlAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Elbow
                };
                // This writes into the caller's DTO, so the caller sees the default dynamic graph
                // after the fetch.
                elbowComponentInfoDto.DynamicGraphInfo = dynamicGraphInfoDto;
            }

            using (this.BypassPropertyChecks)
            {
                // Each child is rebuilt only when its DTO part is present; when it is absent, the
                // property is left as it is.
                if (elbowComponentInfoDto.DisplaySettings != null)
                {
                    this.DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(elbowComponentInfoDto.DisplaySettings, false);
                }
                if (elbowComponentInfoDto.GraphicsesProperty != null)
                {
                    this.GraphicsesProperty = GraphPropertyInfo.FetchAsChild(elbowComponentInfoDto.GraphicsesProperty);
                }
                if (elbowComponentInfoDto.DynamicGraphInfo != null)
                {
                    this.DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(elbowComponentInfoDto.DynamicGraphInfo);
                }
            }
            // The base fetch runs last, after the children have been rebuilt from the same DTO.
            base.Child_Fetch(elbowComponentInfoDto);
        }

        /// <summary>
        /// Save fills the caller's DTO in place and returns that same instance. A missing child DTO
        /// is created empty first, so each child always has a target to write into.
        /// </summary>
        public ElbowComponentInfoDto Save(ElbowComponentInfoDto elbowComponentInfoDto)
        {
            if(elbowComponentInfoDto == null) throw new ArgumentNullException("elbowComponentInfoDto");

            if (elbowComponentInfoDto.DisplaySettings == null)
            {
                elbowComponentInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }

            this.DisplaySettings.Save(elbowComponentInfoDto.DisplaySettings);

            if (elbowComponentInfoDto.GraphicsesProperty == null)
            {
                elbowComponentInfoDto.GraphicsesProperty = new GraphPropertyInfoDto();
            }

            this.GraphicsesProperty.Save(elbowComponentInfoDto.GraphicsesProperty);

            if(elbowComponentInfoDto.DynamicGraphInfo == null)
                elbowComponentInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();

            this.DynamicGraphInfo.Save(elbowComponentInfoDto.DynamicGraphInfo);

            // Stamping Version 1 means a later Child_Fetch keeps this saved dynamic graph instead
            // of replacing it with defaults.
            elbowComponentInfoDto.Version = 1;

            // The base save runs after the children have written their parts into the same DTO.
            base.Save(elbowComponentInfoDto);

            return elbowComponentInfoDto;
        }
        #endregion

        #region Xaml

        protected override XElement GetViewXamlNode()
        {
            // The root element is named after the view class (ViewType.Name) in the designer
            // namespace. It declares a prefix for that namespace and makes the WPF presentation
            // namespace the default.
            return new XElement(
                       XNamespace.Get("http://schemas.hmistudio.example/xaml/presentation") + ViewType.Name,
                       // 加入第一个节点的扩展属性
                       new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmistudio.example/xaml/presentation"),
                       new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                       );
        }

        /// <summary>
        /// This maps the model's width and height to the element's size and X and Y to Canvas.Left
        /// and Canvas.Top, then links the lock flag to the design-time lock property.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // 位置相关
            relations.Add(new UIPropertyRelation(FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.YProperty, System.Windows.Controls.Canvas.TopProperty, true));

            relations.Add(new UIPropertyRelation(
                              FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.IsLockedProperty,
                              FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty, true));


            // The base relations are added after these, so they follow the position entries in the
            // collection.
            base.AddUiPropertiesRelation(relations);
        }



        /// <summary>
        /// Position relations are matched by model property, but the lock relation is matched by UI
        /// property. Each value goes through ToString and Parse, so a boxed number or a string both
        /// work; for example "12.5" sets Width to 12.5. Double.Parse uses the current culture, and
        /// text it cannot read throws FormatException.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, Object value)
        {
            if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                DisplaySettings.Position.Width = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                DisplaySettings.Position.Height = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                DisplaySettings.Position.X = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                DisplaySettings.Position.Y = Double.Parse(value.ToString());
            }
            else if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = Boolean.Parse(value.ToString());
            }
            else
            {
                // Relations not matched above, including any added by the base class, are handled
                // there.
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// The branches mirror SetUIPropertyValue, returning the stored position values as boxed
        /// doubles and the lock flag as a boxed bool.
        /// </summary>
        public override Object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return this.DisplaySettings.Position.Width;
            }
            if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }
            if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return DisplaySettings.Position.X;
            }
            if (relation.ModelProperty == FenviDor.GraphicsDesign.GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return DisplaySettings.Position.Y;
            }
            if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty)
            {
                return DisplaySettings.Position.IsLocked;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Only the lock attribute is moved into the designer namespace; for example, a base name
        /// "IsLocked" becomes that name qualified by the designer namespace, which the prefix
        /// declared on the root element then covers.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.hmistudio.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }
        #endregion

        protected override void UpdateIconKeyCore()
        {
            // This restores the same key that Child_Create assigns.
            this.IconKey = "Icon.FenviDor.Elbow";
        }

        #region IHmiResizeable Members

        /// <summary>
        /// Resize and move operations and the UI relations above all work on this single position
        /// object inside DisplaySettings.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        #endregion

        public override Type ViewType
        {
            // GetViewXamlNode uses this type's name for the root element.
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Elbow); }
        }

    

        #region IElbowComponentModel Members

        /// <summary>
        /// These explicit implementations expose the same child instances through interface types
        /// and do not copy them.
        /// </summary>
        IGraphPropertyModel IElbowComponentModel.GraphicsesProperty
        {
            get { return this.GraphicsesProperty; }
        }

        IDisplaySettingsWithConditionModel IElbowComponentModel.DisplaySettings
        {
            get { return this.DisplaySettings; }
        }

        FenviDor.Hmi.Components.Graphicses.DynamicGraph.IDynamicGraphModel IElbowComponentModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        #endregion
        #region IGraphPropertyable Members

        /// <summary>
        /// The component yields exactly one graph property set.
        /// </summary>
        public IEnumerable<GraphPropertyInfo> GetGraphs()
        {
            yield return this.GraphicsesProperty;
        }


        #endregion

        #region Ui

        /// <summary>
        /// The display name is the resource text for the dynamic-graph label followed directly by
        /// ComponentNameWithId, with no separator, when UseDynamicGraph is true; otherwise it is
        /// ComponentNameWithId alone.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            StringBuilder displayName = new StringBuilder();
            if (DynamicGraphInfo.UseDynamicGraph)
            {
                displayName.AppendFormat(StringParser.Parse("${res:HMI_Components_DynamicGraph}"));
            }
            displayName.Append(this.ComponentNameWithId);
            this.DisplayName = displayName.ToString();
        }
        #endregion
    }
}
