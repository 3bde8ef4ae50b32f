/*
 * CSLA business object for a touch source component in the HMI graphics designer. It owns three
 * child objects: generic settings, position and dynamic graph settings. CreateAsChild fills them
 * with defaults through Child_Create, FetchAsChild rebuilds them from a DTO, and Save writes them
 * back and stamps the DTO's version. Position values are mapped to WPF properties (size, Canvas
 * offsets, lock flag) so that the designer view and the model stay in step. The display name
 * combines the dynamic-graph label, the component name and the generic settings' mode and trigger,
 * and is rebuilt when either of those two settings changes.
 */
namespace FenviDor.Components.Parts.TouchSourcePart
{
    using System;
    using System.Collections.ObjectModel;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using Csla;
    using Torvoto.Annotations;
    using Torvoto.Obdetor.Commons.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.TouchSourcePart;
    using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;

    [Serializable]
    [ResourceKey("TouchSourceComponent")]
    public class TouchSourceInfo : ComponentBase<TouchSourceInfo>, ITouchSourceModel
    {
        #region Overriden Properties

        /// <inheritdoc />
        public override GraphicType GraphicType
        {
            // The graphic type is fixed and does not depend on any settings.
            get { return GraphicTypes.TouchSource; }
        }

        #endregion

        #region  Serializable Properties

        /// <summary>
        ///  画面元件配置设定
        /// </summary>
        public static readonly PropertyInfo<TouchSourceGenericInfo> GenericSettingsProperty = RegisterProperty<TouchSourceGenericInfo>(c => c.GenericSettings, RelationshipTypes.Child);
        public TouchSourceGenericInfo GenericSettings
        {
            get { return GetProperty(GenericSettingsProperty); }
            // Assigned only while property checks are bypassed, during Child_Create and
            // Child_Fetch.
            private set { SetProperty(GenericSettingsProperty, value); }
        }

        /// <summary>
        ///  Graph显示设定
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);
        /// <inheritdoc />
        public GraphicsPosition GraphicsPosition
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <inheritdoc />
        public override IEditableGraphicsPosition Position
        {
            // Returns the same GraphicsPosition object typed as the editable interface, so writes
            // in SetUIPropertyValue go straight into the serialized child.
            get { return GraphicsPosition; }
        }

        /// <summary>
        ///  动态图元设定
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }
        #endregion

        /// <inheritdoc />
        public override Type ViewType
        {
            // The name of this view type becomes the root element name in GetViewXamlNode.
            get { return typeof(TouchSource); }
        }

        #region Model Implements


        /// <inheritdoc />
        ITouchSourceGenericModel ITouchSourceModel.GenericSettings
        {
            // Explicit interface members return the same child objects typed as model interfaces,
            // so callers that hold only ITouchSourceModel cannot reach the private setters.
            get { return GenericSettings; }
        }


        /// <inheritdoc />
        IDynamicGraphModel ITouchSourceModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }
        #endregion

        #region Factory Methods

        public static TouchSourceInfo CreateAsChild(int componentId)
        {
            // componentId is passed to DataPortal.CreateChild as the create criteria.
            return DataPortal.CreateChild<TouchSourceInfo>(componentId);
        }

        /// <summary>
        ///  生成默认触摸源元件数据对象
        /// </summary>
        protected override void Child_Create()
        {
            // Bypassing property checks lets the defaults be assigned through the private setters
            // without running rule and authorization checks.
            using (BypassPropertyChecks)
            {
                GenericSettings = TouchSourceGenericInfo.CreateAsChild();
                GraphicsPosition = GraphicsPosition.CreateAsChild();
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                // Must come after the child is created: it marks the new dynamic graph settings as
                // belonging to a touch source.
                DynamicGraphInfo.ComponentType = ComponentType.TouchSource;
            }
            // The base create runs only after all three children exist.
            base.Child_Create();
        }

        public static TouchSourceInfo FetchAsChild(TouchSourceInfoDto dto)
        {
            // DataPortal.FetchChild finds the private Child_Fetch by its parameter type through
            // reflection; that method has no direct callers.
            return DataPortal.FetchChild<TouchSourceInfo>(dto);
        }
        #endregion
        #region Overriden Methods

        /// <inheritdoc />
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // UI values arrive as objects and are parsed from their string form with the current
            // culture; for example a boxed 12.5 becomes "12.5" and then 12.5. The lock flag is
            // matched on the UI property, while the other four are matched on the model property.
            // Any other relation goes to the base.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                Position.Height = double.Parse(value.ToString());
            }
            else if(relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                Position.X = double.Parse(value.ToString());
            }
            else if(relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                Position.Y = double.Parse(value.ToString());
            }
            else if(relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                Position.IsLocked = bool.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <inheritdoc />
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and Height map to the element's size, X and Y map to Canvas.Left and
            // Canvas.Top, and the lock flag maps to the designer's IsLocked property. The base
            // relations are added after these five.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <inheritdoc />
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Checks the same five relations in the same order as SetUIPropertyValue and returns
            // the raw values boxed.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return Position.Width;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return Position.Height;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return Position.X;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return Position.Y;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return Position.IsLocked;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <inheritdoc />
        protected override System.Xml.Linq.XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // The IsLocked attribute is a designer property rather than a WPF presentation
                // property, so its base name is moved into the component's own XAML namespace.
                return System.Xml.Linq.XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }


        /// <inheritdoc />
        protected override System.Xml.Linq.XElement GetViewXamlNode()
        {
            // Builds the root element named after the view type in the component namespace. It
            // declares that namespace under the prefix fsSharps and makes the WPF presentation
            // namespace the default.
            return new System.Xml.Linq.XElement(System.Xml.Linq.XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + this.ViewType.Name,
             new System.Xml.Linq.XAttribute(System.Xml.Linq.XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
             new System.Xml.Linq.XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// With dynamic graph enabled, a component name X, mode text M and trigger text T, the
        /// result is the dynamic-graph label followed by "X: [M,T]". Without generic settings, only
        /// the label and name remain.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var builder = new StringBuilder();
            if (this.DynamicGraphInfo != null && this.DynamicGraphInfo.UseDynamicGraph)
            {
                builder.AppendFormat(StringParser.Parse("${res:HMI_Components_DynamicGraph}"));
            }
            builder.Append(this.ComponentNameWithId);
            if (this.GenericSettings != null)
            {
                builder.AppendFormat(": [{0},{1}]", ResourceEnumTextConverter.Instance.Convert(GenericSettings.TouchSimulationMode),
                    ResourceEnumTextConverter.Instance.Convert(GenericSettings.TriggerCondition));
            }
            this.DisplayName = builder.ToString();
        }

        protected override void UpdateIconKeyCore()
        {
            string iconKeyValue = string.Empty;
            // The icon key is the same constant whatever the component state.
            iconKeyValue = "Icon.FenviDor.Window_New";
            this.IconKey = iconKeyValue;
        }

        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            // The base handling runs first. The name is then rebuilt only when the change is the
            // touch simulation mode or the trigger condition, since those are the only child
            // values that the display name reads.
            base.OnChildChanged(e);
            if (e.PropertyChangedArgs != null)
            {
                if (e.PropertyChangedArgs.PropertyName == TouchSourceGenericInfo.TouchSimulationModeProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == TouchSourceGenericInfo.TriggerConditionProperty.Name)
                {
                    this.UpdateDisplayName();
                }
            }
        }
        #endregion

        #region  Child Data Portal
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(TouchSourceInfoDto dto)
        {
            // DTOs below version 1 carry no dynamic graph data. A default is made with a word
            // address and the touch source component type, so older records load with dynamic
            // graph settings. Save stamps version 1, so this step does not run again for data this
            // class has saved.
            if (dto.Version < 1)
            {
                dto.DynamicGraphInfo = new DynamicGraphInfoDto() { ControlAddress = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.TouchSource };
            }

            using (BypassPropertyChecks)
            {
                // A section missing from the DTO leaves that child unassigned rather than creating
                // a default.
                if (dto.GenericSettings != null)
                {
                    GenericSettings = TouchSourceGenericInfo.FetchAsChild(dto.GenericSettings);
                }
                if (dto.DisplaySettings != null)
                {
                    GraphicsPosition = GraphicsPosition.FetchAsChild(dto.DisplaySettings);
                }
                if (dto.DynamicGraphInfo != null)
                {
                    this.DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(dto.DynamicGraphInfo);
                }
            }

            // The base fetch runs after the children are loaded.
            base.Child_Fetch(dto);
        }

        public TouchSourceInfoDto Save([NotNull] TouchSourceInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            // Missing DTO sections are created so that each child has a target to write into.
            // Generic settings and position are saved unconditionally.
            if (dto.GenericSettings == null)
            {
                dto.GenericSettings = new TouchSourceGenericInfoDto();
            }
            GenericSettings.Save(dto.GenericSettings);
            if (dto.DisplaySettings == null)
            {
                dto.DisplaySettings = new GraphicsPositionDto();
            }            
            GraphicsPosition.Save(dto.DisplaySettings);
            // Dynamic graph settings are optional: the DTO section is created and written only
            // when the child exists.
            if (DynamicGraphInfo != null)
            {
                if (dto.DynamicGraphInfo == null)
                {
                    dto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(dto.DynamicGraphInfo);
            }
            // Version 1 tells Child_Fetch that dynamic graph data is present, so the upgrade path
            // is skipped on the next load.
            dto.Version = 1;
            base.Save(dto);
            // Returns the same DTO instance that was passed in, now filled.
            return dto;
        }
        #endregion        
    }
}
