/*
 * Holds the editable model of a slider graphic and maps it to its view on the designer canvas.
 * Unlike the scale, the position is a child object of its own, GraphicsPosition, alongside normal
 * info, display settings and control settings. All four are built in Child_Create or fetched from
 * a DTO, and Save writes them back. Width, height, left and top flow between the view and
 * GraphicsPosition through the registered UI property relations, and any position change rebuilds
 * the display name.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Graphicses
{

    /// <summary>
    /// Component model for a slider; this class does not update the icon key.
    /// </summary>
    [Serializable]
    [ResourceKey("幻灯片")]
    public class SliderInfo : ComponentBase<SliderInfo>
    {
        public override Hmi.GraphicType GraphicType
        {
            get { return Hmi.GraphicTypes.Slider; }
        }

        /// <summary>
        /// Normal info is a registered child here, so its edits bubble to OnChildChanged, although
        /// only position changes act on them below.
        /// </summary>
        public static readonly PropertyInfo<SliderNormalInfo> NormalInfoProperty =
            RegisterProperty<SliderNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);
        public SliderNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingInfoProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettingModelInfo);
        public DisplaySettingsWithConditionModelInfo DisplaySettingModelInfo
        {
            get { return GetProperty(DisplaySettingInfoProperty); }
            set { SetProperty(DisplaySettingInfoProperty, value); }
        }

        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingInfoProperty =
            RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettingInfo);
        public ControlSettingsPropertyInfo ControlSettingInfo
        {
            get { return GetProperty(ControlSettingInfoProperty); }
            set { SetProperty(ControlSettingInfoProperty, value); }
        }

        /// <summary>
        /// The property is registered under the name GraphicsPosition, and OnChildChanged compares
        /// change names against that registered name.
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.GraphicsPosition, RelationshipTypes.Child);
        public GraphicsPosition GraphicsPosition
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <summary>
        /// The designer's position is the GraphicsPosition child itself, which is null until it is
        /// created or fetched.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return GraphicsPosition; }
        }

        public override Type ViewType { get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Slider); } }

        /// <summary>
        /// The component id goes to the data portal, which runs the child-create path; the
        /// parameterless override below builds the children.
        /// </summary>
        public static SliderInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<SliderInfo>(new object[] { componentId });
        }

        /// <summary>
        /// All four children are assigned with property checks bypassed, and base creation runs
        /// only after they exist.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                NormalInfo = SliderNormalInfo.CreateAsChild();
                GraphicsPosition = GraphicsPosition.CreateAsChild();
                // The false argument is passed on to the display settings factory, and the fetch
                // path passes the same value.
                DisplaySettingModelInfo = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                ControlSettingInfo = ControlSettingsPropertyInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Same root element as the other graphics: named after ViewType (here "Slider"), in the
        /// custom namespace with the fsSharps prefix and the WPF presentation default namespace.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.torvoto.example/xaml/presentation") + ViewType.Name
                , new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.example/xaml/presentation")
                , new XAttribute(XName.Get("xmlns"), "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                );
        }

        /// <summary>
        /// Only size and canvas placement are mapped; unlike the scale, no lock-flag relation is
        /// registered here.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, System.Windows.Controls.Canvas.LeftProperty,
                isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, System.Windows.Controls.Canvas.TopProperty,
                isAttachedProperty: true));
            // Base relations are added after this type's own four.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Each value is parsed from its text form in the current culture, so a null or non-numeric
        /// value throws; unmatched relations go to the base.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                GraphicsPosition.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                GraphicsPosition.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                GraphicsPosition.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                GraphicsPosition.Y = double.Parse(value.ToString());
                return;
            }
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Returns the matching GraphicsPosition value boxed, checking the same four relations as
        /// SetUIPropertyValue, in the same order.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return GraphicsPosition.Width;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return GraphicsPosition.Height;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return GraphicsPosition.X;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return GraphicsPosition.Y;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// The name uses the position held by GraphicsPosition, and is
        /// only refreshed when GraphicsPosition changes, as handled below.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            StringBuilder name = new StringBuilder();
            name.Append(ComponentNameWithId);
            if (GraphicsPosition != null)
            {
                name.Append(": ");
                name.AppendFormat("[{0},{1},{2},{3}]", GraphicsPosition.X, GraphicsPosition.Y, GraphicsPosition.Width, GraphicsPosition.Height);
            }
            DisplayName = name.ToString();
        }

        /// <summary>
        /// Base handling runs first. The display name is rebuilt when the position object raised
        /// the change itself, or when a change named after the GraphicsPosition property bubbled
        /// up.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (e.ChildObject == GraphicsPosition || (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == PositionProperty.Name))
            {
                UpdateDisplayName();
            }
        }

        #region DataPortal_XXXX
        /// <summary>
        /// Loads a slider from its DTO through the data portal, which runs Child_Fetch.
        /// </summary>
        public static SliderInfo FetchAsChild(SliderInfoDto sliderInfoDto)
        {
            return DataPortal.FetchChild<SliderInfo>(sliderInfoDto);
        }

        /// <summary>
        /// A null DTO throws. Each null sub-DTO leaves its child unassigned, so for example a DTO
        /// without GraphicsPosition yields a slider whose Position is null.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(SliderInfoDto sliderInfoDto)
        {
            if (sliderInfoDto == null)
                throw new ArgumentNullException("sliderInfoDto");

            using (BypassPropertyChecks)
            {
                // Children are loaded with property checks bypassed, all before the base fetch
                // runs.
                if (sliderInfoDto.NormalInfo != null)
                {
                    NormalInfo = SliderNormalInfo.FetchAsChild(sliderInfoDto.NormalInfo);
                }
                if (sliderInfoDto.DisplaySettingInfo != null)
                {
                    DisplaySettingModelInfo = DisplaySettingsWithConditionModelInfo.FetchAsChild(sliderInfoDto.DisplaySettingInfo, false);
                }
                if (sliderInfoDto.ControlSettingInfo != null)
                {
                    ControlSettingInfo = ControlSettingsPropertyInfo.FetchAsChild(sliderInfoDto.ControlSettingInfo);
                }
                if (sliderInfoDto.GraphicsPosition != null)
                {
                    GraphicsPosition = GraphicsPosition.FetchAsChild(sliderInfoDto.GraphicsPosition);
                }
            }
            base.Child_Fetch(sliderInfoDto);
        }

        /// <summary>
        /// Writes into the supplied DTO and returns that same instance, creating only the sub-DTOs
        /// that are missing.
        /// </summary>
        public SliderInfoDto Save(SliderInfoDto sliderInfoDto)
        {
            if (sliderInfoDto == null)
                throw new ArgumentNullException("sliderInfoDto");
            // A null child leaves the matching DTO part untouched, so any value already there
            // stays.
            if (NormalInfo != null)
            {
                if (sliderInfoDto.NormalInfo == null)
                    sliderInfoDto.NormalInfo = new SliderNormalInfoDto();
                NormalInfo.Save(sliderInfoDto.NormalInfo);
            }
            if (DisplaySettingModelInfo != null)
            {
                if (sliderInfoDto.DisplaySettingInfo == null)
                    sliderInfoDto.DisplaySettingInfo = new DisplaySettingsWithConditionInfoDto();
                DisplaySettingModelInfo.Save(sliderInfoDto.DisplaySettingInfo);
            }
            if (ControlSettingInfo != null)
            {
                if (sliderInfoDto.ControlSettingInfo == null)
                    sliderInfoDto.ControlSettingInfo = new ControlSettingsPropertyInfoDto();
                ControlSettingInfo.Save(sliderInfoDto.ControlSettingInfo);
            }
            if (GraphicsPosition != null)
            {
                if (sliderInfoDto.GraphicsPosition == null)
                    sliderInfoDto.GraphicsPosition = new GraphicsPositionDto();
                GraphicsPosition.Save(sliderInfoDto.GraphicsPosition);
            }
            // Base fields are saved last, into the same DTO.
            base.Save(sliderInfoDto);
            return sliderInfoDto;
        }
        #endregion

    }
}
