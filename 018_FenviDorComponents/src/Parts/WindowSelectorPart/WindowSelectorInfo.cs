/*
 * Models a window selector graphic as a CSLA child business object that owns four child objects:
 * common settings, graph properties, control settings and display settings. A new instance comes
 * from CreateAsChild, which runs Child_Create to build default children. A stored one comes from
 * FetchAsChild, which runs Child_Fetch to rebuild children from a DTO, and Save writes them back
 * into a DTO. The designer reads and writes size and position through the UI property relations,
 * which all go to DisplaySettings.Position. The display name gains the paging address abbreviation
 * when address paging is on, and child change events keep it current.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi;

namespace FenviDor.Components.Parts.WindowSelectorPart
{
    /// <summary>
    /// 窗口选择器
    /// </summary>
    [Serializable]
    [ResourceKey("窗口选择器")]
    public class WindowSelectorInfo : ComponentBase<WindowSelectorInfo>, IGraphicModel
    {
        #region 常量与字段

        /// <summary>
        /// Each property is registered as a child relationship, so CSLA counts the child's dirty
        /// and valid state in this parent and raises this object's child-changed handling when the
        /// child changes.
        /// </summary>
        public static readonly PropertyInfo<WindowSelectorCommonInfo> CommonInfoProperty = RegisterProperty<WindowSelectorCommonInfo>(c => c.CommonInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty = RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);

        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsPropertyProperty = RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettingsProperty, RelationshipTypes.Child);

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        #endregion

        #region 属性

        /// <summary>
        /// 图元类型
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.WindowSelector; }
        }

        /// <summary>
        /// 显示类型
        /// </summary>
        public override Type ViewType
        {
            // GetViewXamlNode uses this type's Name as the XAML element name.
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.WindowSelector); }
        }

        /// <summary>
        /// 通用性配置
        /// </summary>
        public WindowSelectorCommonInfo CommonInfo
        {
            get
            {
                return GetProperty(CommonInfoProperty);
            }
            // The setter is private, so only the create and fetch paths below can replace this
            // child.
            private set
            {
                SetProperty(CommonInfoProperty, value);
            }
        }

        /// <summary>
        /// 图元属性
        /// </summary>
        public GraphPropertyInfo GraphProperty
        {
            get
            {
                return GetProperty(GraphPropertyProperty);
            }
            private set
            {
                SetProperty(GraphPropertyProperty, value);
            }
        }

        /// <summary>
        /// 控件设置
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettingsProperty
        {
            get
            {
                return GetProperty(ControlSettingsPropertyProperty);
            }
            // Unlike the other children, this setter is public, so outside code can swap in a
            // different settings object.
            set
            {
                SetProperty(ControlSettingsPropertyProperty, value);
            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get
            {
                return GetProperty(DisplaySettingsProperty);
            }
            private set
            {
                SetProperty(DisplaySettingsProperty, value);
            }
        }

        /// <summary>
        /// 图元位置
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Delegates to DisplaySettings, so DisplaySettings must be assigned. After a fetch
            // whose DTO had no display settings, this property stays unassigned.
            get
            {
                return DisplaySettings.Position;
            }
        }

        #endregion

        #region

        /// <summary>
        /// Builds an empty root element named after ViewType in the component namespace, with a
        /// prefix declaration for that namespace and the standard WPF presentation namespace as the
        /// default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get(@"http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", @"http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", @"http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        #endregion

        #region 工厂方法

        /// <summary>
        /// The component id goes to the data portal as the creation criteria. The data portal then
        /// invokes the child-create handler, which fills in defaults.
        /// </summary>
        public static WindowSelectorInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<WindowSelectorInfo>(new object[]{componentId});
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign children without running
            // authorization or business rules. The base create runs only after all four children
            // exist.
            using (BypassPropertyChecks)
            {
                // 图元属性
                GraphProperty = GraphPropertyInfo.CreateAsChild();

                // 控件设置
                ControlSettingsProperty = ControlSettingsPropertyInfo.CreateAsChild();

                // 绘图数据
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);

                // 通用性配置
                CommonInfo = WindowSelectorCommonInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        #endregion

        #region IGraphic接口

        /// <summary>
        /// Links the model's width, height, X and Y to the WPF Width, Height, Canvas.Left and
        /// Canvas.Top properties, then adds the base class's relations. The get and set overrides
        /// below handle these four relations.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Each of the four position relations parses the incoming value through its string form.
        /// For example, a boxed 120.5 becomes "120.5" and then 120.5, both in the current culture.
        /// A null value or non-numeric text throws. Any other relation goes to the base class.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty) // 图元宽度
            {
                DisplaySettings.Position.Width = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty) // 图元高度
            {
                DisplaySettings.Position.Height = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty) // 图元X坐标
            {
                DisplaySettings.Position.X = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty) // 图元Y坐标
            {
                DisplaySettings.Position.Y = Double.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue and returns the raw double from DisplaySettings.Position for
        /// the four position relations. Every other relation is answered by the base class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty) // 图元宽度
            {
                return DisplaySettings.Position.Width;
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty) // 图元高度
            {
                return DisplaySettings.Position.Height;
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty) // 图元X坐标
            {
                return DisplaySettings.Position.X;
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty) // 图元Y坐标
            {
                return DisplaySettings.Position.Y;
            }
            else
            {
                return base.GetUIPropertyValue(relation);
            }
        }

        #endregion

        #region 实现基类

        /// <summary>
        /// Starts from ComponentNameWithId and adds the paging address only when CommonInfo exists
        /// and UseAddressPaging is true. For example, a name "WS1" with abbreviation "D100" gives
        /// "WS1: [D100]".
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var builder = new StringBuilder();
            builder.Append(ComponentNameWithId);

            if (CommonInfo != null && CommonInfo.UseAddressPaging)
            {
                builder.Append(": ");
                // Reads PagingAddress without a null check, so paging cannot be switched on
                // without an address.
                builder.AppendFormat("[{0}]", CommonInfo.PagingAddress.Abbreviation);
            }

            DisplayName = builder.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handler runs first, so its change processing finishes before the display
            // name is rebuilt.
            base.OnChildChanged(e);

            if (CommonInfo != null)
            {
                // Rebuilds the name in two cases: when the paging address object itself reports a
                // change, or when a property named UseAddressPaging or PagingAddress changes. The
                // name check does not look at which child raised the change.
                if (e.ChildObject == CommonInfo.PagingAddress ||
                    (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == WindowSelectorCommonInfo.UseAddressPagingProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == WindowSelectorCommonInfo.PagingAddressProperty.Name)))
                {
                    UpdateDisplayName();
                }
            }
        }
        #endregion

        #region 数据复制
        /// <summary>
        /// Routes through the data portal, which calls Child_Fetch with the same DTO.
        /// </summary>
        public static WindowSelectorInfo FetchAsChild(WindowSelectorInfoDto windowSelectorInfoDto)
        {
            return DataPortal.FetchChild<WindowSelectorInfo>(windowSelectorInfoDto);
        }

        /// <summary>
        /// Creates each child from its part of the DTO only when that part is non-null. A missing
        /// part leaves the matching child unassigned instead of giving it a default. Rules are
        /// bypassed while assigning, and the base fetch runs last.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(WindowSelectorInfoDto windowSelectorInfoDto)
        {
            if (windowSelectorInfoDto == null)
            {
                throw new ArgumentNullException("windowSelectorInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // 通用性配置
                if (windowSelectorInfoDto.CommonInfo != null)
                {
                    CommonInfo = WindowSelectorCommonInfo.FetchAsChild(windowSelectorInfoDto.CommonInfo);
                }

                // 图元属性
                if (windowSelectorInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(windowSelectorInfoDto.GraphProperty);
                }

                // 控件设置
                if (windowSelectorInfoDto.ControlSettingsProperty != null)
                {
                    ControlSettingsProperty = ControlSettingsPropertyInfo.FetchAsChild(windowSelectorInfoDto.ControlSettingsProperty);
                }

                // 绘图数据
                if (windowSelectorInfoDto.DisplaySettings != null)
                {
                    // Display settings are fetched with the same false flag that Child_Create uses
                    // when it builds them new.
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(windowSelectorInfoDto.DisplaySettings, false);
                }
            }

            base.Child_Fetch(windowSelectorInfoDto);
        }

        /// <summary>
        /// Fills the DTO that the caller passes in and returns that same instance. A child that is
        /// null is skipped, and its DTO part is left as it was.
        /// </summary>
        public WindowSelectorInfoDto Save(WindowSelectorInfoDto windowSelectorInfoDto)
        {
            if (windowSelectorInfoDto == null)
            {
                throw new ArgumentNullException("windowSelectorInfoDto");
            }

            if (CommonInfo != null)
            {
                if (windowSelectorInfoDto.CommonInfo == null)
                {
                    // A DTO part is created only when it is missing. An existing part is written
                    // over in place, so the caller's DTO instances are kept.
                    windowSelectorInfoDto.CommonInfo = new WindowSelectorCommonInfoDto();
                }
                CommonInfo.Save(windowSelectorInfoDto.CommonInfo);
            }

            // 图元属性
            if (GraphProperty != null)
            {
                if (windowSelectorInfoDto.GraphProperty == null)
                {
                    windowSelectorInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(windowSelectorInfoDto.GraphProperty);
            }

            // 控件设置
            if (ControlSettingsProperty != null)
            {
                if (windowSelectorInfoDto.ControlSettingsProperty == null)
                {
                    windowSelectorInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
                }
                ControlSettingsProperty.Save(windowSelectorInfoDto.ControlSettingsProperty);
            }

            // 绘图数据
            if (DisplaySettings != null)
            {
                if (windowSelectorInfoDto.DisplaySettings == null)
                {
                    windowSelectorInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(windowSelectorInfoDto.DisplaySettings);
            }

            // Base fields are saved after all children, into the same DTO.
            base.Save(windowSelectorInfoDto);

            return windowSelectorInfoDto;
        }
        #endregion
    }
}
