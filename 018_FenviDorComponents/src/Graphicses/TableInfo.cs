/*
 * Models a table graphic as a CSLA child object that holds three child objects: normal info
 * (position, selectability and equal-size flags), display settings and control settings. Instances
 * are built by CreateAsChild, which routes to Child_Create and creates fresh children, or by
 * FetchAsChild, which routes to Child_Fetch and copies children from a TableInfoDto; Save writes
 * them back into a DTO. The table's position fields are mapped to WPF Width, Height, Canvas.Left,
 * Canvas.Top and the design-time lock property, and GetUIPropertyValue and SetUIPropertyValue read
 * and write through NormalInfo.Position. Child change notifications refresh the display name, the
 * icon key and the control-setting reference.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Security;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.Components.Graphicses.Table.Normal;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 表格之组件对象。
    /// </summary>
    [ResourceKey("表格")]
    [Serializable]
    public class TableInfo: ComponentBase<TableInfo>, IUpdatableComponent, ITableModel
    {
        #region Fields

        /// <summary>
        /// 表格信息。
        /// </summary>
        public static readonly PropertyInfo<TableNormalInfo> TableNormalInfoProperty = RegisterProperty<TableNormalInfo>(c => c.NormalInfo);

        /// <summary>
        /// 显示设置。
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplaySettingInfoProperty = RegisterProperty<DisplaySettingInfo>(c => c.DisplaySettingInfo);

        /// <summary>
        /// 控制设置。
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingInfoProperty = RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettingInfo);

        #endregion

        #region Properties
        #region 重载IGraphics属性

        /// <summary>
        /// 获取当前图形的类型。
        /// </summary>
        /// <value>实现此属性时应当返回 <see cref="FenviDor.Hmi.GraphicTypes.Table"/>。</value>
        public override Hmi.GraphicType GraphicType
        {
            get { return Hmi.GraphicTypes.Table; }
        }

        #endregion
        /// <summary>
        /// 获取常规信息。
        /// </summary>
        /// <value>常规信息。</value>
        public TableNormalInfo NormalInfo
        {
            // The setter is private, so NormalInfo is assigned only by Child_Create and
            // Child_Fetch inside BypassPropertyChecks.
            get { return GetProperty(TableNormalInfoProperty); }
            private set { SetProperty(TableNormalInfoProperty, value); }
        }

        /// <summary>
        /// 获取显示设置信息。
        /// </summary>
        /// <value>显示设置信息。</value>
        public DisplaySettingInfo DisplaySettingInfo
        {
            get { return GetProperty(DisplaySettingInfoProperty); }
            set { SetProperty(DisplaySettingInfoProperty, value); }
        }

        /// <summary>
        /// 获取控制信息。
        /// </summary>
        /// <value>控制信息。</value>
        public ControlSettingsPropertyInfo ControlSettingInfo
        {
            get { return GetProperty(ControlSettingInfoProperty); }
            set { SetProperty(ControlSettingInfoProperty, value); }
        }

        /// <summary>
        /// 获取该组件用于可视化显示的尺寸和位置。
        /// </summary>
        /// <value>该组件用于可视化显示的尺寸和位置。</value>
        public override IEditableGraphicsPosition Position
        {
            // Reads through NormalInfo, so NormalInfo must be set; Child_Fetch leaves it
            // unassigned when the DTO carries no NormalInfo.
            get { return NormalInfo.Position; }
        }


        /// <summary>
        /// 获取图形对应的视图类型。
        /// </summary>
        /// <value>图形对应的视图类型。</value>
        public override Type ViewType
        {
            // The type's Name, "Table", becomes the local name of the root XAML element in
            // GetViewXamlNode.
            get { return typeof(Table); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化 <see cref="TableInfo" /> 类的新实例。
        /// </summary>
        public TableInfo()
        {
        }

        #endregion

        #region 显式实现ITableModel属性接口

        /// <summary>
        /// The three explicit ITableModel members return the same child objects as the public
        /// properties, typed as their model interfaces.
        /// </summary>
        Hmi.Components.Graphicses.Table.Normal.ITableNormalModel ITableModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        Hmi.Components.Graphicses.DisplaySetting.IDisplaySettingModel ITableModel.DisplaySettingInfo
        {
            get { return DisplaySettingInfo; }
        }

        Hmi.Components.Parts.ControlSetting.IControlSettingsPropertyModel ITableModel.ControlSettingInfo
        {
            get { return ControlSettingInfo; }
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// 创建一个表格信息对象。
        /// </summary>
        /// <param name="componentId">组件Id。</param>
        /// <param name="equalTable">相等则等宽度高度。</param>
        /// <returns>创建好的表格信息对象。</returns>
        public static TableInfo CreateAsChild(int componentId, bool equalTable)
        {
            // DataPortal.CreateChild picks the private Child_Create overload whose parameters
            // match (int, bool).
            return DataPortal.CreateChild<TableInfo>(componentId, equalTable);
        }

        #endregion
        #region DataPortal_XYZ
        #region DataPortal_XYZ
        [Obfuscation]
        private void Child_Create(int componentId, bool equalTable)
        {
            // BypassPropertyChecks lets the three children be assigned without CSLA authorization
            // and business-rule checks.
            using (BypassPropertyChecks)
            {
                // equalTable is passed on to TableNormalInfo, which per the parameter doc means
                // equal row height and column width.
                NormalInfo = TableNormalInfo.CreateAsChild(equalTable);

                DisplaySettingInfo = global::FenviDor.Components.Graphicses.DisplaySettingInfo.CreateAsChild();
                ControlSettingInfo = ControlSettingsPropertyInfo.CreateAsChild();
            }
            // The children are assigned first, and only then is componentId handed to the base
            // single-argument Child_Create.
            Child_Create(componentId);
        }

        #endregion
        #endregion

        /// <summary>
        /// 当被重载时，获取此图形对应的xaml节点。
        /// </summary>
        /// <returns>此图形对应的xaml节点。</returns>
        protected override XElement GetViewXamlNode()
        {
            // Adding a string to an XNamespace yields an XName, here the vendor namespace with
            // local name "Table".
            var @namespace = XNamespace.Get("http://schemas.vendor.example/xaml/presentation") + ViewType.Name;
            // The root element declares the vendor namespace under the fsSharps prefix and the WPF
            // presentation namespace as the default namespace.
            return new XElement(@namespace,
                                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.vendor.example/xaml/presentation"),
                                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                                );
        }

        /// <summary>
        /// 当被重载时，根据指定的界面属性关系获取对应的xaml特性名称。
        /// </summary>
        /// <param name="relation">指定的界面属性关系。</param>
        /// <returns>对应的xaml特性名称。</returns>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the design-time lock attribute is moved into the vendor namespace; every other
            // relation keeps the name the base class produces.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.vendor.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// 添加界面属性关系。
        /// </summary>
        /// <remarks>
        /// 此操作应当如下面的示例一样实现：
        /// <code>
        /// <![CDATA[
        ///     protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        ///     {
        ///         relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty,Canvas.LeftProperty, true));
        ///         relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty,Canvas.TopProperty, true));
        /// 
        ///         base.AddUiPropertiesRelation(relations);
        ///     }
        /// ]]>
        /// </code>
        /// </remarks>
        /// <param name="relations">属性关系集合；实现类应当向此集合添加界面属性关系。</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height are registered with two arguments, while X, Y and IsLocked pass
            // true as a third argument.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, Control.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, Control.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            // The base relations are added after these five, so they follow them in the
            // collection.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// 设置指定属性关系中界面属性的值为指定的值。
        /// </summary>
        /// <param name="relation">指定的属性关系。</param>
        /// <param name="value">指定的值。</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // The four geometric relations are matched by ModelProperty, but the lock relation by
            // UIProperty, mirroring GetXamlAttributeName and GetUIPropertyValue. Each value goes
            // through ToString before parsing, so a boxed double and a numeric string are both
            // accepted, and a null value throws.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                // double.Parse uses the current culture; for example a boxed 120.5 becomes "120.5"
                // and then 120.5 under an invariant-style culture, and a non-numeric string throws
                // FormatException.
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
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // bool.Parse accepts "True" or "false" in any letter case and throws on anything
                // else.
                NormalInfo.Position.IsLocked = bool.Parse(value.ToString());
            }
            else
            {
                // Relations this class does not map are handled by the base implementation.
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// 获取指定属性关系中界面属性的值。
        /// </summary>
        /// <param name="relation">指定的属性关系。</param>
        /// <returns>界面属性的值。</returns>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Returns the raw double or bool as a boxed object, the reverse of SetUIPropertyValue,
            // using the same match order.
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
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return NormalInfo.Position.IsLocked;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Public write access to ComponentId, which has no other setter in this class.
        /// </summary>
        public void SetComponentId(int id)
        {
            ComponentId = id;
        }

        /// <summary>
        /// 当被重载时，刷新当前实例的<see cref="IdComponent.DisplayName"/>属性。
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // Builds ComponentNameWithId followed by ": [X,Y,Width,Height]"; for example, a table
            // at 10,20 sized 300 by 200 gets the suffix ": [10,20,300,200]", formatted with the
            // current culture.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(ComponentNameWithId);
            // Without NormalInfo the display name is just ComponentNameWithId, with no position
            // suffix.
            if (NormalInfo != null)
            {
                stringBuilder.Append(": ");
                stringBuilder.AppendFormat("[{0},{1},{2},{3}]", NormalInfo.Position.X, NormalInfo.Position.Y, NormalInfo.Position.Width, NormalInfo.Position.Height);
            }

            DisplayName = stringBuilder.ToString();
        }

        /// <summary>
        /// Checks one child-change event against three independent tests, so a single event can
        /// trigger more than one refresh.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handling runs before any of the refreshes below.
            base.OnChildChanged(e);

            if (NormalInfo != null)
            {
                // Fires both when the position object itself reports an edit and when NormalInfo
                // reports its Position property as changed.
                if (ReferenceEquals(e.ChildObject, NormalInfo.Position) || (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == TableNormalInfo.PositionProperty.Name))
                {
                    UpdateDisplayName();
                }
            }
            // A change to CanSelected refreshes the control-setting reference, because
            // IsPropertyEffective ties ControlSettingInfo to CanSelected.
            if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == TableNormalInfo.CanSelectedProperty.Name)
            {
                UpdateReference(ControlSettingInfoProperty);
            }
            // Either equal-size flag changing can switch between the two table icons, so the icon
            // key is recomputed.
            if (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == TableNormalInfo.EquleHeightProperty.Name || e.PropertyChangedArgs.PropertyName == TableNormalInfo.EquleWidthProperty.Name))
            {
                UpdateIconKey();
            }

        }

        /// <summary>
        /// 指定的属性对于当前实例在不同组件类型之间切换时是否有效。
        /// </summary>
        /// <param name="property">指定的属性。</param>
        /// <returns>
        /// 如果属性对于于当前实例有效则为<c>true</c>，否则为<c>false</c>。
        /// </returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // ControlSettingInfo counts as effective only while the table can be selected; this
            // reads NormalInfo, so NormalInfo must be set.
            if (property == ControlSettingInfoProperty)
            {
                return NormalInfo.CanSelected;
            }

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// 当被重载时，刷新当前实例的<see cref="IdComponent.IconKey"/>属性。
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            var icon = string.Empty;
            // Both flags must be true for the equal-size icon; for example, EquleHeight true with
            // EquleWidth false gives the unequal icon.
            if (NormalInfo.EquleHeight && NormalInfo.EquleWidth)
            {
                icon = "Icon.FenviDor.AequilateTable";
            }
            else
            {
                icon = "Icon.FenviDor.UnAequilateTable";
            }
            IconKey = icon;
        }

        #region Factory Methods

        /// <summary>
        /// 获取一个表格组件对象。
        /// </summary>
        /// <param name="tableInfoDto">Dto对象。</param>
        /// <returns>获取到的表格组件对象。</returns>
        public static TableInfo FetchAsChild(TableInfoDto tableInfoDto)
        {
            // DataPortal.FetchChild routes to Child_Fetch(TableInfoDto) below.
            return DataPortal.FetchChild<TableInfo>(tableInfoDto);
        }

        #endregion

        #region DataPortal_XYZ

        [Obfuscation]
        private void Child_Fetch(TableInfoDto tableInfoDto)
        {
            // A null DTO is rejected before any property changes.
            if (tableInfoDto == null)
            {
                throw new ArgumentNullException("tableInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // Each child is fetched only when its DTO part is present; a missing part leaves
                // that property unassigned.
                if (tableInfoDto.NormalInfo != null)
                {
                    NormalInfo = TableNormalInfo.FetchAsChild(tableInfoDto.NormalInfo);
                }
                if (tableInfoDto.DisplaySettingInfo !=null)
                {
                    DisplaySettingInfo = global::FenviDor.Components.Graphicses.DisplaySettingInfo.FetchAsChild(tableInfoDto.DisplaySettingInfo);
                }
                if (tableInfoDto.ControlSettingInfo != null)
                {
                    ControlSettingInfo = ControlSettingsPropertyInfo.FetchAsChild(tableInfoDto.ControlSettingInfo);
                }
            }

            // The base fields are loaded from the same DTO after the children.
            base.Child_Fetch(tableInfoDto);
        }

        #endregion

        /// <summary>
        /// 数据门户主动保存调用的方法，从业务层获取DTO对象。
        /// </summary>
        /// <param name="tableInfoDto">需要保存的Dto对象。</param>
        /// <returns>保存的Dto对象</returns>
        public TableInfoDto Save(TableInfoDto tableInfoDto)
        {
            // A null DTO is rejected before anything is written.
            if (tableInfoDto == null)
            {
                throw new ArgumentNullException("tableInfoDto");
            }


            // For each child present, a missing DTO part is created first and the child then fills
            // it; a null child leaves its DTO part as it was.
            if (NormalInfo != null)
            {
                if (tableInfoDto.NormalInfo == null)
                {
                    tableInfoDto.NormalInfo = new TableNormalInfoDto();
                }
                NormalInfo.Save(tableInfoDto.NormalInfo);
            }
            if (DisplaySettingInfo != null)
            {
                if (tableInfoDto.DisplaySettingInfo == null)
                {
                    tableInfoDto.DisplaySettingInfo = new DisplaySettingInfoDto();
                }
                DisplaySettingInfo.Save(tableInfoDto.DisplaySettingInfo);
            }
            if (ControlSettingInfo != null)
            {
                if (tableInfoDto.ControlSettingInfo == null)
                {
                    tableInfoDto.ControlSettingInfo = new ControlSettingsPropertyInfoDto();
                }
                ControlSettingInfo.Save(tableInfoDto.ControlSettingInfo);
            }

            // Base fields are written into the same DTO, and the instance passed in is returned.
            base.Save(tableInfoDto);
            return tableInfoDto;
        }

        

    }
}
