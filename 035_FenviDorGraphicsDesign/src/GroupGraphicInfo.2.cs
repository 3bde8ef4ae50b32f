/*
 * Models a group graphic in the graphics designer as a CSLA child business object holding a
 * component id, a position child object and two derived name strings. ComponentNameWithId is built
 * from the graphic name and the component id, and DisplayName from a localized resource text and
 * the component id. PropertyHasChanged keeps these names in step after ordinary edits, while
 * creation, fetch and SetComponentId rebuild them explicitly. The position's width, height, X, Y
 * and lock flag are paired with WPF dependency properties, so the GroupShape view and the model
 * can read and write each other through GetUIPropertyValue and SetUIPropertyValue.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Entities;
using FenviDor.Hmi.Models.Components;
using FenviDor.Resources;
using ICSharpCode.Core;

#endregion

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    ///     表示组合对象信息。
    /// </summary>
    [Serializable]
    [ResourceKey("组合")]
    public partial class GroupGraphicInfo : GraphicContainerBase<GroupGraphicInfo>, IUpdatableComponent, IGroupGraphicModel
    {
        /// <summary>
        ///     组件Id属性信息
        /// </summary>
        public static readonly PropertyInfo<int> ComponentIdProperty =
            RegisterProperty<int>(c => c.ComponentId);
        /// <summary>
        ///     位置属性信息。
        /// </summary>
        // ReSharper disable InconsistentNaming
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c =>c.Position, RelationshipTypes.Child);
        // ReSharper restore InconsistentNaming
        /// <summary>
        ///     显示在名称编辑框中的属性信息。
        /// </summary>
        public static readonly PropertyInfo<string> DisplayNameProperty =
            RegisterProperty<string>(c => c.DisplayName);

        /// <summary>
        ///     表示组件名加组件唯一Id标识的属性信息。
        /// </summary>
        public static readonly PropertyInfo<string> ComponentNameWithIdProperty = RegisterProperty<string>(c=>c.ComponentNameWithId);

        #region Implementation of IGraphicModel

        /// <summary>
        ///     图形对象类型。
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public override GraphicType GraphicType
        {
            // Reports the group type regardless of the instance's state.
            get { return GraphicTypes.Group; }
        }

        /// <summary>
        /// 获取或设置组件Id。
        /// </summary>
        public int ComponentId
        {
            get
            {
                return GetProperty(ComponentIdProperty);
            }
            private set
            {
                // LoadProperty stores the id without running rules or PropertyHasChanged, so a
                // caller that changes the id must rebuild ComponentNameWithId itself, as
                // SetComponentId and the creation and fetch paths do.
                LoadProperty(ComponentIdProperty, value);
            }
        }

        /// <summary>
        ///     图形的位置。
        /// </summary>
        public GraphicsPosition GraphicsPosition
        {
            get { return GetProperty(PositionProperty); }
            private set
            {
                // The position is registered with a child relationship, so CSLA tracks the
                // position object as a child of this graphic rather than as a plain value.
                SetProperty(PositionProperty, value);
            }
        }

        /// <summary>
        ///     获取图形的位置。
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public override IEditableGraphicsPosition Position
        {
            // Returns the same position object as GraphicsPosition, typed as the editable
            // interface the base class works with.
            get { return GraphicsPosition; }
        }

        /// <summary>
        ///     获取显示在名称编辑框中的属性。
        /// </summary>
        public string DisplayName
        {
            get { return GetProperty(DisplayNameProperty); }
            protected set
            {
                SetProperty(DisplayNameProperty, value);
            }
        }

        /// <summary>
        /// 表示组件名加组件唯一Id标识的属性信息。
        /// </summary>
        public string ComponentNameWithId
        {
            get
            {
                return GetProperty(ComponentNameWithIdProperty);
            }
            private set
            {
                // Uses SetProperty so that, outside BypassPropertyChecks, the change reaches
                // PropertyHasChanged and DisplayName is refreshed.
                SetProperty(ComponentNameWithIdProperty,value);
            }
        }

        /// <summary>
        ///     属性发生变化后更新组件名称与显示名称。
        /// </summary>
        /// <param name="property">发生变化的属性。</param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Base handling runs first. A change of component id or graphic name rebuilds
            // ComponentNameWithId, and that setter's own SetProperty call re-enters this method
            // through the last branch to refresh DisplayName.
            base.PropertyHasChanged(property);
            if (property == ComponentIdProperty)
            {
                UpdateComponentNameWithId();
            }
            else if (property == GraphicBase<GroupGraphicInfo>.GraphicsNameProperty)
            {
                UpdateComponentNameWithId();
            }
            else if (property == ComponentNameWithIdProperty)
            {
                UpdateDisplayName();
            }
        }

        /// <summary>
        ///     以图形名称和组件Id更新组件名称。
        /// </summary>
        private void UpdateComponentNameWithId()
        {
            // Example: a graphic named Group1 with component id 5 yields Group1_5, and a null
            // GraphicName concatenates as empty, giving _5.
            ComponentNameWithId = GraphicName + "_" + ComponentId;
        }

        #region Overrides of GraphicBase

        /// <summary>
        ///     获取业务对象视图的类型。
        /// </summary>
        public override Type ViewType
        {
            // Tells the designer which WPF shape renders this model; GetViewXamlNode also uses
            // this type's Name as the XAML element name.
            get { return (typeof(GroupShape)); }
        }

        #endregion

        #endregion

        #region Factory Methods

        /// <summary>
        ///     私有构造函数。
        /// </summary>
        private GroupGraphicInfo()
        {
        }

        /// <summary>
        ///     以空对象创建图形数据的工厂方法。
        /// </summary>
        public static GroupGraphicInfo CreateAsChild()
        {
            return DataPortal.CreateChild<GroupGraphicInfo>();
        }
        /// <summary>
        ///     以空对象创建图形数据的工厂方法。
        /// </summary>
        public static GroupGraphicInfo CreateAsChild(int componentId)
        {
            // The data portal routes the id argument to the Child_Create(int) overload below.
            return DataPortal.CreateChild<GroupGraphicInfo>(componentId);
        }

        /// <summary>
        ///     启用第一层图形数据访问的工厂方法。
        /// </summary>
        /// <param name="componentId">组件Id。</param>
        protected void Child_Create(int componentId)
        {
            // The id is loaded before the parameterless overload runs, so the names built there
            // already contain it.
            LoadProperty(ComponentIdProperty,componentId);
            Child_Create();
        }
        
        /// <summary>
        ///     启用第一层图形数据访问的工厂方法。
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks the setters skip rules and change handling, so
            // PropertyHasChanged does not chain the name updates and both are called here
            // explicitly.
            using (BypassPropertyChecks)
            {
                // Every newly created group gets its own new position child object.
                GraphicsPosition = GraphicsPosition.CreateAsChild();
                UpdateComponentNameWithId();
                UpdateDisplayName();
            }
            base.Child_Create();
        }

        /// <summary>
        ///     把数据填充到图形对象之后触发该方法。
        /// </summary>
        protected override void OnFetchedCore()
        {
            // Base completion runs first. Both names are then rebuilt from the fetched id and
            // graphic name, because the loads made during fetch raised no change handling.
            base.OnFetchedCore();
            using (BypassPropertyChecks)
            {
                UpdateDisplayName();
                UpdateComponentNameWithId();
            }
        }
        #endregion

        #region Overrides of BusinessBase<GroupGraphicInfo>

        #region Implementation of IUpdatableComponent

        /// <summary>
        /// 设置图形信息组件Id。
        /// </summary>
        void IUpdatableComponent.SetComponentId(int id)
        {
            // Uses the private setter, which calls LoadProperty and raises no change event, so
            // ComponentNameWithId is rebuilt here and DisplayName follows through its change.
            ComponentId = id;
            UpdateComponentNameWithId();
        }

        #endregion
        #region Overrides of EditorBase<GroupGraphicInfo>

        /// <summary>
        /// 获取XAML节点。
        /// </summary>
        /// <returns>XAML节点。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        protected override XElement GetViewXamlNode()
        {
            // The designer's own namespace serves as the element namespace and is bound to the
            // fsSharps prefix, and the default xmlns is set to the standard WPF presentation
            // namespace. The result is an empty element named after the view type.
            XNamespace ns = "http://schemas.torvoto.com/xaml/presentation";
            return (new XElement(ns + ViewType.Name,
                                 new XAttribute(XNamespace.Xmlns + "fsSharps",
                                                "http://schemas.torvoto.com/xaml/presentation"),
                                 new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")));
        }

        #endregion

        #region Overrides of GraphicBase

        /// <summary>
        /// 将属性添加到UI属性关系集合中。
        /// </summary>
        /// <param name="relations">UI属性关系集合。</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to FrameworkElement properties, X and Y to the Canvas attached
            // Left and Top, and the lock flag to the designer's attached IsLocked property. The
            // extra true argument is passed for those three attached properties.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, 
                FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, 
                FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, 
                Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, 
                Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, true));
            // The group's own relations are added before the base class appends its relations, so
            // they come first in the collection.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        ///     由外部修改时设置图形的UI属性值。
        /// </summary>
        /// <param name="relation">属性关系。</param><param name="value">属性值。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Each incoming value is turned into text and parsed with double.Parse or bool.Parse,
            // so a null value or text that fails to parse throws rather than being ignored.
            // double.Parse follows the current culture. The lock flag is matched by its UI
            // property and the other values by model property; anything unmatched goes to the base
            // class.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
                GraphicsPosition.Width = double.Parse(value.ToString());
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
                GraphicsPosition.Height = double.Parse(value.ToString());
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
                GraphicsPosition.X = double.Parse(value.ToString());
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
                GraphicsPosition.Y = double.Parse(value.ToString());
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                GraphicsPosition.IsLocked = bool.Parse(value.ToString());
            else
                base.SetUIPropertyValue(relation, value);

        }
        /// <summary>
        ///     获取图形的UI属性值。
        /// </summary>
        /// <param name="relation">属性关系。</param>
        /// <returns>属性值。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue: the four geometry values and the lock flag are read from
            // the position object and returned boxed, and every other relation is answered by the
            // base class.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
                return GraphicsPosition.Width;
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
                return GraphicsPosition.Height;
            if (relation.ModelProperty == GraphicsPosition.XProperty)
                return GraphicsPosition.X;
            if (relation.ModelProperty == GraphicsPosition.YProperty)
                return GraphicsPosition.Y;
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return GraphicsPosition.IsLocked;
            return base.GetUIPropertyValue(relation);
        }
        /// <summary>
        ///     获取XAML文件中的属性标签。
        /// </summary>
        /// <param name="relation">属性关系。</param>
        /// <returns>XAML文件中的属性标签。</returns>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the lock attribute is placed in the designer's namespace; every other attribute
            // keeps the name the base class returns.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                XNamespace ns = "http://schemas.torvoto.com/xaml/presentation";
                return ns + (base.GetXamlAttributeName(relation).ToString());
            }
            return base.GetXamlAttributeName(relation);
        }

        #endregion

        #region Implementation of IUpdatableComponent

        /// <summary>
        /// 更名显示名称。
        /// </summary>
        public void UpdateDisplayName()
        {
            // Example: with component id 5 the text is the localized group name resource followed
            // by _5. Unlike ComponentNameWithId, the graphic name plays no part here.
            DisplayName = StringParser.Parse("${res:FenviDor.GraphicsDesign.GroupGraphicsInfo.DisplayName}")
                          + "_" + ComponentId;
        }

        /// <summary>
        /// 立即更新显示名称。
        /// </summary>
        public void UpdateDisplayNameImmediately()
        {
            // Delegates directly to UpdateDisplayName, so the name is current as soon as this
            // returns.
            UpdateDisplayName();
        }

        #endregion

        #endregion

        #region Overrides of GraphicBase<GroupGraphicInfo>

        #region Implementation of ILocationDescriptor
        /// <summary>
        /// 获取图元视图标签。
        /// </summary>
        public override string Location
        {
            get
            {
                // The location label for this graphic is the name-plus-id string, such as
                // Group1_5.
                return ComponentNameWithId;
            }
        }
        #endregion

        #endregion
    }
}
