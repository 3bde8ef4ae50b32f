/*
 * Models an alarm-and-event display component for the graphics designer as a CSLA child object
 * with four child parts: general settings, table drawing, query settings and conditional
 * appearance. An instance is either built with defaults through CreateAsChild and Child_Create, or
 * loaded from a DTO through FetchAsChild and Child_Fetch, and it is written back to a DTO with
 * Save. The component stores no geometry of its own. Position and the UI property bridge methods
 * all read and write the Position of the conditional appearance child, so that child must exist
 * before any geometry is used. Changes in the general settings reach OnChildChanged, which
 * refreshes the name, icon and references and keeps the minimum size in step with the scroll bar.
 * The alarm category also decides, through IsPropertyEffective, whether the query and table
 * settings apply.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using ConditionalAppearance = FenviDor.Components.Parts.DisplaySettingsWithConditionModelInfo;
using IDisplaySettingsModel = FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition.IDisplaySettingsWithConditionModel;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警与事件显示信息定义。
    /// </summary>
    [Serializable]
    [ResourceKey("报警与事件显示")]
    public class AlertAndEventInfo : ComponentBase<AlertAndEventInfo>, IAlertAndEventModel
    {
        #region 重写基类属性

        /// <summary>
        /// 获取图像类型
        /// </summary>
        public override GraphicType GraphicType
        {
            // This is a fixed type tag, so every instance reports the alarm-and-event graphic type
            // whatever its settings are.
            get { return GraphicTypes.AlertAndEvent; }
        }

        #endregion

        #region 属性实现

        #region NormalInfo

        /// <summary>
        /// 获取/设置报警与事件常规信息。
        /// </summary>
        public AlertAndEventNormalInfo NormalInfo
        {
            // The property is registered with RelationshipTypes.Child, so CSLA counts this
            // object's edit state toward the parent and passes its property changes to
            // OnChildChanged. It stays null if Child_Fetch receives a DTO without this part.
            get { return GetProperty(NormalInfoProperty); }
            // The setter is private, so only Child_Create and Child_Fetch assign it. Callers edit
            // the child's own properties instead of replacing the child.
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// 获取/设置报警与事件常规信息属性的元数据。
        /// </summary>
        public static readonly PropertyInfo<AlertAndEventNormalInfo> NormalInfoProperty =
            RegisterProperty<AlertAndEventNormalInfo>(
                c => c.NormalInfo, RelationshipTypes.Child);

        #endregion

        #region TableDrawing

        /// <summary>
        /// 获取/设置表格绘制属性。
        /// </summary>
        public TableDrawingInfo TableDrawing
        {
            get { return GetProperty(TableDrawingProperty); }
            private set { SetProperty(TableDrawingProperty, value); }
        }

        /// <summary>
        /// 获取/设置表格绘制属性的元数据。
        /// </summary>
        public static readonly PropertyInfo<TableDrawingInfo> TableDrawingProperty
            = RegisterProperty<TableDrawingInfo>(c => c.TableDrawing, RelationshipTypes.Child);

        #endregion

        #region QueryInfo

        /// <summary>
        /// 获取/设置报警与事件查询属性。
        /// </summary>
        public AlertAndEventQueryInfo QueryInfo
        {
            get { return GetProperty(QueryInfoProperty); }
            private set { SetProperty(QueryInfoProperty, value); }
        }

        /// <summary>
        /// 获取/设置报警与事件查询属性的元数据。
        /// </summary>
        public static readonly PropertyInfo<AlertAndEventQueryInfo> QueryInfoProperty
            = RegisterProperty<AlertAndEventQueryInfo>(c => c.QueryInfo, RelationshipTypes.Child);

        #endregion

        #region DisplaySettings

        /// <summary>
        /// 获取/设置带有条件的外观属性。
        /// </summary>
        public ConditionalAppearance DisplaySettings
        {
            // This child also holds the component's geometry, because Position returns its
            // Position. Width, height, X, Y, the lock state and the minimum size are all stored
            // here.
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// 获取/设置带有条件的外观属性的元数据。
        /// </summary>
        public static readonly PropertyInfo<ConditionalAppearance> DisplaySettingsProperty =
            RegisterProperty<ConditionalAppearance>(c => c.DisplaySettings, RelationshipTypes.Child);

        #endregion

        #endregion

        #region 获取视图类型

        /// <summary>
        /// 获取视图类型。
        /// </summary>
        public override Type ViewType
        {
            // The Name of this type becomes the local name of the root element that
            // GetViewXamlNode builds.
            get { return typeof(AlertAndEvent); }
        }

        #endregion

        #region 获取视图Xaml节点

        /// <summary>
        /// 获取视图Xaml节点。
        /// </summary>
        /// <returns>视图的Xaml节点</returns>
        protected override XElement GetViewXamlNode()
        {
            // The root element sits in the designer namespace, and that same namespace is declared
            // under the "fsSharps" prefix. Attributes that GetXamlAttributeName places in it are
            // therefore written with that prefix, while the default namespace is the standard WPF
            // presentation one.
            XNamespace pns = "http://schemas.vendor.example/xaml/presentation";
            return new XElement(
                pns + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.vendor.example/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        #endregion

        #region 创建并初始化实例对象

        /// <summary>
        /// 创建并初始化实例对象。
        /// </summary>
        /// <param name="componentId">产生该子对象的父对象标识</param>
        /// <returns>实例对象</returns>
        public static AlertAndEventInfo CreateAsChild(int componentId)
        {
            // CSLA's data portal builds the instance in child mode and passes the component id
            // along as the creation criteria.
            return DataPortal.CreateChild<AlertAndEventInfo>(componentId);
        }

        #endregion

        #region Child_Create

        /// <summary>
        /// 创建新的子对象时调用。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters run without CSLA's authorization, rule
            // and notification processing during setup. Normal checking returns when the using
            // block ends.
            using (BypassPropertyChecks)
            {
                NormalInfo = AlertAndEventNormalInfo.CreateAsChild();

                // The table child is created first and its colors are then overwritten, so these
                // defaults win over whatever TableDrawingInfo.CreateAsChild sets.
                TableDrawing = TableDrawingInfo.CreateAsChild();
                TableDrawing.TableBackgroundColor = "#FFFFFFFF";
                TableDrawing.TitleBackgroundColor = "#FFC0C0C0";
                TableDrawing.OutlineBorderColor = "#FF000000";
                TableDrawing.SplitlineColor = "#FF808080";

                QueryInfo = AlertAndEventQueryInfo.CreateAsChild();

                // This must run before the scroll bar check below, because Position resolves to
                // DisplaySettings.Position and would throw while DisplaySettings is still null.
                // The same false argument is passed in Child_Fetch.
                DisplaySettings = ConditionalAppearance.CreateAsChild(false);

                // This applies the minimum-size rule from OnChildChanged to a new object. With the
                // scroll bar on and a width of 17, the component cannot shrink below 17 by 17.
                if (NormalInfo.UseScrollBar)
                {
                    Position.MinWidth = NormalInfo.ScrollBarWidth;
                    Position.MinHeight = NormalInfo.ScrollBarWidth;
                }
            }

            // This runs after the bypass block has closed, so base initialization uses normal
            // property checks and finds all four children already in place.
            base.Child_Create();
        }

        #endregion

        #region 属性与UI控件属性关联

        #region AddUiPropertiesRelation

        /// <summary>
        /// 获取属性关联列表。
        /// </summary>
        /// <remarks>
        /// 调用该方法说明，此次调用是由"GraphicsPresenter"类型发起的，并且可能通过
        /// 调用新建类型对象的"AddUiPropertiesRelation"方法完成新类型对象的构建。
        /// 因此，当对该方法进行重写后，其他类型的对象，可以通过
        /// "AddUiPropertiesRelation"方法，构建出该对象。
        /// </remarks>
        protected override void AddUiPropertiesRelation(
            Collection<UIPropertyRelation> relations)
        {
            // 设置图形位置的属性关联
            relations.Add(new UIPropertyRelation(
                GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            // Each relation pairs a GraphicsPosition model property with a WPF property of the
            // view. These pairs are the ones that SetUIPropertyValue, GetUIPropertyValue and
            // GetXamlAttributeName intercept.
            relations.Add(new UIPropertyRelation(
                GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(
                GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(
                GraphicsPosition.YProperty, Canvas.TopProperty, true));

            //锁定图形
            relations.Add(new UIPropertyRelation(
                GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true)); //是否为只在设计状态使用的依赖属性

            // 调用基类方法，获取属性关联列表
            base.AddUiPropertiesRelation(relations);
        }

        #endregion

        #region SetUIPropertyValue

        /// <summary>
        /// 设置属性关联中的UI属性值。
        /// </summary>
        /// <param name="relation">属性关联</param>
        /// <param name="value">需要设置的值</param>
        /// <remarks>
        /// 当前数据类型的实例，可能被用在不同类型的组件视图中。在该方法中，可能
        /// 需要对属性值进行数据转换，但是基于扩展性的考虑，确保基类不会为具体的
        /// 组件类型执行不必要的属性转换。所以，当现有的数据类型定义不能满足需要，
        /// 或者需要执行特定的组件类型进行数据转换时，组件类型可以对该方法进行重
        /// 写，在重写方法中执行额外的数据处理。
        /// </remarks>
        public override void SetUIPropertyValue(
            UIPropertyRelation relation, object value)
        {
            // 针对图形位置属性的特殊处理
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                // The value goes to text and is parsed back, so a boxed 120.5 becomes "120.5" and
                // then 120.5 again. Parsing uses the current culture, and a null value throws
                // before anything is assigned.
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                // Returning here stops the base class from also handling the value, since the
                // geometry lives on DisplaySettings.Position.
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

            //设置"是否为只在设计状态使用的依赖属性"的值到模型的"锁定"属性
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // The lock relation is matched by its UI property and reaches this check because
                // its model property matches none of the four geometry checks above. bool.Parse
                // accepts "True" or "False" in any casing and throws on any other text.
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }

            // 执行默认的属性赋值操作
            base.SetUIPropertyValue(relation, value);
        }

        #endregion

        #region GetUIPropertyValue

        /// <summary>
        /// 获取属性关联中的UI属性值。
        /// </summary>
        /// <param name="relation">属性关联</param>
        /// <returns>获取的属性值</returns>
        /// <remarks>
        /// 当前数据类型的实例，可能被用在不同类型的组件视图中。在该方法中，可能
        /// 需要对属性值进行数据转换，但是基于扩展性的考虑，确保基类不会为具体的
        /// 组件类型执行不必要的属性转换。所以，当现有的数据类型定义不能满足需要，
        /// 或者需要执行特定的组件类型进行数据转换时，组件类型可以对该方法进行重
        /// 写，在重写方法中执行额外的数据处理。
        /// </remarks>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // This mirrors SetUIPropertyValue, so the four geometry values and the lock flag are
            // read from the same object they are written to.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
                return DisplaySettings.Position.Width;
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
                return DisplaySettings.Position.Height;
            if (relation.ModelProperty == GraphicsPosition.XProperty)
                return DisplaySettings.Position.X;
            if (relation.ModelProperty == GraphicsPosition.YProperty)
                return DisplaySettings.Position.Y;

            //将模型的"锁定"属性的值获取的"是否为只在设计状态使用的依赖属性"的值
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return DisplaySettings.Position.IsLocked;

            // Any other relation, including those added by base.AddUiPropertiesRelation, falls
            // through to the base class.
            return base.GetUIPropertyValue(relation);
        }

        #endregion

        #region GetXamlAttributeName

        /// <summary>
        /// 获取Xaml属性的名称。
        /// </summary>
        /// <param name="relation">属性关联</param>
        /// <remarks>
        /// 当前数据类型的实例，可能被用在不同类型的组件视图中。在该方法中，可能
        /// 需要对属性名进行转换，但是基于扩展性的考虑，确保基类不会为具体的组
        /// 件类型对属性名进行不必要的转换。 所以，当现有的数据类型定义不能满足
        /// 需要，或者需要执行特定的组件类型对属性名进行转换时，组件类型可以对该
        /// 方法进行重写，在重写方法中执行额外的属性名称转换。
        /// </remarks>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // 针对 是否为只在设计状态使用的依赖属性 的名称处理
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // The base name is moved into the designer namespace, so the lock attribute is
                // written under the prefix that GetViewXamlNode declares instead of as a plain
                // attribute.
                return XNamespace.Get("http://schemas.vendor.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }

            // 执行默认的属性名称操作
            return base.GetXamlAttributeName(relation);
        }

        #endregion

        #endregion

        #region 实现IGraphicsComponentModel接口
        #region Position
        
        /// <summary>
        /// 获取图形的位置信息。
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // This delegates to DisplaySettings, so it throws when that child is null, for example
            // after a Child_Fetch whose DTO carried no display settings.
            get { return DisplaySettings.Position; }
        }

        #endregion
        
        #endregion

        #region 实现IAlertAndEventModel接口
        #region NormalInfo

        /// <summary>
        /// 获取/设置报警与事件常规信息。
        /// </summary>
        IAlertAndEventNormalModel IAlertAndEventModel.NormalInfo
        {
            // The explicit interface members return the same child instances under their model
            // interfaces, and these members have no setter.
            get { return NormalInfo; }
        }

        #endregion

        #region QueryInfo

        /// <summary>
        /// 获取/设置报警与事件查询属性。
        /// </summary>
        IAlertAndEventQueryModel IAlertAndEventModel.QueryInfo
        {
            get { return QueryInfo; }
        }

        #endregion

        #region DisplaySettings

        /// <summary>
        /// 获取/设置带有条件的外观属性。
        /// </summary>
        IDisplaySettingsModel IAlertAndEventModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        #endregion

        #region TableDrawing

        /// <summary>
        /// 获取/设置表格绘制属性。
        /// </summary>
        ITableDrawingModel IAlertAndEventModel.TableDrawing
        {
            get { return TableDrawing; }
        }

        #endregion
        #endregion

        #region 更新属性

        #region UpdateDisplayName

        /// <summary>
        /// 更新组件的显示名称
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // The name starts with ComponentNameWithId, and when general settings exist it adds
            // the converted alarm category in brackets. A name N and category text T give "N:
            // [T]", and without general settings only N remains.
            StringBuilder sbName = new StringBuilder();
            sbName.Append(ComponentNameWithId);
            if (NormalInfo != null)
            {
                sbName.Append(": ");
                sbName.AppendFormat("[{0}]", ResourceEnumTextConverter.Instance.Convert(NormalInfo.AlarmCategory));
            }
            DisplayName = sbName.ToString();
        }

        #endregion

        #region UpdateIconKey

        /// <summary>
        /// 更新UI显示图标的Key
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            // The key is a constant, so the refresh that a category change triggers in
            // OnChildChanged always produces the same icon.
            string targetIconKey = "Icon.FenviDor.AlarmEvent";


            IconKey = targetIconKey;
        }

        #endregion
        #endregion

        #region IsPropertyEffective
        /// <summary>
        /// 属性是否生效
        /// </summary>
        /// <param name="property">属性信息</param>
        /// <returns>结果</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // NormalInfo must be set, because its category is read directly. Query settings apply
            // only to the two history categories, so Latest, for example, returns false here.
            if (property == QueryInfoProperty)
            {
                return NormalInfo.AlarmCategory == AlarmCategory.History || NormalInfo.AlarmCategory == AlarmCategory.HistoryWithStatistics;
            }
            if (property == TableDrawingProperty)
            {
                // Table settings apply to History, Latest, Statistics and HistoryWithStatistics,
                // and any other category returns false.
                return NormalInfo.AlarmCategory == AlarmCategory.History ||
                    NormalInfo.AlarmCategory == AlarmCategory.Latest ||
                     NormalInfo.AlarmCategory == AlarmCategory.Statistics
                     || NormalInfo.AlarmCategory ==
                     AlarmCategory.History || NormalInfo.AlarmCategory == AlarmCategory.HistoryWithStatistics;
            }
            // Every other property follows the base rule.
            return base.IsPropertyEffective(property);
        }
        #endregion

        #region 附加的事件处理逻辑

        #region OnChildChanged

        /// <summary>
        /// 子对象属性更改通知的处理方法。
        /// </summary>
        /// <param name="e">事件参数</param>

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handling runs first, before the name, icon, references and minimum size are
            // updated here.
            base.OnChildChanged(e);
            // A CSLA child-changed event can carry list-change data instead of a property change,
            // and such events skip all of the logic below.
            if (e.PropertyChangedArgs != null)
            {
                // A category change alters the display name text and decides whether the query and
                // table settings apply, so the name, icon and references are refreshed together.
                if (e.PropertyChangedArgs.PropertyName == AlertAndEventNormalInfo.AlarmCategoryProperty.Name)
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                    UpdateReferences();
                }

                //初始化或更新“AlertAndEventNormalInfo”有关组件展现向导展现的属性
                if (e.PropertyChangedArgs != null && NormalInfo != null && DisplaySettings != null)
                {
                    //初始化：初始化图形大小不小于滚动条的大小。
                    if (e.PropertyChangedArgs.PropertyName == AlertAndEventNormalInfo.UseScrollBarProperty.Name)
                    {
                        //新版本向导实例化组件时，首先创建组件在向导的侧边栏表示（调用了Attach方法）："e.PropertyChangedArgs"是null，不执行逻辑。
                        if (NormalInfo.UseScrollBar)
                        {
                            // Turning the scroll bar on sets both minimums to its width, so a
                            // width of 17 gives MinWidth = MinHeight = 17. Turning it off resets
                            // both minimums to 1.
                            Position.MinWidth = NormalInfo.ScrollBarWidth;
                            Position.MinHeight = NormalInfo.ScrollBarWidth;
                        }
                        else
                        {
                            Position.MinWidth = 1;
                            Position.MinHeight = 1;
                        }
                    }

                    // A width change while the scroll bar is off leaves the minimums unchanged.
                    // The new width takes effect only when UseScrollBar is turned on, through the
                    // branch above.
                    if (e.PropertyChangedArgs.PropertyName == AlertAndEventNormalInfo.ScrollBarWidthProperty.Name)
                    {
                        //新版本向导实例化组件时，首先创建组件在向导的侧边栏表示（调用了Attach方法）："e.PropertyChangedArgs"是null，不执行逻辑。
                        //只有使用滚动条时，设装饰器的最小值为滚动条宽度。
                        if (NormalInfo.UseScrollBar)
                        {
                            Position.MinWidth = NormalInfo.ScrollBarWidth;
                            Position.MinHeight = NormalInfo.ScrollBarWidth;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 复制并创建新的对象实例

        #region 从数据实体生成对象实例

        /// <summary>
        /// 从数据实体生成对象实例。
        /// </summary>
        /// <param name="alertAndEventInfoDto">数据实体实例</param>
        /// <returns>根据数据实体生成的对象实例</returns>
        public static AlertAndEventInfo FetchAsChild(AlertAndEventInfoDto alertAndEventInfoDto)
        {
            // This builds an instance in child mode from saved data, and the data portal sends the
            // DTO to the matching Child_Fetch.
            return DataPortal.FetchChild<AlertAndEventInfo>(alertAndEventInfoDto);
        }

        #endregion

        #region 从数据源提取已保存的数据

        /// <summary>
        /// 从数据源提取已保存的数据
        /// </summary>
        /// <param name="alertAndEventInfoDto">数据实体实例</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(AlertAndEventInfoDto alertAndEventInfoDto)
        {
            // A null DTO is rejected before any child is read.
            if (alertAndEventInfoDto == null)
            {
                throw new ArgumentNullException("alertAndEventInfoDto");
            }

            // Each part is loaded only if the DTO carries it, and a missing part leaves that
            // property null. The property checks are bypassed here in the same way as in
            // Child_Create.
            using (BypassPropertyChecks)
            {
                // 加载相关数据
                if (alertAndEventInfoDto.NormalInfo != null)
                {
                    NormalInfo = AlertAndEventNormalInfo.FetchAsChild(alertAndEventInfoDto.NormalInfo);
                }

                if (alertAndEventInfoDto.TableDrawing != null)
                {
                    TableDrawing = TableDrawingInfo.FetchAsChild(alertAndEventInfoDto.TableDrawing);
                }

                if (alertAndEventInfoDto.QueryInfo != null)
                {
                    QueryInfo = AlertAndEventQueryInfo.FetchAsChild(alertAndEventInfoDto.QueryInfo);
                }       
                if (alertAndEventInfoDto.DisplaySettings != null)
                {
                    // This passes the same false argument that Child_Create uses.
                    DisplaySettings = ConditionalAppearance.FetchAsChild(alertAndEventInfoDto.DisplaySettings, false);
                }
            }

            // 调用基类方法加载相关数据
            base.Child_Fetch(alertAndEventInfoDto);
        }

        #endregion

        #region 保存到数据源

        /// <summary>
        /// 保存到数据源
        /// </summary>
        /// <param name="alertAndEventInfoDto">数据实体实例</param>
        /// <returns>保存后的数据实例</returns>
        public AlertAndEventInfoDto Save(AlertAndEventInfoDto alertAndEventInfoDto)
        {
            // The method fills the caller's DTO and returns that same instance, so an existing DTO
            // is updated in place.
            if (alertAndEventInfoDto == null)
            {
                throw new ArgumentNullException("alertAndEventInfoDto");
            }

            //保存报警与事件常规信息的相关数据
            if (NormalInfo != null)
            {
                if (alertAndEventInfoDto.NormalInfo == null)
                {
                    // A missing DTO part is created on demand so the child has somewhere to write.
                    // When a child is null, its DTO part is left as it was, including any data it
                    // already held.
                    alertAndEventInfoDto.NormalInfo = new AlertAndEventNormalInfoDto();
                }

                NormalInfo.Save(alertAndEventInfoDto.NormalInfo);
            }

            //保存表格绘制属性的相关数据
            if (TableDrawing != null)
            {
                if (alertAndEventInfoDto.TableDrawing == null)
                {
                    alertAndEventInfoDto.TableDrawing = new TableDrawingInfoDto();
                }

                TableDrawing.Save(alertAndEventInfoDto.TableDrawing);
            }

            //保存报警与事件查询属性的相关数据
            if (QueryInfo != null)
            {
                if (alertAndEventInfoDto.QueryInfo == null)
                {
                    alertAndEventInfoDto.QueryInfo = new AlertAndEventQueryInfoDto();
                }

                QueryInfo.Save(alertAndEventInfoDto.QueryInfo);
            }

            //保存带有条件的外观属性的相关数据
            if (DisplaySettings != null)
            {
                if (alertAndEventInfoDto.DisplaySettings == null)
                {
                    alertAndEventInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                // DisplaySettings also carries the geometry, so this call is where the position
                // and lock state are written out.
                DisplaySettings.Save(alertAndEventInfoDto.DisplaySettings);
            }

            // 调用基类方法保存相关属性
            base.Save(alertAndEventInfoDto);

            // 保存自己
            return alertAndEventInfoDto;
        }

        #endregion

        #endregion
    }
}
