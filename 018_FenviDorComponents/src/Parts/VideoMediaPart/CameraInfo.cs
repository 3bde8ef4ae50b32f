/*
 * Models a camera component for the HMI designer as a CSLA child object with four child parts:
 * camera control settings, video settings, graph properties and display settings with conditions.
 * The component's position, and the UI values the designer binds to it, are read and written
 * through DisplaySettings.Position. A new object is built through CreateAsChild. A saved one is
 * loaded through FetchAsChild and Child_Fetch from a CameraInfoDto, and Save writes each non-null
 * child back into a DTO. The display name combines the component id with the abbreviations of the
 * camera's addresses, and it is rebuilt when those children change or when an address-label
 * message arrives.
 */
using Csla;
using Csla.Core;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core.Presentation;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using FenviDor.GraphicsDesign;
using Torvoto.Services;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// Camera 构件
    /// </summary>
    [Serializable]
    [ResourceKey("摄像头")]
    public class CameraInfo : ComponentBase<CameraInfo>, IUpdatableComponent, IHandle<AddressLabelChildChangedMessage>, IHandle<AddressLabelNameChangedMessage>
    {
        #region Model properties

        /// <summary>
        /// Registered as a child relationship, so CSLA folds this part's edit state and validity
        /// into the camera and raises its changes as ChildChanged, which OnChildChanged below
        /// inspects.
        /// </summary>
        public static readonly PropertyInfo<CameraNormalInfo> CameraNormalInfoProperty = RegisterProperty<CameraNormalInfo>(c => c.CameraNormalInfo, RelationshipTypes.Child);
        /// <summary>
        /// Camera 属性
        /// </summary>
        public CameraNormalInfo CameraNormalInfo
        {
            get { return GetProperty(CameraNormalInfoProperty); }
            // The setter is private, so the children are assigned only during create or fetch,
            // inside BypassPropertyChecks.
            private set { SetProperty(CameraNormalInfoProperty, value); }
        }

        public static readonly PropertyInfo<VideoInfo> VideoInfoProperty = RegisterProperty<VideoInfo>(c => c.VideoInfo, RelationshipTypes.Child);
        /// <summary>
        /// 视频属性
        /// </summary>
        public VideoInfo VideoInfo
        {
            get { return GetProperty(VideoInfoProperty); }
            private set { SetProperty(VideoInfoProperty, value); }
        }

        /// <summary>
        /// 图元属性
        /// </summary>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty = RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);
        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        /// <summary>
        /// 显示设置属性
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        /// <summary>
        /// Holds the Position object that Position, SetUIPropertyValue and GetUIPropertyValue all
        /// dereference without a null check.
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        #endregion

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Camera; }
        }

        public override IEditableGraphicsPosition Position
        {
            // Returns the live position object of DisplaySettings, so an edit made through it
            // changes the model directly.
            get { return DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            // ViewType.Name also becomes the root element name built by GetViewXamlNode.
            get { return typeof(Camera); }
        }

        #region Factory Methods

        /// <summary>
        /// Builds a new child instance through the CSLA data portal, passing componentId as the
        /// create argument.
        /// </summary>
        public static CameraInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<CameraInfo>(componentId);
        }

        #endregion


        #region Data Access

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign the four children without
            // running authorization or business rules for each assignment.
            using (BypassPropertyChecks)
            {
                CameraNormalInfo = CameraNormalInfo.CreateAsChild();
                VideoInfo = VideoInfo.CreateAsChild();
                GraphProperty = GraphPropertyInfo.CreateAsChild();

                // The display settings are created with the same false flag that Child_Fetch
                // passes, so new and loaded cameras build them alike.
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
            }

            // The base create runs last, after all four children are in place.
            base.Child_Create();
        }

        #endregion


        #region 视图模型相关(组态工具界面显示时用到的数据信息)

        /// <summary>
        /// Builds the root XAML element for the view: an element named after ViewType.Name in the
        /// component XAML namespace, with that namespace declared under the fsSharps prefix and the
        /// WPF presentation namespace declared as the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(
                XNamespace.Get("http://schemas.torvoto.example/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.example/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        protected override void AddUiPropertiesRelation(Collection<FenviDor.GraphicsDesign.UIPropertyRelation> relations)
        {
            // Each relation pairs a model position property with a WPF dependency property: width
            // and height map to the element's own size, and X and Y map to Canvas.Left and
            // Canvas.Top with an extra true flag that is passed on to UIPropertyRelation.
            relations.Add(new FenviDor.GraphicsDesign.UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new FenviDor.GraphicsDesign.UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new FenviDor.GraphicsDesign.UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new FenviDor.GraphicsDesign.UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Handles the four position relations itself and passes every other relation to the base.
        /// A value is parsed from its string form with the current culture, so a boxed double 120.5
        /// and the string "120.5" give the same width. A null value throws NullReferenceException,
        /// and non-numeric text throws FormatException.
        /// </summary>
        public override void SetUIPropertyValue(FenviDor.GraphicsDesign.UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue and returns boxed doubles read from the live position object.
        /// </summary>
        public override object GetUIPropertyValue(FenviDor.GraphicsDesign.UIPropertyRelation relation)
        {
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

            return base.GetUIPropertyValue(relation);
        } 
        #endregion

        #region DisplayName

        /// <summary>
        /// Example: with ComponentId 7, an open/close abbreviation "A" and channel switching on
        /// with abbreviation "B", the result is the resource text followed by "_7: [A,B]". With
        /// channel switching off it ends in "_7: [A]". If CameraNormalInfo is null, it ends in
        /// "_7".
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            StringBuilder displayNameBuilder = new StringBuilder();

            displayNameBuilder.Append(StringParser.Parse("${res:FenviDor.Components.Parts.VideoMediaPart.CameraInfo.DisplayName}"));
            displayNameBuilder.Append("_");
            displayNameBuilder.Append(ComponentId);

            if (CameraNormalInfo != null)
            {
                displayNameBuilder.Append(": [");
                displayNameBuilder.AppendFormat("{0}",
                                                this.CameraNormalInfo.OpenAndClose.Abbreviation);
                if (CameraNormalInfo.IsChannelSwitchControl)
                {
                    displayNameBuilder.AppendFormat(",{0}",
                                                this.CameraNormalInfo.ChannelSwitchControl.Abbreviation);
                }
                displayNameBuilder.Append("]");
            }

            this.DisplayName = displayNameBuilder.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (CameraNormalInfo != null)
            {
                // Rebuilds the name only for changes that can alter it: an event coming from one
                // of the two addresses shown in the name, or a property named like one of the
                // three settings it reads. The names are compared as strings, so a same-named
                // property on any child also triggers a rebuild.
                if (ReferenceEquals(e.ChildObject, CameraNormalInfo.ChannelSwitchControl) ||
                    ReferenceEquals(e.ChildObject, CameraNormalInfo.OpenAndClose) ||
                    (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == CameraNormalInfo.IsChannelSwitchControlProperty.Name
                                                     || e.PropertyChangedArgs.PropertyName == CameraNormalInfo.OpenAndCloseProperty.Name
                                                     || e.PropertyChangedArgs.PropertyName == CameraNormalInfo.ChannelSwitchControlProperty.Name
                        )))
                {
                    UpdateDisplayName();
                }
            }
        }

        public void Handle(AddressLabelChildChangedMessage message)
        {
            // The message is not inspected; a changed address label can change the abbreviations
            // shown, so the name is simply rebuilt.
            UpdateDisplayName();
        }


        public void Handle(AddressLabelNameChangedMessage message)
        {
            UpdateDisplayName();
        }
        #endregion

        public static CameraInfo FetchAsChild(CameraInfoDto cameraInfoDto)
        {
            // The data portal calls the private Child_Fetch below with this DTO.
            return DataPortal.FetchChild<CameraInfo>(cameraInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(CameraInfoDto cameraInfoDto)
        {
            if (cameraInfoDto == null)
            {
                throw new ArgumentNullException("cameraInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // Each child is loaded only if its part of the DTO is present, and a missing part
                // leaves that property null. UpdateDisplayName and Save check for null, while
                // Position and the UI property methods read DisplaySettings directly.
                if (cameraInfoDto.CameraNormalInfo != null)
                {
                    CameraNormalInfo = CameraNormalInfo.FetchAsChild(cameraInfoDto.CameraNormalInfo);
                }
                if (cameraInfoDto.VideoInfo != null)
                {
                    VideoInfo = VideoInfo.FetchAsChild(cameraInfoDto.VideoInfo);
                }
                if (cameraInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(cameraInfoDto.GraphProperty);
                }
                if (cameraInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(cameraInfoDto.DisplaySettings, false);
                }
            }

            // The base fetch receives the same DTO and reads its own fields from it.
            base.Child_Fetch(cameraInfoDto);
        }

        /// <summary>
        /// Writes into the caller's DTO instead of a new one. A nested DTO is created only when it
        /// is missing, so existing nested objects are updated in place, and the same DTO is
        /// returned.
        /// </summary>
        public CameraInfoDto Save(CameraInfoDto cameraInfoDto)
        {
            if (cameraInfoDto == null)
            {
                throw new ArgumentNullException("cameraInfoDto");
            }

            if (CameraNormalInfo != null)
            {
                if (cameraInfoDto.CameraNormalInfo == null)
                {
                    cameraInfoDto.CameraNormalInfo = new CameraNormalInfoDto();
                }
                CameraNormalInfo.Save(cameraInfoDto.CameraNormalInfo);
            }

            if (VideoInfo != null)
            {
                if (cameraInfoDto.VideoInfo == null)
                {
                    cameraInfoDto.VideoInfo = new VideoInfoDto();
                }
                VideoInfo.Save(cameraInfoDto.VideoInfo);
            }

            if (GraphProperty != null)
            {
                if (cameraInfoDto.GraphProperty == null)
                {
                    cameraInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(cameraInfoDto.GraphProperty);
            }

            if (DisplaySettings != null)
            {
                if (cameraInfoDto.DisplaySettings == null)
                {
                    cameraInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(cameraInfoDto.DisplaySettings);
            }

            // The base save adds its own fields after the four children have been written.
            base.Save(cameraInfoDto);

            return cameraInfoDto;
        }
    }
}
