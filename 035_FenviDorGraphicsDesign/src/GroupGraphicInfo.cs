/*
 * Models a group of designer graphics as a CSLA child business object, with a component number, a
 * child position object and two names derived from that number. Instances come only from the
 * DataPortal factories: either created fresh, optionally with a number, or fetched from a
 * GroupGraphicsInfoDto; Save writes the state back into a DTO. Changing the number through
 * SetProperty triggers a chain in PropertyHasChanged: ComponentNameWithId is rebuilt, and that
 * change in turn rebuilds DisplayName. The position fields are paired with WPF Width, Height,
 * Canvas.Left/Top and the lock flag, so the designer can read and write them and emit XAML for a
 * GroupCanvas view.
 */
using System.Collections.ObjectModel;
using System;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形组合类
    /// </summary>
    [ResourceKeyAttribute("组合")]
    [Serializable()]
    public class GroupGraphicInfo : GraphicContainerBase<GroupGraphicInfo>, IUpdatableComponent, IHasDisplayName, FenviDor.Hmi.Models.Components.IGroupGraphicModel
    {
        #region 属性

        #region GraphicType

        /// <summary>
        /// 图形类型
        /// </summary>
        public override GraphicType GraphicType
        {
            // Fixed for this class, so the type test in Save holds for plain instances.
            get { return GraphicTypes.Group; }
        }

        #endregion

        #region ComponentId 成员变量

        /// <summary>
        /// 管理器、图形编号属性的成员变量
        /// </summary>
        public static readonly PropertyInfo<int> ComponentIdProperty =
            RegisterProperty<int>(c => c.ComponentId);

        /// <summary>
        /// 获取或设置管理器、图形编号属性
        /// </summary>
        public int ComponentId
        {
            get { return GetProperty(ComponentIdProperty); }
            // Private setter: outside code changes the number only through
            // IUpdatableComponent.SetComponentId, which still passes through SetProperty and the
            // rename chain.
            private set { SetProperty(ComponentIdProperty, value); }
        }

        #endregion

        #region Position

        /// <summary>
        /// 图形位置成员变量
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        /// <summary>
        /// 图形位置
        /// </summary>
        public GraphicsPosition GraphicsPosition
        {
            // Registered as a Child relationship, so CSLA treats the position as a child object of
            // this group rather than a plain value.
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <summary>
        /// 获取或设置Position属性
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Read-only view of the same child object, returned to callers that only know the
            // editable-position interface.
            get { return GraphicsPosition; }
        }

        #endregion

        #region DisplayName

        /// <summary>
        /// DisplayName属性的成员变量
        /// </summary>
        public static readonly PropertyInfo<string> DisplayNameProperty = RegisterProperty<string>(c => c.DisplayName);

        /// <summary>
        /// 获取图形的显示名
        /// </summary>
        public string DisplayName
        {
            get { return GetProperty(DisplayNameProperty); }
            protected set
            {
                SetProperty(DisplayNameProperty, value);
            }
        }

        #endregion

        #region ComponentNameWithId

        /// <summary>
        /// ComponentNameWithId属性的成员变量
        /// </summary>
        public static readonly PropertyInfo<string> ComponentNameWithIdProperty =
            RegisterProperty<string>(c => c.ComponentNameWithId);

        /// <summary>
        /// 获取图形带编号的名称
        /// </summary>
        public string ComponentNameWithId
        {
            // Holds the value built by UpdateComponentNameWithId; no code here stores any other
            // value in it.
            get { return GetProperty(ComponentNameWithIdProperty); }
            private set { SetProperty(ComponentNameWithIdProperty, value); }
        }

		#endregion

        #endregion

        #region Init Functions

        #region void PropertyHasChanged(IPropertyInfo property)

        /// <summary>
        /// 成员属性修改后调用此方法，用来自动更新显示名
        /// </summary>
        /// <param name="property"></param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base runs first; then the checks below refresh the names that depend on the
            // changed property.
            base.PropertyHasChanged(property);

            // Changing the number or the graphic name rebuilds ComponentNameWithId. Its own change
            // then refreshes DisplayName, so a single SetComponentId call updates both names.
            if (property == ComponentIdProperty)
            {
                UpdateComponentNameWithId();
            }
            else if (property == GraphicsNameProperty)
            {
                UpdateComponentNameWithId();
            }
            else if (property == ComponentNameWithIdProperty)
            {
                UpdateDisplayName();
            }
        }

        private void UpdateComponentNameWithId()
        {
            // Example: with GraphicName "G" and ComponentId 5 the result is "G_5".
            ComponentNameWithId = GraphicName + "_" + ComponentId.ToString();
        }

        #endregion

        #region XNamespace ViewNamespace

        /// <summary>
        /// 获取组合视图类
        /// </summary>
        public override Type ViewType
        {
            // Also used by GetViewXamlNode, where its Name becomes the XAML root element name.
            get { return typeof(GroupCanvas); }
        }

        #endregion

        #region private GroupGraphicInfo()

        /// <summary>
        /// 构造函数
        /// </summary>
        private GroupGraphicInfo()
        {
            // The constructor is private and marks the object as a child, so new instances come
            // only from the DataPortal factories below.
            MarkAsChild();
        }

        #endregion

        #region Child_Create

        #region Child_Create

        /// <summary>
        /// 创建新的图形组
        /// </summary>
        /// <returns></returns>
        public static GroupGraphicInfo CreateAsChild()
        {
            // The DataPortal routes this call to the parameterless Child_Create, so ComponentId
            // keeps its default of 0.
            return DataPortal.CreateChild<GroupGraphicInfo>();
        }

        /// <summary>
        /// 创建带组件编号的新的图形组
        /// </summary>
        /// <param name="componentId">组件编号</param>
        /// <returns></returns>
        public static GroupGraphicInfo CreateAsChild(int componentId)
        {
            // The DataPortal routes this call to the Child_Create(int) overload below.
            return DataPortal.CreateChild<GroupGraphicInfo>(componentId);
        }

        #endregion

        /// <summary>
        /// 创建带编号的图形组
        /// </summary>
        /// <param name="componentId">编号</param>
        protected void Child_Create(int componentId)
        {
            // LoadProperty stores the number without change notification, so PropertyHasChanged
            // does not rebuild the names here.
            LoadProperty(ComponentIdProperty, componentId);

            // Must run after the number is loaded, because the names built inside it include
            // ComponentId.
            Child_Create();
        }

        /// <summary>
        /// 创建默认的图形组
        /// </summary>
        protected override void Child_Create()
        {
            // Both names are rebuilt explicitly below, so they are set whether or not change
            // handling runs while checks are bypassed.
            using (BypassPropertyChecks)
            {
                // A new group always gets a fresh position child.
                GraphicsPosition = GraphicsPosition.CreateAsChild();
                UpdateComponentNameWithId();
                UpdateDisplayName();
            }
            base.Child_Create();
        }

        #endregion

        #region OnFetchedCore()

        /// <summary>
        /// 数据加载完成后更新显示名和带编号的名称
        /// </summary>
        protected override void OnFetchedCore()
        {
            // After loading from a DTO, both derived names are rebuilt from the loaded number.
            base.OnFetchedCore();
            using (BypassPropertyChecks)
            {
                UpdateDisplayName();
                UpdateComponentNameWithId();
            }
        }

        #endregion

        #region void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)

        #region protected override XElement GetViewXamlNode()

        /// <summary>
        /// 获取视图的Xaml节点
        /// </summary>
        /// <returns></returns>
        protected override XElement GetViewXamlNode()
        {
            // The root element sits in this custom namespace under the prefix "fsSharps", while
            // the WPF presentation namespace is declared as the default.
            var ns = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");
            var fsSharpsNs = XNamespace.Xmlns + "fsSharps";
            // The root is named after ViewType, so it becomes a GroupCanvas element carrying only
            // the two namespace declarations.
            return new XElement(ns + ViewType.Name, new XAttribute(fsSharpsNs, "http://schemas.torvoto.com/xaml/presentation"),
                                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }
        #endregion

        #region protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)

        /// <summary>
        /// 添加UI视图属性与模型属性的关系
        /// </summary>
        /// <param name="relations"></param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Each pair links a model property of the position to a UI property;
            // Get/SetUIPropertyValue below read and write these five.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            // Added after the position pairs, so the base list follows them.
            base.AddUiPropertiesRelation(relations);
        }

        #endregion

        #region void SetUIPropertyValue

        /// <summary>
        /// 设置UI属性值
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="value"></param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Width, Height, X and Y are matched by model property and parsed from
            // value.ToString(). A null value or text that double.Parse cannot read throws before
            // the position changes.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                GraphicsPosition.Width = System.Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                GraphicsPosition.Height = System.Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                GraphicsPosition.X = System.Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                GraphicsPosition.Y = System.Double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // The lock flag is matched by the UI property instead, and its text must parse as
                // a Boolean, such as "True".
                GraphicsPosition.IsLocked = System.Boolean.Parse(value.ToString());
            }
            else
            {
                // Any pair not handled here goes to the base class.
                base.SetUIPropertyValue(relation, value);
            }
        }

        #endregion

        #region object GetUIPropertyValue

        /// <summary>
        /// 获取UI属性值
        /// </summary>
        /// <param name="relation"></param>
        /// <returns></returns>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Returns the raw double or bool from the position, the same fields that
            // SetUIPropertyValue writes.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return GraphicsPosition.Width;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return GraphicsPosition.Height;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return GraphicsPosition.X;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return GraphicsPosition.Y;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return GraphicsPosition.IsLocked;
            }
            else
            {
                // Pairs not about the position are resolved by the base class.
                return base.GetUIPropertyValue(relation);
            }
        }

        #endregion

        #region protected override XName GetXamlAttributeName(UIPropertyRelation relation)

        /// <summary>
        /// 获取的XAML属性名
        /// </summary>
        /// <param name="relation"></param>
        /// <returns></returns>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // Only the lock attribute is placed in the custom namespace of the root element;
                // every other attribute keeps the base naming.
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            else
            {
                return base.GetXamlAttributeName(relation);
            }
        }

        #endregion
        #endregion

        #endregion

        #region UI程序使用的方法
        
        #region void IUpdatableComponent.SetComponentId(int id)

        /// <summary>
        /// 修改图形编号
        /// </summary>
        /// <param name="id">编号</param>
        void IUpdatableComponent.SetComponentId(int id)
        {
            // Goes through SetProperty, so PropertyHasChanged rebuilds ComponentNameWithId and
            // then DisplayName. For example, id 3 gives names ending in "_3".
            ComponentId = id;
        }

        #endregion

        #region void UpdateDisplayName()

        /// <summary>
        /// 强制更新图形的显示名
        /// </summary>
        public void UpdateDisplayName()
        {
            // A localized resource text followed by "_" and the number; unlike
            // ComponentNameWithId, it does not include GraphicName.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.GraphicsDesign.GroupGraphicsInfo.DisplayName}") + "_" + ComponentId;
        }
        public void UpdateDisplayNameImmediately()
        {
            // Builds exactly the same value as UpdateDisplayName.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.GraphicsDesign.GroupGraphicsInfo.DisplayName}") + "_" + ComponentId;
        }
        #endregion

        #region string Location

        /// <summary>
        /// 在组件树中的位置
        /// </summary>
        public override string Location
        {
            get
            {
                // The tree position is the name-with-number, so two groups share a location only
                // if they share both name and number.
                return ComponentNameWithId;
            }
        }

        #endregion

        #region public static GroupGraphicInfo FetchAsChild(GroupGraphicsInfoDto groupGraphicsInfoDto)

        /// <summary>
        /// 反射获取组合
        /// </summary>
        /// <param name="groupGraphicsInfoDto"></param>
        /// <returns></returns>
        public static GroupGraphicInfo FetchAsChild(GroupGraphicsInfoDto groupGraphicsInfoDto)
        {
            // The DataPortal routes this call to the private Child_Fetch below.
            return DataPortal.FetchChild<GroupGraphicInfo>(groupGraphicsInfoDto);
        }

        #endregion

        #region private void Child_Fetch

        #region private void Child_Fetch(GroupGraphicsInfoDto groupGraphicsInfoDto)

        /// <summary>
        /// 从DTO加载组合数据
        /// </summary>
        /// <param name="groupGraphicsInfoDto">组信息DTO</param>
        private void Child_Fetch(GroupGraphicsInfoDto groupGraphicsInfoDto)
        {
            // A null DTO throws before any property changes.
            if (groupGraphicsInfoDto == null) throw new ArgumentNullException("groupGraphicsInfoDto");
            using (BypassPropertyChecks)
            {
                ComponentId = groupGraphicsInfoDto.ComponentId;
                // If the DTO has no position, none is created here, and GraphicsPosition keeps
                // whatever it held before.
                if (groupGraphicsInfoDto.GraphicsPosition != null)
                {
                    GraphicsPosition = GraphicsPosition.FetchAsChild(groupGraphicsInfoDto.GraphicsPosition);
                }
            }

            // The base class loads its own part of the DTO after this class has set the number and
            // the position.
            base.Child_Fetch(groupGraphicsInfoDto);

        }

        #endregion

        #endregion

        #region public GroupGraphicsInfoDto Save(GroupGraphicsInfoDto groupGraphicsInfoDto)

        /// <summary>
        /// 储存组信息
        /// </summary>
        /// <param name="groupGraphicsInfoDto">DTO</param>
        /// <returns></returns>
        public GroupGraphicsInfoDto Save(GroupGraphicsInfoDto groupGraphicsInfoDto)
        {
            // The caller passes in the DTO to fill, and the method returns that same instance.
            if (groupGraphicsInfoDto == null) throw new ArgumentNullException("groupGraphicsInfoDto");
            groupGraphicsInfoDto.ComponentId = ComponentId;
            // With no position, the DTO's position is left untouched; otherwise a missing position
            // DTO is created first, so the position can write into it.
            if (GraphicsPosition != null) 
            {
                if (groupGraphicsInfoDto.GraphicsPosition == null)
                {
                    groupGraphicsInfoDto.GraphicsPosition = new GraphicsPositionDto();
                }
                GraphicsPosition.Save(groupGraphicsInfoDto.GraphicsPosition);
            }

            // The base class writes its own fields into the same DTO after this class's fields.
            base.Save(groupGraphicsInfoDto);
            // The operation record is updated only when a window id is set, and it is keyed by the
            // string form of UniqueId.
            if (!string.IsNullOrEmpty(WindowId) && GraphicTypes.Group.Equals(GraphicType))
            {
                var guid = UniqueId;
                OperationRecordDAL.UpdateOperationRecordWindowId(guid.ToString(), WindowId);
            }
            // Returns the DTO that was passed in, now filled.
            return groupGraphicsInfoDto;
        }

		#endregion

        #endregion
    }
}
