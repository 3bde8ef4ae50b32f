/*
 * Holds a camera component for the graphics designer as a Csla child object that owns two
 * children: its normal settings and its on-canvas position. CreateAsChild and FetchAsChild go
 * through the DataPortal into Child_Create (defaults) or Child_Fetch (values from a DTO), and Save
 * writes both children and the base back into a DTO. For the designer view,
 * AddUiPropertiesRelation pairs each position property with a WPF property, and
 * SetUIPropertyValue, GetUIPropertyValue and GetXamlAttributeName use those pairs to move values
 * between model and view and to emit XAML.
 */
using System;

using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.WebCameraPart;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Windows;

namespace FenviDor.Components.Parts.WebCameraPart
{
    /// <summary>
    /// Both child properties are registered with RelationshipTypes.Child, so Csla tracks them as
    /// children of this component; their setters are private, so only the create and fetch paths
    /// below replace them.
    /// </summary>
    [Serializable]
    [ResourceKey("FenviDor.WebCamera.WebCamera")]
    public class WebCameraInfo : ComponentBase<WebCameraInfo>, IWebCameraModel
    {
        #region Properties

        // Define the properties.
        //WebCameraNormalInfo
        public static readonly PropertyInfo<WebCameraNormalInfo> WebCameraNormalInfoProperty =
            RegisterProperty<WebCameraNormalInfo>(c => c.WebCameraNormalInfo, RelationshipTypes.Child);
        [NotNull]
        public WebCameraNormalInfo WebCameraNormalInfo
        {
            get { return GetProperty(WebCameraNormalInfoProperty); }
            private set { SetProperty(WebCameraNormalInfoProperty, value); }
        }

        //属性：位置
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);
        /// <summary>
        /// The model property is named GraphicsPosition but is registered as PositionProperty; the
        /// Position override and GraphicPosition return this same object through different
        /// interfaces.
        /// </summary>
        public GraphicsPosition GraphicsPosition
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        #endregion Properties

        #region IComponent Members

        public override GraphicType GraphicType
        {
            get
            {
                //这里返回摄像头类型
                return GraphicTypes.WebCamera;
            }
        }

        public override IEditableGraphicsPosition Position
        {
            get
            {
                return GraphicsPosition;
            }
        }

        public override Type ViewType
        {
            get 
            {
                //这里返回视图类型
                return typeof(WebCamera);
            }
        }

        #endregion

        #region IWebCameraModel Members


        public IWebCameraNormalModel WebCameraNormalModel
        {
            get { return WebCameraNormalInfo; }
        }


        #endregion

        public IGraphicPosition GraphicPosition
        {
            get { return GraphicsPosition; }
        }

        #region CreateAsChild

        /// <summary>
        /// 新建时，设置摄像头组件默认属性值
        /// </summary>
        public static WebCameraInfo CreateAsChild(int componentId)
        {
            // componentId is passed to the DataPortal as the create criteria.
            return DataPortal.CreateChild<WebCameraInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign defaults without Csla
            // authorization, rule checks or change notifications.
            using (BypassPropertyChecks)
            {
                WebCameraNormalInfo = WebCameraNormalInfo.CreateAsChild();

                GraphicsPosition = GraphicsPosition.CreateAsChild();
                // The default size of 500 by 360 is repeated in Child_Fetch for a DTO without
                // DisplaySettings, so a change here should be made in both places.
                GraphicsPosition.Width = 500;
                GraphicsPosition.Height = 360;
            }

            // The base create runs after both children exist.
            base.Child_Create();
        }
        #endregion

        #region FetchAsChild 

        public static WebCameraInfo FetchAsChild(WebCameraInfoDto dto)
        {
            return DataPortal.FetchChild<WebCameraInfo>(dto);
        }
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(WebCameraInfoDto dto)
        {
            // A null DTO throws before any property is touched, so a failed fetch leaves nothing
            // half set.
            if(dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using(BypassPropertyChecks)
            {
                // A missing dto part is created with the defaults of a new camera.
                if(dto.WebCameraNormal != null)
                {
                    WebCameraNormalInfo = WebCameraNormalInfo.FetchAsChild(dto.WebCameraNormal);
                }
                else
                {
                    WebCameraNormalInfo = WebCameraNormalInfo.CreateAsChild();
                }

                if(dto.DisplaySettings != null)
                {
                    GraphicsPosition = GraphicsPosition.FetchAsChild(dto.DisplaySettings);
                }
                else
                {
                    GraphicsPosition = GraphicsPosition.CreateAsChild();
                    GraphicsPosition.Width = 500;
                    GraphicsPosition.Height = 360;
                }

            }

            // The base fetch gets the same DTO after both children are in place.
            base.Child_Fetch(dto);
        }
        #endregion
        #region Save

        /// <summary>
        /// Fills the given DTO in place, creating any missing sub-DTO so the children always have a
        /// target, and returns that same instance; both children write before the base.
        /// </summary>
        public WebCameraInfoDto Save(WebCameraInfoDto dto)
        {
            if(dto.WebCameraNormal == null)
            {
                dto.WebCameraNormal = new WebCameraNormalDto();
            }

            WebCameraNormalInfo.Save(dto.WebCameraNormal);

            if(dto.DisplaySettings == null)
            {
                dto.DisplaySettings = new GraphicsPositionDto();
            }

            GraphicsPosition.Save(dto.DisplaySettings);

            base.Save(dto);

            return dto;
        }
        #endregion
         #region Overrides Methods

        /// <summary>
        /// 生成视图的Xaml节点
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            // The root element takes the view type's class name in the designer namespace,
            // declares that namespace under a prefix and sets the WPF presentation namespace as
            // the default.
            return new XElement(XNamespace.Get("http://schemas.hmi-designer.example/xaml/presentation") + ViewType.Name,
                               new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmi-designer.example/xaml/presentation"),
                               new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// 建立instance和展图之间的关系
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            // X and Y map to the Canvas attached Left and Top properties, so the view is placed by
            // canvas coordinates rather than by its own properties.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Size and coordinates are matched on the model property, but the lock flag is matched
            // on the UI property; every value is turned into a string and parsed, so a boxed 500.0
            // becomes "500" and then 500, and text that is not a number throws FormatException.
            if(relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                Position.Width = double.Parse(value.ToString());
            }
            else if(relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                Position.Height = double.Parse(value.ToString());
            }
            else if(relation.ModelProperty == GraphicsPosition.XProperty)
            {
                Position.X = double.Parse(value.ToString());
            }
            else if(relation.ModelProperty == GraphicsPosition.YProperty)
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

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue branch for branch and returns the raw position values;
            // any relation not listed falls through to the base.
            if(relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return Position.Width;
            }

            if(relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return Position.Height;
            }

            if(relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return Position.X;
            }

            if(relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return Position.Y;
            }

            if(relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return Position.IsLocked;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// 拼接Xaml属性
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the lock attribute is moved into the designer namespace, so in the XAML it
            // carries the prefix declared in GetViewXamlNode; every other attribute keeps the base
            // name.
            if(relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.hmi-designer.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

          #endregion


        #region Update Title And IconKey

        /// <summary>
        /// 显示图标
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            IconKey = "Icon.FenviDor.WebCamera";
        }

        /// <summary>
        /// 设置显示名称
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // The builder receives a single append, so the display name is exactly
            // ComponentNameWithId.
            StringBuilder builder = new StringBuilder();
            builder.Append(ComponentNameWithId);
            DisplayName = builder.ToString();
        }

        #endregion
    }
}
