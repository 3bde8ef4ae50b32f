/*
 * Models a media player graphic as a CSLA object with five child objects: common info, play
 * control, graph property, control settings and display settings. Child_Create builds fresh
 * children, Child_Fetch loads them from a MediaPlayerInfoDto, and Save writes them back into one;
 * each of these fills this class's children before calling the base version. Position, width and
 * height live in DisplaySettings.Position. A UI relation table links those four values to WPF
 * Width, Height, Canvas.Left and Canvas.Top, and the get/set overrides move values between the
 * view and that position object.
 */
using System.Xml.Linq;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    using Csla;
    using System;
    using Csla.Core;
    using System.Reflection;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Components;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 媒体播放器
    /// </summary>
    [Serializable]
    [ResourceKey("媒体播放器")]
    public class MediaPlayerInfo : ComponentBase<MediaPlayerInfo>, IGraphicModel
    {
        #region 业务属性和方法

        /// <summary>
        /// The same MediaPlayer graphic kind is returned for every instance, whatever its data.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.MediaPlayer; }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the object as part of this
        /// object graph rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<MediaPlayerCommonInfo> CommonInfoProperty =
            RegisterProperty<MediaPlayerCommonInfo>(c => c.CommonInfo, RelationshipTypes.Child);

        /// <summary>
        /// 属性:常规信息
        /// </summary>
        public MediaPlayerCommonInfo CommonInfo
        {
            get { return GetProperty<MediaPlayerCommonInfo>(CommonInfoProperty); }
            // The setter is private, so only Child_Create and Child_Fetch in this class assign it.
            private set { SetProperty(CommonInfoProperty, value); }
        }

        public static readonly PropertyInfo<PlayControlInfo> PlayControlProperty =
            RegisterProperty<PlayControlInfo>(c => c.PlayControl, RelationshipTypes.Child);

        /// <summary>
        /// 属性:播放控制
        /// </summary>
        public PlayControlInfo PlayControl
        {
            get { return GetProperty<PlayControlInfo>(PlayControlProperty); }
            private set { SetProperty(PlayControlProperty, value); }
        }

        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty =
            RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);

        /// <summary>
        /// 属性：图元属性
        /// </summary>
        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty<GraphPropertyInfo>(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsPropertyProperty =
            RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettingsProperty, RelationshipTypes.Child);

        /// <summary>
        /// 属性：控制属性
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettingsProperty
        {
            get { return GetProperty<ControlSettingsPropertyInfo>(ControlSettingsPropertyProperty); }
            // Unlike the other four children, this setter is public, so code outside the class can
            // replace the control settings object.
            set { SetProperty(ControlSettingsPropertyProperty, value); }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 属性:显示设置
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty<DisplaySettingsWithConditionModelInfo>(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }


        #endregion

        /// <summary>
        /// This reads DisplaySettings.Position, so DisplaySettings must be set. Child_Create
        /// ensures this, but Child_Fetch does so only when the DTO carries display settings.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            get { return typeof(MediaPlayer); }
        }

        /// <summary>
        /// Builds the root XAML element named after ViewType, so it is MediaPlayer. It declares the
        /// fsSharps prefix for the component namespace and the WPF presentation namespace as the
        /// default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            XNamespace ns = "http://schemas.torvoto.com/xaml/presentation";
            return new XElement(ns + ViewType.Name, new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                    new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        #region 工厂方法

        /// <summary>
        /// 工厂方法。创建一个新的子对象。
        /// </summary>
        public new static MediaPlayerInfo CreateAsChild(int componentId)
        {
            // DataPortal runs this type's child-create path with componentId, which reaches the
            // Child_Create override below.
            return DataPortal.CreateChild<MediaPlayerInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters run without CSLA authorization and
            // rule checks while the children are assigned.
            using (BypassPropertyChecks)
            {
                GraphProperty = GraphPropertyInfo.CreateAsChild();
                ControlSettingsProperty = ControlSettingsPropertyInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);

                CommonInfo = MediaPlayerCommonInfo.CreateAsChild();
                PlayControl = PlayControlInfo.CreateAsChild();
            }

            // The base create runs only after all five children exist.
            base.Child_Create();
        }

        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to FrameworkElement size, and X and Y map to the Canvas
            // attached position. Only the X and Y relations pass true as a third argument.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
            // The base relations are appended after these four, so these come first in the
            // collection.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Relations are matched by reference against the four static position properties. A match
        /// is parsed through ToString and double.Parse: a boxed 120 becomes "120" and then 120.0. A
        /// non-numeric value throws FormatException, and a null value fails at ToString. Any other
        /// relation goes to the base class.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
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
                base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// This mirrors SetUIPropertyValue and returns the raw double from DisplaySettings.Position
        /// for the four position relations. Anything else is answered by the base class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return DisplaySettings.Position.X;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return DisplaySettings.Position.Y;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// 工厂方法。加载一个 <see cref="MediaPlayerInfo" /> 子对象。
        /// </summary>
        public new static MediaPlayerInfo FetchAsChild(MediaPlayerInfoDto mediaPlayerInfoDto)
        {
            // DataPortal passes the DTO on to Child_Fetch below.
            return DataPortal.FetchChild<MediaPlayerInfo>(mediaPlayerInfoDto);
        }

        /// <summary>
        /// The fetch path does not call Child_Create, so nothing here makes default children.
        /// </summary>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(MediaPlayerInfoDto mediaPlayerInfoDto)
        {
            // A null DTO is rejected before any child is touched.
            if (mediaPlayerInfoDto == null)
                throw new ArgumentNullException("mediaPlayerInfoDto");

            using (BypassPropertyChecks)
            {
                // A child is built only when the DTO has a matching section. Otherwise that
                // property is left unset, and later readers such as Position must cope with that.
                if (mediaPlayerInfoDto.CommonInfo != null)
                    CommonInfo = MediaPlayerCommonInfo.FetchAsChild(mediaPlayerInfoDto.CommonInfo);

                if (mediaPlayerInfoDto.PlayControl != null)
                    PlayControl = PlayControlInfo.FetchAsChild(mediaPlayerInfoDto.PlayControl);

                if (mediaPlayerInfoDto.GraphProperty != null)
                    GraphProperty = GraphPropertyInfo.FetchAsChild(mediaPlayerInfoDto.GraphProperty);

                if (mediaPlayerInfoDto.ControlSettingsProperty != null)
                    ControlSettingsProperty = ControlSettingsPropertyInfo.FetchAsChild(mediaPlayerInfoDto.ControlSettingsProperty);

                if (mediaPlayerInfoDto.DisplaySettings != null)
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(mediaPlayerInfoDto.DisplaySettings, false);
            }

            // The base fetch receives the same DTO to load its own fields after the children are
            // set.
            base.Child_Fetch(mediaPlayerInfoDto);
        }

        #endregion

        #region Data Access portal

        /// <summary>
        /// 工厂方法，保存所有属性的值到Dto。
        /// </summary>
        /// <returns></returns>
        public MediaPlayerInfoDto Save(MediaPlayerInfoDto mediaPlayerInfoDto)
        {
            // A null DTO throws before anything is written.
            if (mediaPlayerInfoDto == null)
                throw new ArgumentNullException("mediaPlayerInfoDto");

            if (CommonInfo != null)
            {
                // An existing DTO section is reused and a missing one is created, so a caller may
                // pass a partly filled DTO. A null child leaves its DTO section exactly as it was.
                if (mediaPlayerInfoDto.CommonInfo == null)
                    mediaPlayerInfoDto.CommonInfo = new MediaPlayerCommonInfoDto();
                CommonInfo.Save(mediaPlayerInfoDto.CommonInfo);
            }
            if (PlayControl != null)
            {
                if (mediaPlayerInfoDto.PlayControl == null)
                    mediaPlayerInfoDto.PlayControl = new PlayControlInfoDto();
                PlayControl.Save(mediaPlayerInfoDto.PlayControl);
            }
            if (GraphProperty != null)
            {
                if (mediaPlayerInfoDto.GraphProperty == null)
                    mediaPlayerInfoDto.GraphProperty = new GraphPropertyInfoDto();
                GraphProperty.Save(mediaPlayerInfoDto.GraphProperty);
            }
            if (ControlSettingsProperty != null)
            {
                if (mediaPlayerInfoDto.ControlSettingsProperty == null)
                    mediaPlayerInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
                ControlSettingsProperty.Save(mediaPlayerInfoDto.ControlSettingsProperty);
            }
            if (DisplaySettings != null)
            {
                if (mediaPlayerInfoDto.DisplaySettings == null)
                    mediaPlayerInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                DisplaySettings.Save(mediaPlayerInfoDto.DisplaySettings);
            }
            // The base class writes its own fields into the same DTO. The instance that was passed
            // in is the one returned, not a copy.
            base.Save(mediaPlayerInfoDto);
            return mediaPlayerInfoDto;
        }

        #endregion
    }
}
