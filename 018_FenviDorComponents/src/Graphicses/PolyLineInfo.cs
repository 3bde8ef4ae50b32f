/*
 * Business object for a polyline graphic in the graphics designer. It holds a normal-info child
 * (position, rotation, arrow and border style), optional lamp, dynamic-graph and display-setting
 * children, and the points as one string. Child_Create and Child_Fetch build the object through
 * the CSLA data portal, and Save copies it back into a DTO. The UI-mapping overrides pair model
 * properties with view dependency properties and convert values in both directions. The XAML
 * overrides put the shape-specific attached properties in the designer shapes namespace. Changes
 * to position, rotation or the dynamic-graph address rebuild the display name and icon key.
 */
namespace FenviDor.Components.Graphicses
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml.Linq;
    using Torvoto.Obdetor.Commons.Windows;
    using FenviDor.GraphicsDesigner.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
    using Csla;
    using Csla.Core;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components.Graphicses;
    using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Components.Graphicses.Lamp;
    using FenviDor.Hmi.Components.Graphicses.PolyLine;
    using System.Collections.ObjectModel;

    /// <summary>
    /// 折线图形
    /// </summary>
    [Serializable]
    [ResourceKey("折线")]
    public class PolyLineInfo : VectorComponentBase<PolyLineInfo>, IGraphicsDashStylable, IPolyLineModel
    {
        /// <summary>
        /// XML namespace of the designer shape elements. GetViewXamlNode uses it for the root
        /// element, and GetXamlAttributeName uses it as the prefix for the shape-specific
        /// attributes.
        /// </summary>
        private static readonly XNamespace ShapesNamespace = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");

        #region property info

        /// <summary>
        /// 普通属性
        /// </summary>
        public static readonly PropertyInfo<PolyLineNormalInfo> NormalInfoProperty = RegisterProperty<PolyLineNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        /// <summary>
        /// 灯光属性
        /// </summary>
        public static readonly PropertyInfo<LampForUnClosedGraphInfo> LampInfoProperty = RegisterProperty<LampForUnClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.Child);

        /// <summary>
        /// 动态图形属性
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        /// <summary>
        /// 显示属性
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplayInfoProperty = RegisterProperty<DisplaySettingInfo>(c => c.DisplayInfo, RelationshipTypes.Child);

        /// <summary>
        /// 集合
        /// </summary>
        public static readonly PropertyInfo<string> PointCollectProperty = RegisterProperty<string>(c => c.PointCollect, RelationshipTypes.Child);

        /// <summary>
        /// Tells the shared component code that this object is a polyline.
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.PolyLine;
        #endregion

        #region 属性

        /// <summary>
        /// 普通属性
        /// </summary>
        public PolyLineNormalInfo NormalInfo
        {
            get { return this.GetProperty(NormalInfoProperty); }
            private set { this.SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// 灯光信息
        /// </summary>
        public ILampForUnClosedGraphModel Lamp => LampInfo;

        /// <summary>
        /// 动态图形信息
        /// </summary>
        public IDynamicGraphModel DynamicGraph => this.DynamicGraphInfo;
        /// <summary>
        /// Lamp, DynamicGraph and DisplaySetting return the same child instances as LampInfo,
        /// DynamicGraphInfo and DisplayInfo, typed as their model interfaces. They are null
        /// whenever the child was never created or fetched.
        /// </summary>
        public IDisplaySettingModel DisplaySetting => this.DisplayInfo;

        public LampForUnClosedGraphInfo LampInfo
        {
            get { return this.GetProperty(LampInfoProperty); }
            private set { this.SetProperty(LampInfoProperty, value); }
        }

        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return this.GetProperty(DynamicGraphInfoProperty); }
            private set { this.SetProperty(DynamicGraphInfoProperty, value); }
        }

        public DisplaySettingInfo DisplayInfo
        {
            get { return this.GetProperty(DisplayInfoProperty); }
            set { this.SetProperty(DisplayInfoProperty, value); }
        }

        /// <summary>
        /// Delegates to NormalInfo, so it fails if NormalInfo was not set. Child_Create always sets
        /// it; Child_Fetch sets it only when the DTO carries normal info.
        /// </summary>
        public override IEditableGraphicsPosition Position => this.NormalInfo.Position;

        /// <summary>
        /// 集合
        /// </summary>
        public String PointCollect
        {
            // Points of the polyline in string form. AddUiPropertiesRelation ties this value to
            // the view's point-collection string property.
            get { return this.GetProperty(PointCollectProperty); }
            set { this.SetProperty(PointCollectProperty, value); }
        }
        #endregion

        #region factory methods

        /// <summary>
        /// 作为子对象创建
        /// </summary>
        /// <param name="componentId">组件编号</param>
        /// <returns>折线图形</returns>
        public static PolyLineInfo CreateAsChild(int componentId)
        {
            // Runs Child_Create through the data portal. The component id is passed to the portal,
            // but Child_Create takes no parameter, so any use of the id happens outside the code
            // shown here.
            return DataPortal.CreateChild<PolyLineInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // Property checks are bypassed while the children are assigned, so the setters can
            // store values without running the usual checks.
            using (this.BypassPropertyChecks)
            {
                this.NormalInfo = PolyLineNormalInfo.CreateAsChild();
                // 在创建阶段将大小属性置为 NaN
                this.NormalInfo.Position.Width = double.NaN;
                this.NormalInfo.Position.Height = double.NaN;

                // Graph-library components get only the normal info. Lamp, dynamic graph and
                // display setting stay unset, which is why Save, UpdateDisplayNameCore and
                // OnChildChanged all check them for null.
                if (!IsGraphLibraryComponent)
                {
                    this.LampInfo = LampForUnClosedGraphInfo.CreateAsChild();
                    this.DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                    this.DisplayInfo = DisplaySettingInfo.CreateAsChild();
                }
            }

            // The base creation runs after the children exist, so it can already read Position
            // through NormalInfo.
            base.Child_Create();
        }

        /// <summary>
        /// 作为子对象获取
        /// </summary>
        /// <param name="polyLineInfoDto">折线数据</param>
        /// <returns>折线图形</returns>
        public static PolyLineInfo FetchAsChild(PolyLineInfoDto polyLineInfoDto)
        {
            // Runs Child_Fetch through the data portal with the DTO as its criteria.
            return DataPortal.FetchChild<PolyLineInfo>(polyLineInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(PolyLineInfoDto polyLineInfoDto)
        {
            // A null DTO is rejected before any child is touched.
            if (polyLineInfoDto == null)
            {
                throw new ArgumentNullException("polyLineInfoDto");
            }

            using (this.BypassPropertyChecks)
            {
                // Each child is fetched only when the DTO holds data for it. A missing DTO child
                // leaves that property unassigned, so a saved library component with no lamp info
                // reloads without one.
                if (polyLineInfoDto.NormalInfo != null)
                {
                    this.NormalInfo = PolyLineNormalInfo.FetchAsChild(polyLineInfoDto.NormalInfo);
                }

                if (polyLineInfoDto.LampInfo != null)
                {
                    this.LampInfo = LampForUnClosedGraphInfo.FetchAsChild(polyLineInfoDto.LampInfo);
                }

                if (polyLineInfoDto.DynamicGraphInfo != null)
                {
                    this.DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(polyLineInfoDto.DynamicGraphInfo);
                }

                if (polyLineInfoDto.DisplayInfo != null)
                {
                    this.DisplayInfo = DisplaySettingInfo.FetchAsChild(polyLineInfoDto.DisplayInfo);
                }

                // PointCollect is copied as-is, null included, because the string is not parsed
                // here.
                this.PointCollect = polyLineInfoDto.PointCollect;
            }

            // The base fetch runs last and receives the same DTO as the children.
            base.Child_Fetch(polyLineInfoDto);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="polyLineInfoDto">折线数据</param>
        /// <returns>折线数据</returns>
        public PolyLineInfoDto Save(PolyLineInfoDto polyLineInfoDto)
        {
            // The caller supplies the DTO, and this method fills it in place and returns the same
            // instance.
            if (polyLineInfoDto == null)
            {
                throw new ArgumentNullException("polyLineInfoDto");
            }

            // For each child present on the model, the matching DTO child is created if missing
            // and then filled. A model child that is null leaves the DTO's existing child
            // untouched instead of clearing it.
            if (this.NormalInfo != null)
            {
                if (polyLineInfoDto.NormalInfo == null)
                {
                    polyLineInfoDto.NormalInfo = new PolyLineNormalInfoDto();
                }
                this.NormalInfo.Save(polyLineInfoDto.NormalInfo);
            }

            if (this.LampInfo != null)
            {
                if (polyLineInfoDto.LampInfo == null)
                {
                    polyLineInfoDto.LampInfo = new LampForUnClosedGraphInfoDto();
                }
                this.LampInfo.Save(polyLineInfoDto.LampInfo);
            }

            if (this.DynamicGraphInfo != null)
            {
                if (polyLineInfoDto.DynamicGraphInfo == null)
                {
                    polyLineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                this.DynamicGraphInfo.Save(polyLineInfoDto.DynamicGraphInfo);
            }

            if (this.DisplayInfo != null)
            {
                if (polyLineInfoDto.DisplayInfo == null)
                {
                    polyLineInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                this.DisplayInfo.Save(polyLineInfoDto.DisplayInfo);
            }

            // The point string and the base fields are written after the children, and the filled
            // DTO is returned to the caller.
            polyLineInfoDto.PointCollect = this.PointCollect;
            base.Save(polyLineInfoDto);
            return polyLineInfoDto;
        }
        #endregion

        #region ui mappings

        /// <summary>
        /// Designer control type that renders this graphic. Its Name becomes the root element name
        /// in GetViewXamlNode.
        /// </summary>
        public override Type ViewType => typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.PolyLine);

        protected override XElement GetViewXamlNode()
        {
            // Builds an empty root element for the view. It declares the shapes namespace under
            // the fsSharps prefix and the WPF presentation namespace as the default, so the
            // attributes added later can resolve to either one.
            return new XElement(
                ShapesNamespace + this.ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", ShapesNamespace.NamespaceName),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Each relation pairs a model property with a view dependency property.
            // SetUIPropertyValue and GetUIPropertyValue dispatch on these same pairs, so any
            // relation added here needs a matching branch in both methods or it falls through to
            // the base class.
            relations.Add(new UIPropertyRelation(PointCollectProperty, PointsGraphicsBase.PointCollectionStringProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            // Arrow, dash-style and rotate relations target attached properties owned by the shape
            // types. GetXamlAttributeName writes these in the shapes namespace.
            relations.Add(new UIPropertyRelation(GraphicsArrow.UseArrowProperty, ShapeArrow.UseArrowProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsArrow.ArrowStyleProperty, ShapeArrow.ArrowStyleProperty, true));

            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.IsLineUsedProperty, ShapeDashStyle.IsLineUsedProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineColorProperty, ShapeDashStyle.LineColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineDashStyleProperty, ShapeDashStyle.LineDashStyleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineWidthProperty, ShapeDashStyle.LineWidthProperty, true));

            relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty, ShapeRotate.AngleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty, ShapeRotate.RotatePositionProperty, true));

            // The base relations are added after the polyline-specific ones.
            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, Object value)
        {
            // Every incoming value goes through ToString and is then parsed back to the model
            // type, so the parse culture and the enum names must match what the view produces. For
            // example, a width of 120.5 becomes "120.5" and then 120.5 again. Enum values are
            // parsed by name.
            if (relation.UIProperty == PointsGraphicsBase.PointCollectionStringProperty)
            {
                this.PointCollect = value.ToString();
            }
            // Position relations are matched on the model property and the remaining ones on the
            // UI property. The first branch that matches writes into NormalInfo and returns.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                this.NormalInfo.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                this.NormalInfo.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                this.NormalInfo.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                this.NormalInfo.Position.Y = double.Parse(value.ToString());
                return;
            }
            // Lock state, arrow, border style and rotation live on sub-objects of NormalInfo, so
            // each branch writes into the right nested object.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                this.NormalInfo.Position.IsLocked = Boolean.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeArrow.UseArrowProperty)
            {
                this.NormalInfo.GraphicsArrow.UseArrow = Boolean.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeArrow.ArrowStyleProperty)
            {
                this.NormalInfo.GraphicsArrow.ArrowStyle = (ArrowStyleType)Enum.Parse(typeof(ArrowStyleType), value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                this.NormalInfo.BorderStyle.IsLineUsed = Boolean.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                this.NormalInfo.BorderStyle.LineColor = value.ToString();
                return;
            }
            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                this.NormalInfo.BorderStyle.LineDashStyle = (DashStyleType)Enum.Parse(typeof(DashStyleType), value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                this.NormalInfo.BorderStyle.LineWidth = double.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                this.NormalInfo.Rotate.Angle = double.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                this.NormalInfo.Rotate.RotatePosition = (RotatePositionType)Enum.Parse(typeof(RotatePositionType), value.ToString());
                return;
            }
            // Relations not handled above go to the base implementation.
            base.SetUIPropertyValue(relation, value);
        }

        public override Object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirror of SetUIPropertyValue. The same relations are checked in the same order, but
            // here the typed model value is returned unconverted.
            if (relation.UIProperty == PointsGraphicsBase.PointCollectionStringProperty)
            {
                return this.PointCollect;
            }
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return this.NormalInfo.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return this.NormalInfo.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return this.NormalInfo.Position.X;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return this.NormalInfo.Position.Y;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return this.NormalInfo.Position.IsLocked;
            }
            if (relation.UIProperty == ShapeArrow.UseArrowProperty)
            {
                return this.NormalInfo.GraphicsArrow.UseArrow;
            }
            if (relation.UIProperty == ShapeArrow.ArrowStyleProperty)
            {
                return this.NormalInfo.GraphicsArrow.ArrowStyle;
            }
            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                return this.NormalInfo.BorderStyle.IsLineUsed;
            }
            if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                return this.NormalInfo.BorderStyle.LineColor;
            }
            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                return this.NormalInfo.BorderStyle.LineDashStyle;
            }
            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                return this.NormalInfo.BorderStyle.LineWidth;
            }
            if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                return this.NormalInfo.Rotate.Angle;
            }
            if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                return this.NormalInfo.Rotate.RotatePosition;
            }

            // Relations not handled above are answered by the base implementation.
            return base.GetUIPropertyValue(relation);
        }

        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // The design-time lock flag is written as an attribute in the shapes namespace. The
            // local name comes from the base implementation and only the namespace is added.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return ShapesNamespace + base.GetXamlAttributeName(relation).ToString();
            }
            // Attached properties owned by ShapeDashStyle, ShapeRotate or ShapeArrow also get the
            // shapes namespace. Any other attribute keeps the name the base builds.
            if (relation.UIProperty.OwnerType == typeof(ShapeDashStyle)
                || relation.UIProperty.OwnerType == typeof(ShapeRotate)
                || relation.UIProperty.OwnerType == typeof(ShapeArrow))
            {
                return ShapesNamespace + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }
        #endregion

        protected override void UpdateDisplayNameCore()
        {
            // Builds text of the form "name: [address,X,Y,Width,Height,Angle]". For example, with
            // X=10, Y=20, Width=100, Height=50, Angle=0 and dynamic graph off, the text after the
            // name is ": [10,20,100,50,0]".
            StringBuilder displayNameBuilder = new StringBuilder();
            displayNameBuilder.Append(this.ComponentNameWithId);
            displayNameBuilder.Append(": [");

            // The control address abbreviation, followed by a comma, is added only when a
            // dynamic-graph child exists and is switched on.
            if (this.DynamicGraphInfo != null && this.DynamicGraphInfo.UseDynamicGraph)
            {
                displayNameBuilder.AppendFormat("{0},", this.DynamicGraphInfo.ControlAddress.Abbreviation);
            }

            // The numbers and the closing bracket are appended only when NormalInfo exists. NaN
            // sizes from Child_Create are formatted as NaN.
            if (this.NormalInfo != null)
            {
                displayNameBuilder.AppendFormat("{0},{1},{2},{3},{4}]", this.NormalInfo.Position.X, this.NormalInfo.Position.Y, this.NormalInfo.Position.Width, this.NormalInfo.Position.Height, this.NormalInfo.Rotate.Angle);
            }

            this.DisplayName = displayNameBuilder.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handling runs first. After that, only the changes that feed the display
            // name or icon trigger a refresh.
            base.OnChildChanged(e);

            // A refresh happens when the changed child is the position, the rotation or the
            // control address. It also happens when the change event names the use-dynamic-graph,
            // control-address, position or rotate property, which covers replacing those children
            // as well as editing them.
            if (this.NormalInfo != null
                && (e.ChildObject == this.NormalInfo.Position
                || e.ChildObject == this.NormalInfo.Rotate
                || (this.DynamicGraphInfo != null && e.ChildObject == this.DynamicGraphInfo.ControlAddress)
                || (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name
                || e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name
                || e.PropertyChangedArgs.PropertyName == PolyLineNormalInfo.PositionProperty.Name
                || e.PropertyChangedArgs.PropertyName == PolyLineNormalInfo.RotateProperty.Name))))
            {
                //更新显示属性
                this.UpdateDisplayName();
                //更新图标
                this.UpdateIconKey();
            }
        }
        /// <summary>
        /// Gives callers of the dash-style interface the border style from NormalInfo, or null when
        /// NormalInfo is not set.
        /// </summary>
        GraphicsDashStyle IGraphicsDashStylable.DashStyle => NormalInfo?.BorderStyle;

        protected override void UpdateIconKeyCore()
        {
            string iconKey = string.Empty;
            // The icon key is the same for every polyline and depends on no state.
            iconKey = "Icon.FenviDor.PolyLine";
            this.IconKey = iconKey;
        }

        public override Rect GetBoundsRelativeToParentExcludeBorder()
        {
            // The position bounds and the drawing parameters derived from the rotation settings
            // are passed to a native routine. The returned rectangle is whatever that routine
            // computes from them.
            return NativeMethods.FGLGetDstRect(this.Position.GetBounds(), ComponentUtils.GetDrawPrm(this.NormalInfo.Rotate));
        }
    }
}
