/*
 * Defines the pipe graphic component. Its geometry lives in a child PipeNormalInfo, its visibility
 * in a child DisplaySettingInfo, and the rest is left to ComponentBase. The designer view is the
 * Pipe shape. The position's width, height, X and Y are mapped to the view's Width, Height,
 * Canvas.Left and Canvas.Top, with values read and written through NormalInfo.Position. The
 * display name joins the component name with the position and is rebuilt after creation, after
 * fetch and whenever the position changes. Child_Fetch and Save move both children to and from
 * PipeInfoDto before handing the DTO to the base class.
 */
namespace FenviDor.Components.Graphicses
{
    using System;
    using System.Reflection;
    using Csla;
    using Csla.Core;
    using Torvoto.Obdetor.Commons.Windows;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using System.Xml.Linq;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Text;
    using System.Windows.Controls;

    [ResourceKey("管道")]
    [Serializable]
    public class PipeInfo : ComponentBase<PipeInfo>
    {
        /// <summary>
        /// Fixed type identifier for every pipe. No stored property backs it.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Pipe; }
        }

        public static readonly PropertyInfo<PipeNormalInfo> NormalInfoProperty = RegisterProperty<PipeNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);
        public PipeNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// Delegates to the child, so it needs NormalInfo to be set.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return NormalInfo.Position; }
        }

        public static readonly PropertyInfo<DisplaySettingInfo> DisplaySettingProperty = RegisterProperty<DisplaySettingInfo>(c => c.DisplaySetting, RelationshipTypes.Child);
        public DisplaySettingInfo DisplaySetting
        {
            get { return GetProperty(DisplaySettingProperty); }
            private set { SetProperty(DisplaySettingProperty, value); }
        }

        /// <summary>
        /// Also supplies the element name used in GetViewXamlNode.
        /// </summary>
        public override Type ViewType
        {
            get { return typeof(Pipe); }
        }

        /// <summary>
        /// componentId is forwarded to the data portal as the create criterion.
        /// </summary>
        public static PipeInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<PipeInfo>(componentId);
        }

        /// <summary>
        /// Both children are created before UpdateDisplayName, so the name already carries the
        /// default position. base.Child_Create runs last.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                NormalInfo = PipeNormalInfo.CreateAsChild();
                DisplaySetting = DisplaySettingInfo.CreateAsChild();

                UpdateDisplayName();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Builds the root element of the view markup. It is named after ViewType (Pipe) in the
        /// designer namespace, which is also declared under the fsSharps prefix, and the WPF
        /// presentation namespace is the default namespace.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(
                XNamespace.Get("http://schemas.designer.example/xaml/presentation") + this.ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.designer.example/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Each relation pairs a position property with a WPF dependency property. The values
            // themselves are moved by the Get/SetUIPropertyValue overrides below.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Compares by reference against the registered PropertyInfo objects. Anything not
            // matched falls through to the base class.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                // The value is parsed from its text form with the current culture, so a boxed
                // 120.0 becomes 120. A non-numeric string throws FormatException, and a null value
                // throws NullReferenceException at ToString.
                NormalInfo.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                NormalInfo.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                NormalInfo.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                NormalInfo.Position.Y = double.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Returns the raw double from the position, the counterpart of the parsing setter
            // above.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return NormalInfo.Position.Width;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return NormalInfo.Position.Height;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return NormalInfo.Position.X;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return NormalInfo.Position.Y;
            }
            else
            {
                return base.GetUIPropertyValue(relation);
            }
        }

        /// <summary>
        /// Child_Create does not run on fetch, so the display name is rebuilt here once the fetched
        /// data is in place.
        /// </summary>
        protected override void OnFetchedCore()
        {
            base.OnFetchedCore();

            using (BypassPropertyChecks)
            {
                UpdateDisplayName();
            }
        }

        protected override void UpdateDisplayNameCore()
        {
            // Example: with X 10, Y 20, Width 100 and Height 5 the name becomes the component name
            // followed by ": [10,20,100,5]". Without NormalInfo only the component name is used.
            // Numbers are formatted with the current culture.
            StringBuilder builder = new StringBuilder();
            builder.Append(ComponentNameWithId);

            if (NormalInfo != null)
            {
                builder.Append(": ");
                builder.AppendFormat("[{0},{1},{2},{3}]", NormalInfo.Position.X, NormalInfo.Position.Y,
                                        NormalInfo.Position.Width, NormalInfo.Position.Height);
            }

            this.DisplayName = builder.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (NormalInfo != null)
            {
                // && binds tighter than ||. The name is rebuilt when the change came from the
                // Position object itself, or when a child reported a property named Position
                // changed, as when the position object is replaced.
                if (ReferenceEquals(e.ChildObject, NormalInfo.Position) ||
                    e.PropertyChangedArgs != null &&
                    e.PropertyChangedArgs.PropertyName == PipeNormalInfo.PositionProperty.Name)
                {
                    UpdateDisplayName();
                }
            }
        }

        public static PipeInfo FetchAsChild(PipeInfoDto pipeInfoDto)
        {
            return DataPortal.FetchChild<PipeInfo>(pipeInfoDto);
        }

        [Obfuscation(Exclude = true)]
        private void Child_Fetch(PipeInfoDto pipeInfoDto)
        {
            if (pipeInfoDto == null)
            {
                throw new ArgumentNullException("pipeInfoDto");
            }

            using (this.BypassPropertyChecks)
            {
                // A section missing from the DTO leaves that child unassigned rather than creating
                // a default one.
                if (pipeInfoDto.NormalInfo != null)
                {
                    this.NormalInfo = PipeNormalInfo.FetchAsChild(pipeInfoDto.NormalInfo);
                }

                if (pipeInfoDto.DisplaySetting != null)
                {
                    this.DisplaySetting = DisplaySettingInfo.FetchAsChild(pipeInfoDto.DisplaySetting);
                }
            }

            // The children are loaded first, and the base class then loads the shared component
            // data from the same DTO.
            base.Child_Fetch(pipeInfoDto);
        }

        /// <summary>
        /// Fills the caller's DTO in place, reusing existing nested DTOs and skipping null
        /// children, then lets the base class write its part. The same DTO instance is returned.
        /// </summary>
        public PipeInfoDto Save(PipeInfoDto pipeInfoDto)
        {
            if (pipeInfoDto == null)
            {
                throw new ArgumentNullException("pipeInfoDto");
            }

            if (this.NormalInfo != null)
            {
                if (pipeInfoDto.NormalInfo == null)
                {
                    pipeInfoDto.NormalInfo = new PipeNormalInfoDto();
                }
                this.NormalInfo.Save(pipeInfoDto.NormalInfo);
            }

            if (this.DisplaySetting != null)
            {
                if (pipeInfoDto.DisplaySetting == null)
                {
                    pipeInfoDto.DisplaySetting = new DisplaySettingInfoDto();
                }
                this.DisplaySetting.Save(pipeInfoDto.DisplaySetting);
            }

            base.Save(pipeInfoDto);

            return pipeInfoDto;
        }
    }
}
