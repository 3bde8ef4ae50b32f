/*
 * A pie chart component for the designer, built as a CSLA business object that owns five child
 * objects: normal settings, background and border, graph properties, dynamic graph info and
 * display settings. A new instance gets default children and a default size through Child_Create,
 * while FetchAsChild rebuilds it from a PieChartDto and Save writes every child back into that
 * DTO. At design time, the UI property relations tie the display-settings position to the WPF
 * view's size, canvas offset and lock flag. Get and SetUIPropertyValue carry values across and
 * keep the last known size so that resizing can shift the graph's points. Child changes keep the
 * channel/title collection, display name and icon in step with the settings.
 */
namespace FenviDor.Components.Parts.PieChartPart
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Xml.Linq;
    using Csla;
    using Csla.Core;
    using Torvoto.Annotations;
    using Torvoto.Obdetor.Commons.Windows;
    using ICSharpCode.Core;
    using GraphicsDesign;
    using Graphicses;
    using Hmi;
    using Hmi.Components;
    using Hmi.Components.Graphicses.DynamicGraph;
    using Hmi.Components.Parts.DisplaySettingsWithCondition;
    using Hmi.Components.Parts.PieChartPart;
    using GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// 饼形图
    /// </summary>
    [Serializable]
    [ResourceKey("HMI_Component_PieChart")]
    public class PieChartInfo : ComponentBase<PieChartInfo>, IPieChartModel
    {
        #region PieChart

        /// <summary>
        /// Registered as a child relationship, so CSLA folds the child's dirty and valid state into
        /// this object and raises ChildChanged, which OnChildChanged handles below.
        /// </summary>
        public static readonly PropertyInfo<PieChartNormalInfo> NormalSettingsProperty =
            RegisterProperty<PieChartNormalInfo>(c => c.NormalSettings, RelationshipTypes.Child);

        /// <summary>
        /// The setter is private, so the child object is only replaced during Child_Create and
        /// Child_Fetch; callers edit it in place.
        /// </summary>
        [NotNull]
        public PieChartNormalInfo NormalSettings
        {
            get { return GetProperty(NormalSettingsProperty); }
            private set { SetProperty(NormalSettingsProperty, value); }
        }

        public static readonly PropertyInfo<PieChartBackgroundAndBorderInfo> BackgroundAndBorderProperty =
            RegisterProperty<PieChartBackgroundAndBorderInfo>(c => c.BackgroundAndBorder, RelationshipTypes.Child);

        [NotNull]
        public PieChartBackgroundAndBorderInfo BackgroundAndBorder
        {
            get { return GetProperty(BackgroundAndBorderProperty); }
            private set { SetProperty(BackgroundAndBorderProperty, value); }
        }

        public static readonly PropertyInfo<PieChartGraphPropertyInfo> GraphPropertyProperty =
            RegisterProperty<PieChartGraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);

        [NotNull]
        public PieChartGraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        [NotNull]
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="componentId">构件 ID</param>
        /// <returns>构件</returns>
        public static PieChartInfo CreateAsChild(int componentId)
        {
            // Goes through the CSLA data portal rather than a constructor, so the object comes
            // back marked as a new child and Child_Create has already run.
            return DataPortal.CreateChild<PieChartInfo>(componentId);
        }

        /// <summary>
        /// 创建时
        /// </summary>
        protected override void Child_Create()
        {
            // Bypassing property checks lets the defaults be assigned without authorization and
            // rule checks or change notifications firing on a half-built object.
            using (BypassPropertyChecks)
            {
                NormalSettings = PieChartNormalInfo.CreateAsChild();
                BackgroundAndBorder = PieChartBackgroundAndBorderInfo.CreateAsChild();
                GraphProperty = PieChartGraphPropertyInfo.CreateAsChild();
                // One channel item (its name and title) a channel, as a change of the channel count gives them.
                GraphProperty.AdjustChannelAndTitleCollection(NormalSettings.ChannelNum);
                // Comes after NormalSettings and GraphProperty are both assigned, since the
                // adjustment above reads the channel count from one and resizes a collection in
                // the other.
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                DynamicGraphInfo.ComponentType = ComponentType.PieChart;
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                // Default design size of a fresh pie chart is 462 by 308; these values also seed
                // the size baseline used by SetUIPropertyValue once GetUIPropertyValue has read
                // them.
                DisplaySettings.Position.Width = 462d;
                DisplaySettings.Position.Height = 308d;
            }

            // The base create runs only after every child exists.
            base.Child_Create();
        }

        /// <summary>
        /// 作为子对象获取实例
        /// </summary>
        /// <param name="dto">数据 DTO</param>
        /// <returns>将要构造的实例</returns>
        public static PieChartInfo FetchAsChild(PieChartDto dto)
        {
            return DataPortal.FetchChild<PieChartInfo>(dto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch([NotNull] PieChartDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                // A child missing from the DTO is skipped, so the corresponding property keeps
                // whatever value it already had rather than being overwritten with null.
                if (dto.NormalSettings != null)
                {
                    NormalSettings = PieChartNormalInfo.FetchAsChild(dto.NormalSettings);
                }

                if (dto.BackgroundAndBorder != null)
                {
                    BackgroundAndBorder = PieChartBackgroundAndBorderInfo.FetchAsChild(dto.BackgroundAndBorder);
                }

                if (dto.GraphProperty != null)
                {
                    GraphProperty = PieChartGraphPropertyInfo.FetchAsChild(dto.GraphProperty);
                }

                if (dto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(dto.DynamicGraphInfo);
                }

                if (dto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dto.DisplaySettings, false);
                }
            }

            // Base fetch runs last, after all children are loaded from the DTO.
            base.Child_Fetch(dto);
        }

        /// <summary>
        /// 保存为 DTO
        /// </summary>
        /// <param name="dto">数据 DTO</param>
        /// <returns>数据 DTO</returns>
        public PieChartDto Save(PieChartDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // Each sub-DTO is reused if present and created only when null, so the caller's DTO is
            // filled in place and the same instance is returned.
            if (dto.NormalSettings == null)
            {
                dto.NormalSettings = new PieChartNormalDto();
            }

            NormalSettings.Save(dto.NormalSettings);
            if (dto.BackgroundAndBorder == null)
            {
                dto.BackgroundAndBorder = new PieChartBackgroundAndBorderDto();
            }

            BackgroundAndBorder.Save(dto.BackgroundAndBorder);
            if (dto.GraphProperty == null)
            {
                dto.GraphProperty = new PieChartGraphPropertyDto();
            }

            GraphProperty.Save(dto.GraphProperty);

            if (dto.DynamicGraphInfo == null)
            {
                dto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }

            DynamicGraphInfo.Save(dto.DynamicGraphInfo);
            if (dto.DisplaySettings == null)
            {
                dto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }

            DisplaySettings.Save(dto.DisplaySettings);
            // Base fields are written after the children, mirroring the order used in Child_Fetch.
            base.Save(dto);
            return dto;
        }

        #endregion PieChart

        #region Public Implementations

        /// <summary>
        /// 获取图形类型
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.PieChart; }
        }

        /// <summary>
        /// 获取可编辑的位置
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Delegates to the display-settings position, so designer moves and resizes land in
            // the same object that Save persists.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 获取关联的视图类型。
        /// </summary>
        public override Type ViewType
        {
            get { return typeof(GraphicsDesigner.Presentation.Shapes.PieChart); }
        }

        #endregion Public Implementations

        #region IPieChartModel

        /// <summary>
        /// Explicit interface members expose the children through their model interfaces while the
        /// public properties keep the concrete types.
        /// </summary>
        IPieChartNormalModel IPieChartModel.NormalSettings
        {
            get { return NormalSettings; }
        }

        IPieChartBackgroundAndBorderModel IPieChartModel.BackgroundAndBorder
        {
            get { return BackgroundAndBorder; }
        }

        IPieChartGraphPropertyModel IPieChartModel.GraphProperty
        {
            get { return GraphProperty; }
        }

        IDynamicGraphModel IPieChartModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        IDisplaySettingsWithConditionModel IPieChartModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        #endregion IPieChartModel

        #region CAB 设计时支持

        /// <summary>
        /// 获取视图 Xaml 根节点。
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            // Builds the root element of the view's XAML, named after the view type and placed in
            // the designer namespace under the fsSharps prefix, with the WPF presentation
            // namespace as the default xmlns.
            var xNamespace = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");
            return new XElement(
                xNamespace + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", xNamespace),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// 添加界面属性关系。
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to the element's size, and X and Y map to Canvas.Left and
            // Canvas.Top, so the model position follows the view's placement on the design canvas.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty,
                                                 System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty,
                                                 System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty,
                                                 System.Windows.Controls.Canvas.LeftProperty,
                                                 true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty,
                                                 System.Windows.Controls.Canvas.TopProperty,
                                                 true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                                                 DesignTimeProperties.IsLockedProperty,
                                                 true));
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Last width and height seen by GetUIPropertyValue or SetUIPropertyValue; a resize
        /// compares the new size against these to decide how far to move the graph points. Both
        /// start at 0 until one of those methods runs.
        /// </summary>
        private double Height { get; set; }

        private double Width { get; set; }

        private double PointY { get; set; }

        private double PointX { get; set; }

        /// <summary>
        /// 设置 UI 属性值。
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // A width change moves GraphProperty.PointY by a fixed step, not by the size
            // difference. The step is +5 when the chart grows, -5 when it shrinks and 0 when
            // unchanged, and the point is clamped at 0. For example, going from 462 to 500 moves
            // PointY from 10 to 15, and going from 462 to 400 moves it from 3 to 0. A negative
            // PointY is left untouched.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {

                DisplaySettings.Position.Width = double.Parse(value.ToString());
                if (this.GraphProperty.PointY >= 0)
                {
                    var m = Convert.ToInt32(DisplaySettings.Position.Width - this.Width);
                    if (DisplaySettings.Position.Width > this.Width)
                        m = 5;
                    else if (DisplaySettings.Position.Width < this.Width)
                        m = -5;
                    else
                        m = 0;
                    this.GraphProperty.PointY = this.GraphProperty.PointY+m;
                    if (this.GraphProperty.PointY < 0)
                        this.GraphProperty.PointY = 0;
                }
            }

            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                if (this.GraphProperty.PointX >= 0)
                {
                    // A height change moves PointX by the whole size difference, rounded by
                    // Convert.ToInt32, and clamps the result at 0. For example, going from 308 to
                    // 320.4 adds 12 to PointX. If no Get has run yet, the baseline is 0, so the
                    // full new height is added.
                    this.GraphProperty.PointX = this.GraphProperty.PointX + Convert.ToInt32(DisplaySettings.Position.Height - this.Height);
                    if (this.GraphProperty.PointX < 0)
                        this.GraphProperty.PointX = 0;
                }
            }

            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                // Position values arrive as objects from the view and are parsed through their
                // string form, so any value whose text is not a valid double throws here.
                DisplaySettings.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
            }

            else if (Equals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
                DisplaySettings.Position.IsLocked = Boolean.Parse(value.ToString());
            else

                base.SetUIPropertyValue(relation, value);
            // Runs after every branch, including X, Y, lock and base-handled properties, so the
            // size baseline always matches the current position before the next resize.
            Height = DisplaySettings.Position.Height;
            Width = DisplaySettings.Position.Width;
        }

        /// <summary>
        /// 获取 UI 属性值。
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Reading width or height also refreshes the size baseline, so the next
            // SetUIPropertyValue measures its change from the value the view last displayed.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                Width = DisplaySettings.Position.Width;
                return DisplaySettings.Position.Width;
            }

            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                Height = DisplaySettings.Position.Height;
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

            // The lock flag is matched by its UI property rather than its model property, the same
            // test used in SetUIPropertyValue and GetXamlAttributeName.
            if (Equals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
                return DisplaySettings.Position.IsLocked;

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// 指定属性用于序列化时的属性名称。
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the lock attribute is written under the designer namespace, because it is a
            // design-time property rather than a WPF one; all other attributes keep the base name.
            if (Equals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// 更新关联图标的键
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            // The icon key is fixed and does not depend on any setting.
            IconKey = "Icon.FenviDor.PieChart";
        }

        protected override void UpdateDisplayNameCore()
        {
            var temp = new System.Text.StringBuilder();
            if (NormalSettings != null)
            {
                // The read address's abbreviation is placed in brackets before the localized
                // component name. For example, abbreviation D100 with the resource resolving to
                // "Pie Chart" gives "[D100]Pie Chart". The name is left empty when NormalSettings
                // is null.
                temp.AppendFormat("[{1}]{0}", StringParser.Parse("${res:HMI_Component_PieChart}"), NormalSettings.ReadAddress.Abbreviation);
            }

            DisplayName = temp.ToString();
        }

        /// <summary>
        /// 处理子对象已更改。
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // PropertyChangedArgs can be null, for example when a child raises a collection
            // change, so the null-conditional check is needed. Only a ChannelNum change resizes
            // the channel/title collection, keeping one entry per channel.
            if (e.PropertyChangedArgs?.PropertyName == "ChannelNum")
            {
                GraphProperty.AdjustChannelAndTitleCollection(NormalSettings.ChannelNum);
            }

            // The display name and icon are rebuilt on every child change, because the read
            // address shown in the name can change inside NormalSettings.
            UpdateDisplayName();
            UpdateIconKey();
        }

        #endregion CAB 设计时支持
    }
}
