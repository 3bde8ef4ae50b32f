/*
 * Models an ellipse graphic as a CSLA child business object whose data is split into four child
 * parts: the normal geometry and styling, display settings, dynamic-graph settings and lamp
 * settings. Child_Create builds these parts and Child_Fetch loads them from an EllipseInfoDto.
 * Save writes them back into the same DTO shape. The UI relation list, SetUIPropertyValue and
 * GetUIPropertyValue move designer property values in and out of NormalInfo, and
 * GetXamlAttributeName decides how those values are named in the generated XAML. Child changes to
 * position, rotation or the control address recompute the display name and icon key.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using FenviDor.Hmi.Components.Graphicses;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 椭圆（提供静态和动态椭圆）
    /// </summary>
    [Serializable]
    [ResourceKey("椭圆")]
    public partial class EllipseInfo : VectorComponentBase<EllipseInfo>, IGraphicsFillable, IGraphicsDashStylable, IEllipseModel
    {
        /// <inheritdoc/>
        public override Hmi.GraphicType GraphicType
        {
            // Identifies this component to the host as an ellipse, independent of which optional
            // parts are present.
            get { return GraphicTypes.Ellipse; }
        }

        /// <summary>
        /// 正常部分信息
        /// </summary>
        public EllipseNormalInfo NormalInfo
        {
            // The value is held in a CSLA managed property registered as lazily loaded; it may be
            // null until Child_Create or Child_Fetch assigns it.
            get { return GetProperty(NormalInfoProperty); }
            // The setter is private, so the normal part is replaced only through creation or
            // fetching inside this class.
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <inheritdoc/>
        public override IEditableGraphicsPosition Position
        {
            // Position is not stored separately; it is the position object inside the normal part,
            // so moving the ellipse edits NormalInfo.
            get { return NormalInfo.Position; }
        }

        /// <summary>
        /// The explicit interface members return the same concrete child objects as the public
        /// properties, typed as their model interfaces.
        /// </summary>
        IDynamicGraphModel IEllipseModel.DynamicGraph { get { return DynamicGraph; } }

        IDisplaySettingModel IEllipseModel.DisplaySetting { get { return DisplaySetting; } }

        /// <summary>
        /// 显示设置信息。
        /// </summary>
        public DisplaySettingInfo DisplaySetting
        {
            get { return GetProperty(DisplaySettingProperty); }
            // Unlike the other three parts, display settings have a public setter, so outside code
            // can swap the whole settings object.
            set { SetProperty(DisplaySettingProperty, value); }
        }

        /// <inheritdoc/>
        public global::FenviDor.Hmi.Components.Graphicses.Ellipse.IEllipseNormalModel Normal { get { return this.NormalInfo; } }

        /// <inheritdoc/>
        public global::FenviDor.Hmi.Components.Graphicses.LampForClosedGraph.ILampForClosedGraphModel Lamp { get { return this.LampInfo; } }

        /// <summary>
        /// 动态椭圆设置信息。
        /// </summary>
        public DynamicGraphInfo DynamicGraph
        {
            get { return GetProperty(DynamicGraphProperty); }
            private set { SetProperty(DynamicGraphProperty, value); }
        }

        /// <summary>
        /// 指灯设置信息
        /// </summary>
        public LampForClosedGraphInfo LampInfo
        {
            get { return GetProperty(LampInfoProperty); }
            private set { SetProperty(LampInfoProperty, value); }
        }

        /// <inheritdoc/>
        public override Type ViewType { get { return typeof(Ellipse); } }

        /// <inheritdoc/>
        protected override XElement GetViewXamlNode()
        {
            // Root element of the view XAML; the designer namespace here must match the one used
            // in GetXamlAttributeName so that qualified attributes share the declared prefix.
            var ns = XNamespace.Get("http://schemas.designer.example/xaml/presentation");

            // The element is named after ViewType, so the root becomes an Ellipse element; it
            // declares the fsSharps prefix for the designer namespace and the WPF presentation
            // namespace as default.
            return new XElement(
                ns + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.designer.example/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// 创建子级数据对象。
        /// </summary>
        /// <param name="componentId">组件唯一标识
        ///                                     <para>
        ///                                     <see cref="FenviDor.Components.ComponentInfo.ComponentId"/>
        ///                                     </para>
        ///                                 </param>
        /// <returns><see cref="EllipseInfo"/></returns>
        public static EllipseInfo CreateAsChild(int componentId) { return Csla.DataPortal.CreateChild<EllipseInfo>(componentId); }

        /// <inheritdoc/>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign children without running CSLA
            // rule and authorization checks during initial construction.
            using (BypassPropertyChecks)
            {
                // The normal part is always created, because position, styling and bounds all read
                // from it.
                this.NormalInfo = EllipseNormalInfo.CreateAsChild();
                // Graph-library components get only the normal part; display, dynamic-graph and
                // lamp settings stay null, which is why later members test those parts for null.
                if (!base.IsGraphLibraryComponent)
                {
                    this.DisplaySetting = DisplaySettingInfo.CreateAsChild();
                    this.DynamicGraph = DynamicGraphInfo.CreateAsChild();
                    this.LampInfo = LampForClosedGraphInfo.CreateAsChild();
                }
            }
            // The base creation runs after the children exist.
            base.Child_Create();
        }

        /// <inheritdoc/>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // 位置
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            // Each relation pairs a model property with the WPF or designer property it drives;
            // SetUIPropertyValue and GetUIPropertyValue below must handle the same pairs or the
            // calls fall through to the base.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            // 正常
            relations.Add(new UIPropertyRelation(EllipseNormalInfo.EllipseTypeProperty, Ellipse.EllipseTypeProperty));
            // Border, rotation, fill and shadow relations target properties owned by the Shape*
            // helper types, which GetXamlAttributeName writes into the designer namespace.
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.IsLineUsedProperty, ShapeDashStyle.IsLineUsedProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineColorProperty, ShapeDashStyle.LineColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineDashStyleProperty, ShapeDashStyle.LineDashStyleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineWidthProperty, ShapeDashStyle.LineWidthProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty, ShapeRotate.AngleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty, ShapeRotate.RotatePositionProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.UseFillProperty, ShapeFill.UseFillProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.ForegroundFillColorProperty, ShapeFill.ForegroundFillColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.BackgroundFillColorProperty, ShapeFill.BackgroundFillColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.FillTypeProperty, ShapeFill.FillTypeProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientOrientationProperty, ShapeFill.GradientOrientationProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientTypeProperty, ShapeFill.GradientTypeProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.TextureUriProperty, ShapeFill.TextureUriProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.UseShadowProperty, ShapeShadow.UseShadowProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowColorProperty, ShapeShadow.ShadowColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowXProperty, ShapeShadow.ShadowXProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowYProperty, ShapeShadow.ShadowYProperty, true));

            // Base relations are appended after the ellipse-specific ones.
            base.AddUiPropertiesRelation(relations);
        }

        /// <inheritdoc/>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Position entries are matched by model property, the rest by UI property. Each value
            // goes through ToString and is parsed into the target type, so a boxed double 120.5
            // becomes "120.5" and sets Width to 120.5. Double.Parse and Boolean.Parse throw
            // FormatException on text they cannot read, and null value throws before parsing.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty) { this.NormalInfo.Position.Width = Double.Parse(value.ToString()); return; }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty) { this.NormalInfo.Position.Height = Double.Parse(value.ToString()); return; }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty) { this.NormalInfo.Position.X = Double.Parse(value.ToString()); return; }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty) { this.NormalInfo.Position.Y = Double.Parse(value.ToString()); return; }
            // Lock state is matched on the UI property instead of the model property; its value is
            // parsed from "True"/"False" text.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty) { this.NormalInfo.Position.IsLocked = Boolean.Parse(value.ToString()); return; }

            // Enum values are parsed by member name from the string form, so the UI must supply a
            // name or numeric text that Enum.Parse accepts, otherwise it throws ArgumentException.
            if (relation.UIProperty == Ellipse.EllipseTypeProperty) { this.NormalInfo.EllipseType = (FenviDor.Hmi.Components.Graphicses.EllipseType)Enum.Parse(typeof(FenviDor.Hmi.Components.Graphicses.EllipseType), value.ToString()); return; }
            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty) { this.NormalInfo.BorderStyle.IsLineUsed = Boolean.Parse(value.ToString()); return; }
            // Colors and the texture URI are stored as the raw string form of the incoming value
            // without validation.
            if (relation.UIProperty == ShapeDashStyle.LineColorProperty) { this.NormalInfo.BorderStyle.LineColor = value.ToString(); return; }
            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty) { this.NormalInfo.BorderStyle.LineDashStyle = (DashStyleType)Enum.Parse(typeof(DashStyleType), value.ToString()); return; }
            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty) { this.NormalInfo.BorderStyle.LineWidth = Double.Parse(value.ToString()); return; }
            if (relation.UIProperty == ShapeRotate.AngleProperty) { this.NormalInfo.Rotate.Angle = Double.Parse(value.ToString()); return; }
            if (relation.UIProperty == ShapeRotate.RotatePositionProperty) { this.NormalInfo.Rotate.RotatePosition = (RotatePositionType)Enum.Parse(typeof(RotatePositionType), value.ToString()); return; }
            if (relation.UIProperty == ShapeFill.UseFillProperty) { this.NormalInfo.Fill.UseFill = Boolean.Parse(value.ToString()); return; }
            if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty) { this.NormalInfo.Fill.ForegroundFillColor = value.ToString(); return; }
            if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty) { this.NormalInfo.Fill.BackgroundFillColor = value.ToString(); return; }
            if (relation.UIProperty == ShapeFill.FillTypeProperty) { this.NormalInfo.Fill.FillType = (BackgroundFillType)Enum.Parse(typeof(BackgroundFillType), value.ToString()); return; }
            if (relation.UIProperty == ShapeFill.GradientOrientationProperty) { this.NormalInfo.Fill.GradientOrientation = (GradientOrientationType)Enum.Parse(typeof(GradientOrientationType), value.ToString()); return; }
            if (relation.UIProperty == ShapeFill.GradientTypeProperty) { this.NormalInfo.Fill.GradientType = (GradientType)Enum.Parse(typeof(GradientType), value.ToString()); return; }
            if (relation.UIProperty == ShapeFill.TextureUriProperty) { this.NormalInfo.Fill.TextureUri = value.ToString(); return; }
            if (relation.UIProperty == ShapeShadow.UseShadowProperty) { this.NormalInfo.Shadow.UseShadow = Boolean.Parse(value.ToString()); return; }
            if (relation.UIProperty == ShapeShadow.ShadowColorProperty) { this.NormalInfo.Shadow.ShadowColor = value.ToString(); return; }
            if (relation.UIProperty == ShapeShadow.ShadowXProperty) { this.NormalInfo.Shadow.ShadowX = Double.Parse(value.ToString()); return; }
            if (relation.UIProperty == ShapeShadow.ShadowYProperty) { this.NormalInfo.Shadow.ShadowY = Double.Parse(value.ToString()); return; }

            // Relations not matched above are handled by the base implementation.
            base.SetUIPropertyValue(relation, value);
        }

        /// <inheritdoc/>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue: the same relations are tested in the same order and the
            // stored typed value is returned boxed, not as text.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty) { return this.NormalInfo.Position.Width; }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty) { return this.NormalInfo.Position.Height; }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty) { return this.NormalInfo.Position.X; }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty) { return this.NormalInfo.Position.Y; }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty) { return this.NormalInfo.Position.IsLocked; }

            if (relation.UIProperty == Ellipse.EllipseTypeProperty) { return this.NormalInfo.EllipseType; }
            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty) { return this.NormalInfo.BorderStyle.IsLineUsed; }
            if (relation.UIProperty == ShapeDashStyle.LineColorProperty) { return this.NormalInfo.BorderStyle.LineColor; }
            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty) { return this.NormalInfo.BorderStyle.LineDashStyle; }
            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty) { return this.NormalInfo.BorderStyle.LineWidth; }
            if (relation.UIProperty == ShapeRotate.AngleProperty) { return this.NormalInfo.Rotate.Angle; }
            if (relation.UIProperty == ShapeRotate.RotatePositionProperty) { return this.NormalInfo.Rotate.RotatePosition; }
            if (relation.UIProperty == ShapeFill.UseFillProperty) { return this.NormalInfo.Fill.UseFill; }
            if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty) { return this.NormalInfo.Fill.ForegroundFillColor; }
            if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty) { return this.NormalInfo.Fill.BackgroundFillColor; }
            if (relation.UIProperty == ShapeFill.FillTypeProperty) { return this.NormalInfo.Fill.FillType; }
            if (relation.UIProperty == ShapeFill.GradientOrientationProperty) { return this.NormalInfo.Fill.GradientOrientation; }
            if (relation.UIProperty == ShapeFill.GradientTypeProperty) { return this.NormalInfo.Fill.GradientType; }
            if (relation.UIProperty == ShapeFill.TextureUriProperty) { return this.NormalInfo.Fill.TextureUri; }
            if (relation.UIProperty == ShapeShadow.UseShadowProperty) { return this.NormalInfo.Shadow.UseShadow; }
            if (relation.UIProperty == ShapeShadow.ShadowColorProperty) { return this.NormalInfo.Shadow.ShadowColor; }
            if (relation.UIProperty == ShapeShadow.ShadowXProperty) { return this.NormalInfo.Shadow.ShadowX; }
            if (relation.UIProperty == ShapeShadow.ShadowYProperty) { return this.NormalInfo.Shadow.ShadowY; }
            // Any other relation is resolved by the base class.
            return base.GetUIPropertyValue(relation);
        }

        /// <inheritdoc/>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // The lock flag is written as an attribute in the designer namespace, using the base's
            // name as the local part, so it serializes under the prefix declared on the root
            // element.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.designer.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            
            // Every property owned by a Shape* helper type is treated the same way, including
            // ShapeRadius, which this class itself registers no relation for.
            if (relation.UIProperty.OwnerType == typeof(ShapeDashStyle) ||
                relation.UIProperty.OwnerType == typeof(ShapeRadius) ||
                relation.UIProperty.OwnerType == typeof(ShapeRotate) ||
                relation.UIProperty.OwnerType == typeof(ShapeFill) ||
                relation.UIProperty.OwnerType == typeof(ShapeShadow))
            {
                return XNamespace.Get("http://schemas.designer.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            // All other attributes keep the name chosen by the base.
            return base.GetXamlAttributeName(relation);
        }

        /// <inheritdoc/>
        protected override void UpdateDisplayNameCore()
        {
            // Display name is the component name with id followed by a bracketed list, e.g. with a
            // dynamic graph on address abbreviation A1 and position 10,20 size 50x30 at angle 0 it
            // reads "<name>: [A1,10,20,50,30,0]".
            var builder = new StringBuilder();
            builder.Append(this.ComponentNameWithId);
            builder.Append(": [");

            // The control address appears only when a dynamic graph exists and is switched on;
            // graph-library ellipses have no dynamic graph and skip it.
            if (this.DynamicGraph != null && this.DynamicGraph.UseDynamicGraph)
            {
                builder.AppendFormat("{0},", this.DynamicGraph.ControlAddress.Abbreviation);
            }

            if (this.NormalInfo != null)
            {
                // Values are formatted with the current culture, so decimal separators in the name
                // follow the user's locale.
                builder.AppendFormat("{0},{1},{2},{3},{4}]", this.NormalInfo.Position.X, this.NormalInfo.Position.Y, this.NormalInfo.Position.Width, this.NormalInfo.Position.Height, this.NormalInfo.Rotate.Angle);
            }

            this.DisplayName = builder.ToString();
        }

        /// <inheritdoc/>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            // Base handling runs first so its own change tracking is done before the name is
            // rebuilt.
            base.OnChildChanged(e);

            if (this.NormalInfo != null)
            {
                // Refreshes when the changed child is the position, the rotation or the control
                // address object, or when the change names one of the four listed properties,
                // which covers whole child objects being replaced. The names are compared as
                // strings, so any child property with the same name also triggers a refresh.
                if (e.ChildObject == NormalInfo.Position || e.ChildObject == NormalInfo.Rotate ||
                    (this.DynamicGraph != null && e.ChildObject == DynamicGraph.ControlAddress) ||
                    (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name || e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == EllipseNormalInfo.PositionProperty.Name || e.PropertyChangedArgs.PropertyName == EllipseNormalInfo.RotateProperty.Name)))
                {
                    this.UpdateDisplayName();
                    // The icon key is refreshed alongside the display name.
                    base.UpdateIconKey();
                }
            }
        }

        GraphicsFill IGraphicsFillable.Fill
        {
            // Fill and border style come from the normal part and are null when it has not been
            // created or fetched.
            get { return this.NormalInfo == null ? null : this.NormalInfo.Fill; }
        }

        GraphicsDashStyle IGraphicsDashStylable.DashStyle
        {
            get { return this.NormalInfo == null ? null : this.NormalInfo.BorderStyle; }
        }

        /// <inheritdoc/>
        protected override void UpdateIconKeyCore()
        {
            // The icon key is the same constant for every ellipse, whatever its fill or dynamic
            // state.
            string iconKey = string.Empty;

            iconKey = "Icon.FenviDor.Ellipse";
            this.IconKey = iconKey;
        }

        /// <summary>
        /// 从数据传输对象获取子级数据对象。
        /// </summary>
        /// <param name="ellipseInfoDto">椭圆数据传输对象</param>
        /// <returns><see cref="EllipseInfo"/></returns>
        public static EllipseInfo FetchAsChild(EllipseInfoDto ellipseInfoDto) { return Csla.DataPortal.FetchChild<EllipseInfo>(ellipseInfoDto); }

        [Obfuscation]
        private void Child_Fetch(EllipseInfoDto ellipseInfoDto)
        {
            // A null DTO is rejected before any state is touched.
            if (ellipseInfoDto == null)
            {
                throw new ArgumentNullException("ellipseInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // Each part is fetched only when the DTO carries it; a missing part is left as is,
                // so unlike Child_Create fetching does not fill in default children.
                if (ellipseInfoDto.NormalInfo != null)
                {
                    this.NormalInfo = EllipseNormalInfo.FetchAsChild(ellipseInfoDto.NormalInfo);
                }

                if (ellipseInfoDto.DisplaySetting != null)
                {
                    this.DisplaySetting = DisplaySettingInfo.FetchAsChild(ellipseInfoDto.DisplaySetting);
                }

                if (ellipseInfoDto.DynamicGraph != null)
                {
                    this.DynamicGraph = DynamicGraphInfo.FetchAsChild(ellipseInfoDto.DynamicGraph);
                }

                if (ellipseInfoDto.LampInfo != null)
                {
                    this.LampInfo = LampForClosedGraphInfo.FetchAsChild(ellipseInfoDto.LampInfo);
                }
            }
            // The base loads its shared fields from the same DTO after the children are in place.
            base.Child_Fetch(ellipseInfoDto);
        }

        /// <summary>
        /// 保存到数据传输对象。
        /// </summary>
        /// <param name="ellipseInfoDto">椭圆数据传输对象</param>
        /// <returns><see cref="EllipseInfoDto"/></returns>
        public EllipseInfoDto Save(EllipseInfoDto ellipseInfoDto)
        {
            // Save fills the caller's DTO in place rather than building a new one.
            if (ellipseInfoDto == null)
            {
                throw new ArgumentNullException("ellipseInfoDto");
            }

            if (this.NormalInfo != null)
            {
                // A sub-DTO is created only when missing; an existing one is reused and
                // overwritten by the child's Save.
                if (ellipseInfoDto.NormalInfo == null)
                {
                    ellipseInfoDto.NormalInfo = new EllipseNormalInfoDto();
                }
                this.NormalInfo.Save(ellipseInfoDto.NormalInfo);
            }

            // When a part is null, its entry in the DTO is left unchanged, so it keeps whatever
            // the caller put there, typically null for graph-library components.
            if (this.DisplaySetting != null)
            {
                if (ellipseInfoDto.DisplaySetting == null)
                {
                    ellipseInfoDto.DisplaySetting = new DisplaySettingInfoDto();
                }
                this.DisplaySetting.Save(ellipseInfoDto.DisplaySetting);
            }

            if (this.DynamicGraph != null)
            {
                if (ellipseInfoDto.DynamicGraph == null)
                {
                    ellipseInfoDto.DynamicGraph = new DynamicGraphInfoDto();
                }
                this.DynamicGraph.Save(ellipseInfoDto.DynamicGraph);
            }

            if (this.LampInfo != null)
            {
                if (ellipseInfoDto.LampInfo == null)
                {
                    ellipseInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                this.LampInfo.Save(ellipseInfoDto.LampInfo);
            }

            // Common component fields are written last by the base, and the same DTO instance is
            // returned so calls can be chained.
            base.Save(ellipseInfoDto);
            return ellipseInfoDto;
        }

        /// <inheritdoc/>
        public override Rect GetBoundsRelativeToParentExcludeBorder()
        {
            // Bounds come from the unrotated position rectangle and the drawing parameters built
            // from the rotation, passed to the native FGLGetDstRect routine that computes the
            // resulting rectangle.
            return NativeMethods.FGLGetDstRect(this.Position.GetBounds(), ComponentUtils.GetDrawPrm(this.NormalInfo.Rotate));
        }
    }
}
