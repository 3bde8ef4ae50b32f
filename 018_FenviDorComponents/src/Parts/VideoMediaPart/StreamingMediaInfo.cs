/*
 * Models a streaming-media graphic component as a CSLA business object that owns four child
 * objects: base streaming info, video info, display settings (which carry the position) and graph
 * properties. Child_Create builds empty children, Child_Fetch rebuilds them from a DTO, and Save
 * writes them back into a DTO, with each step then handing on to the base class. The view's width,
 * height and canvas offsets are bound to the display-settings position through UI property
 * relations. A readable display name, built from the component name, media source and switch
 * address, is rebuilt when relevant children change or when address-label messages arrive.
 */
namespace FenviDor.Components.Parts.VideoMediaPart
{
    using Csla;
    using Csla.Core;
    using Torvoto.Obdetor.Commons.Windows;
    using Torvoto.Services;
    using FenviDor.Components.Parts;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Components.Parts.VideoMediaPart;
    using FenviDor.Locating;
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;
    using FenviDor.Models.HMI;

    /// <summary>
    /// The two IHandle implementations let address-label messages trigger a rebuild of the display
    /// name, since the name embeds Abbreviation values of variables and the switch address.
    /// </summary>
    [Serializable]
    [ResourceKey("流媒体")]
    public class StreamingMediaInfo : ComponentBase<StreamingMediaInfo>, IUpdatableComponent, IHandle<AddressLabelChildChangedMessage>, IHandle<AddressLabelNameChangedMessage>
    {
        /// <summary>
        /// 流媒体视频信息
        /// </summary>
        public static readonly PropertyInfo<StreamingMediaNormalInfo> NormalInfoProperty = RegisterProperty<StreamingMediaNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        /// <summary>
        /// 视频信息
        /// </summary>
        public static readonly PropertyInfo<VideoInfo> VideoInfoProperty = RegisterProperty<VideoInfo>(c => c.VideoInfo, RelationshipTypes.Child);

        /// <summary>
        /// 显示设置
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 图形属性
        /// </summary>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty = RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child); 

        /// <summary>
        /// Gets the graphic type.
        /// </summary>
        /// <value>The graphic type.</value>
        public override GraphicType GraphicType
        {
            // Fixed for this class, whatever its settings are.
            get { return GraphicTypes.StreamingMedia; }
        }

        /// <summary>
        /// 流媒体基础信息
        /// </summary>
        public StreamingMediaNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            // Private setter: assigned only by Child_Create and Child_Fetch, each inside a
            // BypassPropertyChecks block.
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// 视频信息
        /// </summary>
        public VideoInfo VideoInfo
        {
            get { return GetProperty(VideoInfoProperty); }
            private set { SetProperty(VideoInfoProperty, value); }
        }

        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>The position.</value>
        public override IEditableGraphicsPosition Position
        {
            // Delegates straight to DisplaySettings, so it requires DisplaySettings to be set. It
            // is set by Child_Create, but by Child_Fetch only when the DTO carries display
            // settings.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 图形属性
        /// </summary>
        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        /// <summary>
        /// 获取视图类型
        /// </summary>
        public override Type ViewType
        {
            // Its Name becomes the XAML element name in GetViewXamlNode.
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.StreamingMedia); }
        }

        /// <summary>
        /// Gets the view xaml node.
        /// </summary>
        /// <returns></returns>
        protected override XElement GetViewXamlNode()
        {
            // Builds an empty element named after ViewType.Name in the shapes namespace. It
            // declares that namespace under a prefix and makes the WPF presentation namespace the
            // default.
            return new XElement(XNamespace.Get("http://schemas.hmi-shapes.example/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmi-shapes.example/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        public static StreamingMediaInfo CreateAsChild(int componentId)
        {
            // Runs creation through the CSLA data portal with componentId as the criteria, rather
            // than calling a constructor directly.
            return DataPortal.CreateChild<StreamingMediaInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // Skips authorization and business-rule processing while the initial children are
            // assigned.
            using (BypassPropertyChecks)
            {
                // Passes the same false argument as Child_Fetch, so created and fetched display
                // settings are built the same way.
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                NormalInfo = StreamingMediaNormalInfo.CreateAsChild();
                // On the right, VideoInfo resolves to the type, because the property has the same
                // name as its type, so this calls the type's static factory.
                this.VideoInfo = VideoInfo.CreateAsChild();
                GraphProperty = GraphPropertyInfo.CreateAsChild();
            }          
            base.Child_Create();
        }

        /// <summary>
        /// 添加ui属性关系
        /// </summary>
        /// <param name="relations">The relations.</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to FrameworkElement properties. X and Y map to the Canvas
            // attached Left and Top properties, and only those two pass the extra true flag.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// 设置UI属性值
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <param name="value">The value.</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Each position value is parsed from its text form. For example, a boxed int 120
            // becomes "120" and then 120.0. Parsing uses the current culture, so non-numeric text
            // throws FormatException and a null value throws before parsing. Relations other than
            // the four position properties go to the base class.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// 获取UI属性值
        /// </summary>
        /// <param name="relation">The relation.</param>
        /// <returns></returns>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue: the four position properties come from
            // DisplaySettings.Position as boxed doubles, and anything else is answered by the base
            // class.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return DisplaySettings.Position.X;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return DisplaySettings.Position.Y;
            }
            else
            {
                return base.GetUIPropertyValue(relation);
            }
        }

        protected override void UpdateDisplayNameCore()
        {
            StringBuilder displayName = new StringBuilder();
            displayName.Append(ComponentNameWithId);
            if (NormalInfo != null)
            {
                displayName.Append(": [");
                // The media-source enum value is turned into localized text through the shared
                // resource converter.
                displayName.AppendFormat("{0}:", Torvoto.Obdetor.Commons.Windows.Converters.ResourceEnumTextConverter.Instance.Convert(NormalInfo.MediaSource));
                switch (NormalInfo.MediaSource)
                {
                    case MediaSource.URL:
                        // A RegisterSetup value shows the bound variable's abbreviation; any other
                        // type shows the constant text. The IPAddress and FlexServiceNumber cases
                        // follow the same rule.
                        displayName.AppendFormat("{0},", NormalInfo.URL.Type == StringInfoType.RegisterSetup ? NormalInfo.URL.Variable.Abbreviation : NormalInfo.URL.Constant);
                        break;
                    case MediaSource.IPAddress:
                        displayName.AppendFormat("{0},", NormalInfo.IPAddress.Type == StringInfoType.RegisterSetup ? NormalInfo.IPAddress.Variable.Abbreviation : NormalInfo.IPAddress.Constant);
                        break;
                    case MediaSource.FlexServiceNumber:
                        displayName.AppendFormat("{0},", NormalInfo.FlexServiceNumber.Type == StringInfoType.RegisterSetup ? NormalInfo.FlexServiceNumber.Variable.Abbreviation : NormalInfo.FlexServiceNumber.Constant);
                        break;
                }
                // Appended for every media source. For a MediaSource outside the three cases, no
                // value or comma is written, so this follows the colon directly.
                displayName.Append(NormalInfo.SwitchAddress.Abbreviation);
                displayName.Append("]");
            }
            this.DisplayName = displayName.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base class handles the event first; this override only decides whether the
            // display name must be rebuilt.
            base.OnChildChanged(e);
            if (NormalInfo != null)
            {
                // A rebuild is triggered by a change coming from one of the four NormalInfo parts
                // used in the name, or by a property change named SwitchAddress or MediaSource.
                // Changes elsewhere, such as in VideoInfo or GraphProperty, leave the name as it
                // is.
                if (e.ChildObject == NormalInfo.SwitchAddress ||
                    e.ChildObject == NormalInfo.URL ||
                    e.ChildObject == NormalInfo.IPAddress ||
                    e.ChildObject == NormalInfo.FlexServiceNumber ||
                    (e.PropertyChangedArgs != null &&
                     (e.PropertyChangedArgs.PropertyName == StreamingMediaNormalInfo.SwitchAddressProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == StreamingMediaNormalInfo.MediaSourceProperty.Name)))
                {
                    UpdateDisplayName();
                }
            }
        }

        /// <summary>
        /// The message content is not inspected; any such message rebuilds the name.
        /// </summary>
        public void Handle(AddressLabelChildChangedMessage message)
        {
            UpdateDisplayName();
        }

        public void Handle(AddressLabelNameChangedMessage message)
        {
            UpdateDisplayName();
        }

        public static StreamingMediaInfo FetchAsChild(StreamingMediaInfoDto streamingMediaInfoDto)
        {
            // Runs Child_Fetch through the data portal with the DTO as criteria.
            return DataPortal.FetchChild<StreamingMediaInfo>(streamingMediaInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(StreamingMediaInfoDto streamingMediaInfoDto)
        {
            // A null DTO is rejected before any state changes.
            if (streamingMediaInfoDto == null) throw new ArgumentNullException("streamingMediaInfoDto");

            using (BypassPropertyChecks)
            {
                // Each child is replaced only when the DTO carries that part. Missing parts keep
                // their current value, which is null on a fresh fetch, because Child_Create does
                // not run on this path.
                if (streamingMediaInfoDto.NormalInfo != null)
                {
                    NormalInfo = StreamingMediaNormalInfo.FetchAsChild(streamingMediaInfoDto.NormalInfo);
                }

                if (streamingMediaInfoDto.VideoInfo != null)
                {
                    VideoInfo = VideoInfo.FetchAsChild(streamingMediaInfoDto.VideoInfo);
                }

                if (streamingMediaInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(streamingMediaInfoDto.DisplaySettings, false);
                }

                if (streamingMediaInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(streamingMediaInfoDto.GraphProperty);
                }
            }

            // Called after the children are loaded, with the same DTO, so the base class reads its
            // own fields from it.
            base.Child_Fetch(streamingMediaInfoDto); 
        }

        /// <summary>
        /// Writes into the caller's DTO and returns that same instance. A child DTO is created only
        /// when it is missing, so existing child DTOs are filled in place. A null child leaves its
        /// DTO part untouched.
        /// </summary>
        public StreamingMediaInfoDto Save(StreamingMediaInfoDto streamingMediaInfoDto)
        {
            if (streamingMediaInfoDto == null) throw new ArgumentNullException("streamingMediaInfoDto");

            if (NormalInfo != null)
            {
                if (streamingMediaInfoDto.NormalInfo == null)
                {
                    streamingMediaInfoDto.NormalInfo = new StreamingMediaNormalInfoDto();
                }
                NormalInfo.Save(streamingMediaInfoDto.NormalInfo);
            }

            if (VideoInfo != null)
            {
                if (streamingMediaInfoDto.VideoInfo == null)
                {
                    streamingMediaInfoDto.VideoInfo = new VideoInfoDto();
                }
                VideoInfo.Save(streamingMediaInfoDto.VideoInfo);
            }

            if (DisplaySettings != null)
            {
                if (streamingMediaInfoDto.DisplaySettings == null)
                {
                    streamingMediaInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(streamingMediaInfoDto.DisplaySettings);
            }

            if (GraphProperty != null)
            {
                if (streamingMediaInfoDto.GraphProperty == null)
                {
                    streamingMediaInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(streamingMediaInfoDto.GraphProperty);
            }

            // The base class writes its shared fields into the same DTO after the children are
            // saved.
            base.Save(streamingMediaInfoDto);

            return streamingMediaInfoDto;
        }
    }
}
