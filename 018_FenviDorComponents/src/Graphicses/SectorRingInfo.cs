/*
 * Defines the sector-ring component as a CSLA business object that owns four child objects: normal
 * info, lamp, dynamic graph and display setting. An instance is either created empty through
 * CreateAsChild, which runs Child_Create, or loaded from a DTO through FetchAsChild, which runs
 * Child_Fetch. Save writes it back into a DTO. AddUiPropertiesRelation pairs model properties with
 * dependency properties of the designer shape. SetUIPropertyValue and GetUIPropertyValue route
 * each pair to a field under NormalInfo, and GetXamlAttributeName picks the namespace for attached
 * properties. Child change notifications refresh the display name and icon key, and NormalInfo
 * must be set before Position or the UI accessors are used.
 */
namespace FenviDor.Components.Graphicses
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    using Csla;
    using Csla.Core;

    using Torvoto.Obdetor.Commons;
    using Torvoto.Obdetor.Commons.Windows;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
    using FenviDor.Hmi.Components.Graphicses.SectorRing;

    /// <summary>
    /// 扇环
    /// </summary>
    [Serializable]
    [ResourceKey("扇环")]
    public partial class SectorRingInfo : 
        VectorComponentBase<SectorRingInfo>,
        IGraphicsFillable,
        IGraphicsDashStylable,
        ISectorRingModel
    {
        /// <summary>
        /// 组件类型
        /// </summary>
        public override Hmi.GraphicType GraphicType
        {
            get
            {
                // Every instance reports the same graphic type, whatever its child data.
                return Hmi.GraphicTypes.SectorRing;
            }
        }

        /// <summary>
        /// 普通信息
        /// </summary>
        public static readonly PropertyInfo<SectorRingNormalInfo> NormalInfoProperty =
            RegisterProperty<SectorRingNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);
        /// <summary>
        /// 普通信息
        /// </summary>
        public FenviDor.Components.Graphicses.SectorRingNormalInfo NormalInfo
        {
            get
            {
                // The property is registered with RelationshipTypes.Child, so the assigned
                // SectorRingNormalInfo becomes a CSLA child whose change notifications reach
                // OnChildChanged.
                return this.GetProperty(NormalInfoProperty);
            }
            set
            {
                // Replacing NormalInfo also replaces the object that Position, the fill and the
                // dash style read from.
                this.SetProperty(NormalInfoProperty, value);
            }
        }

        /// <summary>
        /// 灯
        /// </summary>
        public static readonly PropertyInfo<LampForClosedGraphInfo> LampInfoProperty =
            RegisterProperty<LampForClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.Child);
        /// <summary>
        /// 灯
        /// </summary>
        public LampForClosedGraphInfo LampInfo
        {
            get
            {
                return GetProperty(LampInfoProperty);
            }
            // The setter is private, so LampInfo is assigned only inside this class, in
            // Child_Create and Child_Fetch.
            private set
            {
                SetProperty(LampInfoProperty, value);
            }
        }

        /// <summary>
        /// 动态对象
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);
        /// <summary>
        /// 动态对象
        /// </summary>
        public DynamicGraphInfo DynamicGraphInfo
        {
            get
            {
                return GetProperty(DynamicGraphInfoProperty);
            }
            // A child relationship like NormalInfo, so changes inside it, such as its
            // ControlAddress, are reported to OnChildChanged.
            set
            {
                SetProperty(DynamicGraphInfoProperty, value);
            }
        }

        /// <summary>
        /// 显示设置
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplayInfoProperty =
            RegisterProperty<DisplaySettingInfo>(c => c.DisplayInfo, RelationshipTypes.Child);
        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingInfo DisplayInfo
        {
            get
            {
                return GetProperty(DisplayInfoProperty);
            }
            set
            {
                SetProperty(DisplayInfoProperty, value);
            }
        }

        /// <summary>
        /// 位置信息
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get
            {
                // Position is delegated to NormalInfo, so the bounds computation and the
                // X/Y/Width/Height relations all read and write this same object.
                return this.NormalInfo.Position;
            }
        }

        /// <summary>
        /// 视图模型
        /// </summary>
        public override Type ViewType
        {
            get
            {
                // GetViewXamlNode uses this type's Name as the XAML element name.
                return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.SectorRing);
            }
        }

        /// <summary>
        /// 获取视图的xaml所对应的Element
        /// </summary>
        protected override System.Xml.Linq.XElement GetViewXamlNode()
        {
            // Builds an empty root element named after the view type in the custom presentation
            // namespace. It declares that namespace under the fsSharps prefix and the standard WPF
            // presentation namespace as the default. No other attributes are added here.
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + this.ViewType.Name,
                    new XAttribute(XNamespace.Xmlns + "fsSharps",
                        "http://schemas.torvoto.com/xaml/presentation"), new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// 工厂方法（供父类使用）
        /// </summary>
        /// <param name="componentId">组件Id</param>
        /// <returns>返回一个新建的组件</returns>
        public static SectorRingInfo CreateAsChild(int componentId)
        {
            // CSLA's DataPortal.CreateChild creates a new instance and runs its child-create step,
            // with componentId passed as the create criteria.
            return DataPortal.CreateChild<SectorRingInfo>(componentId);
        }

        /// <summary>
        /// 创建新的对象时初始化
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the children be assigned without CSLA authorization and
            // business-rule checks while the object is still being built.
            using (BypassPropertyChecks)
            {
                // NormalInfo is created in every case, because Position, the fill, the dash style
                // and the UI accessors all depend on it.
                this.NormalInfo = SectorRingNormalInfo.CreateAsChild();
                //如果当前对象是组态库中的对象则不需要初始化控件外观控件设置
                if (!IsGraphLibraryComponent)
                {
                    // For a library component these three children stay null, so the Lamp,
                    // DynamicGraph and DisplaySetting accessors return null and Save leaves those
                    // DTO sections alone.
                    this.LampInfo = LampForClosedGraphInfo.CreateAsChild();
                    this.DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                    this.DisplayInfo = DisplaySettingInfo.CreateAsChild();
                }
            }
            // The base create step runs only after the children have been assigned.
            base.Child_Create();
        }

        /// <summary>
        /// 添加UI属性关系
        /// </summary>
        /// <param name="relations">关系集合</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Each relation pairs a model property with a UI dependency property. The start and
            // end angles map onto the ellipse base shape's angle properties, and Scale maps onto
            // the SectorRing shape's own Scale property.
            relations.Add(new UIPropertyRelation(GraphicsAngle.StartAngleProperty, EllipseGraphicsBase.StartAngleProperty));
            relations.Add(new UIPropertyRelation(GraphicsAngle.EndAngleProperty, EllipseGraphicsBase.EndAngleProperty));
            relations.Add(new UIPropertyRelation(SectorRingNormalInfo.ScaleProperty, FenviDor.GraphicsDesigner.Presentation.Shapes.SectorRing.ScaleProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            // X and Y map to the Canvas.Left and Canvas.Top attached properties. Like every
            // relation from here down, they pass true as the third argument, unlike the five
            // relations above.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            // These Shape* helper properties, and IsLocked above, are the ones
            // GetXamlAttributeName moves into the custom presentation namespace.
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.IsLineUsedProperty, ShapeDashStyle.IsLineUsedProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineColorProperty, ShapeDashStyle.LineColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineDashStyleProperty, ShapeDashStyle.LineDashStyleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineWidthProperty, ShapeDashStyle.LineWidthProperty, true));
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
            

            // The base class's relations are appended after this class's own, so they come later
            // in the collection.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// 设置UI属性值
        /// </summary>
        /// <param name="relation">属性关系</param>
        /// <param name="value">UI属性值</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, Object value)
        {
            // Each branch turns the incoming UI value into text with ToString and parses it into
            // the model type, so value must not be null. For example, a start angle of 45.5
            // becomes "45.5" and is stored as 45.5. double.Parse uses the current culture, and
            // text it cannot read throws FormatException.
            if (relation.UIProperty == EllipseGraphicsBase.StartAngleProperty)
            {
                this.NormalInfo.Angle.StartAngle = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == EllipseGraphicsBase.EndAngleProperty)
            {
                this.NormalInfo.Angle.EndAngle = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.SectorRing.ScaleProperty)
            {
                // Scale is parsed as an int, so text such as "1.5" throws FormatException instead
                // of being rounded.
                this.NormalInfo.Scale = int.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                this.NormalInfo.Position.Width = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                this.NormalInfo.Position.Height = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                this.NormalInfo.Position.X = Double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                this.NormalInfo.Position.Y = Double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                this.NormalInfo.Position.IsLocked = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                this.NormalInfo.BorderStyle.IsLineUsed = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                // Colors are stored as their text form with no parsing or validation here.
                this.NormalInfo.BorderStyle.LineColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                // Enum.Parse accepts a member name or its numeric text, and anything else throws
                // ArgumentException. The same holds for the rotate position, fill type, gradient
                // orientation and gradient type branches below.
                this.NormalInfo.BorderStyle.LineDashStyle = (DashStyleType)Enum.Parse(typeof(DashStyleType), value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                this.NormalInfo.BorderStyle.LineWidth = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                // The rotation angle set here is also what the bounds computation and the display
                // name use.
                this.NormalInfo.Rotate.Angle = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                this.NormalInfo.Rotate.RotatePosition = (RotatePositionType)Enum.Parse(typeof(RotatePositionType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.UseFillProperty)
            {
                this.NormalInfo.Fill.UseFill = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty)
            {
                this.NormalInfo.Fill.ForegroundFillColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty)
            {
                this.NormalInfo.Fill.BackgroundFillColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeFill.FillTypeProperty)
            {
                this.NormalInfo.Fill.FillType = (BackgroundFillType)Enum.Parse(typeof(BackgroundFillType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.GradientOrientationProperty)
            {
                this.NormalInfo.Fill.GradientOrientation = (GradientOrientationType)Enum.Parse(typeof(GradientOrientationType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.GradientTypeProperty)
            {
                this.NormalInfo.Fill.GradientType = (GradientType)Enum.Parse(typeof(GradientType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.TextureUriProperty)
            {
                // The texture reference is stored as plain text.
                this.NormalInfo.Fill.TextureUri = value.ToString();
            }
            else if (relation.UIProperty == ShapeShadow.UseShadowProperty)
            {
                this.NormalInfo.Shadow.UseShadow = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeShadow.ShadowColorProperty)
            {
                this.NormalInfo.Shadow.ShadowColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeShadow.ShadowXProperty)
            {
                // The shadow offsets are parsed as doubles like the other numeric fields.
                this.NormalInfo.Shadow.ShadowX = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeShadow.ShadowYProperty)
            {
                this.NormalInfo.Shadow.ShadowY = double.Parse(value.ToString());
            }
            else
            {
                // Relations that match none of the branches above are passed on to the base
                // implementation.
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// 获取UI属性值
        /// </summary>
        /// <param name="relation">属性关系</param>
        /// <returns>属性值</returns>
        public override Object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Mirrors SetUIPropertyValue with the same matching keys in the same order. It returns
            // the typed model value boxed as a double, int, bool, string or enum instead of text,
            // so a relation handled by one method is handled by the other.
            if (relation.UIProperty == EllipseGraphicsBase.StartAngleProperty)
            {
                return this.NormalInfo.Angle.StartAngle;
            }
            else if (relation.UIProperty == EllipseGraphicsBase.EndAngleProperty)
            {
                return this.NormalInfo.Angle.EndAngle;
            }
            else if (relation.UIProperty == FenviDor.GraphicsDesigner.Presentation.Shapes.SectorRing.ScaleProperty)
            {
                return this.NormalInfo.Scale;
            }
            else if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return this.NormalInfo.Position.Width;
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return this.NormalInfo.Position.Height;
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return this.NormalInfo.Position.X;
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return this.NormalInfo.Position.Y;
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return this.NormalInfo.Position.IsLocked;
            }
            else if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                return this.NormalInfo.BorderStyle.IsLineUsed;
            }
            else if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                return this.NormalInfo.BorderStyle.LineColor;
            }
            else if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                // The enum value is returned as is, not its name, even though SetUIPropertyValue
                // reads it back from text.
                return this.NormalInfo.BorderStyle.LineDashStyle;
            }
            else if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                return this.NormalInfo.BorderStyle.LineWidth;
            }
            else if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                return this.NormalInfo.Rotate.Angle;
            }
            else if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                return this.NormalInfo.Rotate.RotatePosition;
            }
            else if (relation.UIProperty == ShapeFill.UseFillProperty)
            {
                return this.NormalInfo.Fill.UseFill;
            }
            else if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty)
            {
                return this.NormalInfo.Fill.ForegroundFillColor;
            }
            else if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty)
            {
                return this.NormalInfo.Fill.BackgroundFillColor;
            }
            else if (relation.UIProperty == ShapeFill.FillTypeProperty)
            {
                return this.NormalInfo.Fill.FillType;
            }
            else if (relation.UIProperty == ShapeFill.GradientOrientationProperty)
            {
                return this.NormalInfo.Fill.GradientOrientation;
            }
            else if (relation.UIProperty == ShapeFill.GradientTypeProperty)
            {
                return this.NormalInfo.Fill.GradientType;
            }
            else if (relation.UIProperty == ShapeFill.TextureUriProperty)
            {
                return this.NormalInfo.Fill.TextureUri;
            }
            else if (relation.UIProperty == ShapeShadow.UseShadowProperty)
            {
                return this.NormalInfo.Shadow.UseShadow;
            }
            else if (relation.UIProperty == ShapeShadow.ShadowColorProperty)
            {
                return this.NormalInfo.Shadow.ShadowColor;
            }
            else if (relation.UIProperty == ShapeShadow.ShadowXProperty)
            {
                return this.NormalInfo.Shadow.ShadowX;
            }
            else if (relation.UIProperty == ShapeShadow.ShadowYProperty)
            {
                return this.NormalInfo.Shadow.ShadowY;
            }
            
            // Any relation not matched above is answered by the base implementation.
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// 获取属性的Xaml属性名
        /// </summary>
        /// <param name="relation">属性关系</param>
        /// <returns>Xaml属性名</returns>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // IsLocked is a design-time attached property, so the base name is used as a local
            // name under the custom presentation namespace.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            // Attached properties owned by the Shape* helper classes get the same custom-namespace
            // treatment.
            if (relation.UIProperty.OwnerType == typeof(ShapeDashStyle) ||
                       relation.UIProperty.OwnerType == typeof(ShapeRadius) ||
                       relation.UIProperty.OwnerType == typeof(ShapeRotate) ||
                       relation.UIProperty.OwnerType == typeof(ShapeFill) ||
                       relation.UIProperty.OwnerType == typeof(ShapeShadow))
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }

            // All other properties, including Width, Height, Canvas.Left and Canvas.Top, keep the
            // base name unchanged.
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// 更新显示名称的核心逻辑
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // Builds "<name>: [address,x,y,w,h,angle]". For example, with the dynamic graph on, an
            // address abbreviation of A, a position of 10,20,100,50 and an angle of 0, the result
            // is "<ComponentNameWithId>: [A,10,20,100,50,0]".
            System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();

            nameBuilder.Append(this.ComponentNameWithId);
            nameBuilder.Append(": [");

            if (DynamicGraphInfo != null && DynamicGraphInfo.UseDynamicGraph)
            {
                // The address appears only when a dynamic graph exists and is switched on. A
                // library component with no DynamicGraphInfo skips it.
                nameBuilder.AppendFormat("{0},", DynamicGraphInfo.ControlAddress.Abbreviation);
            }

            if (this.NormalInfo != null)
            {
                // Numbers are formatted by AppendFormat with the current culture.
                nameBuilder.AppendFormat("{0},{1},{2},{3},{4}]", this.NormalInfo.Position.X, this.NormalInfo.Position.Y, this.NormalInfo.Position.Width,
                        this.NormalInfo.Position.Height, this.NormalInfo.Rotate.Angle);
            }

            // This is the only place in this class that assigns DisplayName.
            this.DisplayName = nameBuilder.ToString();
        }

        /// <summary>
        /// 子对象改变事件
        /// </summary>
        /// <param name="e">子对象改变事件</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handling runs first. The name and icon are then refreshed only for changes
            // that can alter the display name: a change inside Position, Rotate or the
            // control-address object, or a property-changed event naming UseDynamicGraph,
            // ControlAddress, Position or Rotate.
            base.OnChildChanged(e);
            if (NormalInfo != null)
            {
                // Property names are compared as strings only, so a property with one of these
                // names on any child also triggers a refresh.
                if (e.ChildObject == this.NormalInfo.Position || e.ChildObject == NormalInfo.Rotate
                    || (DynamicGraphInfo != null && e.ChildObject == DynamicGraphInfo.ControlAddress) ||
                    (e.PropertyChangedArgs != null &&
                     (e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name || 
                      e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name || 
                      e.PropertyChangedArgs.PropertyName == SectorRingNormalInfo.PositionProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == SectorRingNormalInfo.RotateProperty.Name)))
                {
                    UpdateDisplayName();
                    // UpdateIconKeyCore sets a constant key, so this call produces the same key
                    // every time.
                    this.UpdateIconKey();
                }
            }
        }

        #region IGraphicsFillable
        GraphicsFill IGraphicsFillable.Fill
        {
            get
            {
                // This is an explicit interface implementation, so the fill is reachable only
                // through IGraphicsFillable. It returns null when NormalInfo is missing instead of
                // dereferencing it.
                if (NormalInfo != null)
                {
                    return NormalInfo.Fill;
                }
                return null;
            }
        }
        #endregion

        #region IGraphicsDashStylable
        GraphicsDashStyle IGraphicsDashStylable.DashStyle
        {
            get
            {
                // Same pattern as the fill: the border style is reachable only through
                // IGraphicsDashStylable and is null when NormalInfo is missing.
                if (NormalInfo != null)
                {
                    return NormalInfo.BorderStyle;
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 更新图标关键字的核心逻辑
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            string iconKey = string.Empty;

            // The key is fixed, so the empty initial value is always overwritten.
            iconKey = "Icon.FenviDor.SectorRing";

            this.IconKey = iconKey;
        }

        /// <summary>
        /// 获取子节点
        /// </summary>
        /// <param name="sectorRingInfoDto">Dto</param>
        /// <returns>扇环信息子对象</returns>
        public static SectorRingInfo FetchAsChild(SectorRingInfoDto sectorRingInfoDto)
        {
            // CSLA's DataPortal.FetchChild creates an instance and runs Child_Fetch with this DTO.
            // Child_Create does not run on this path.
            return DataPortal.FetchChild<SectorRingInfo>(sectorRingInfoDto);
        }

        /// <summary>
        /// 子节点——获取对象信息（供父对象调用）
        /// </summary>
        /// <param name="sectorRingInfoDto">Dto</param>
        [Obfuscation]
        private void Child_Fetch(SectorRingInfoDto sectorRingInfoDto)
        {
            // A null DTO is rejected before any child is assigned.
            if (sectorRingInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingInfoDto");
            }
            using (this.BypassPropertyChecks)
            {                
                // Each child is loaded only when the DTO carries that section. A missing section
                // leaves the child null, because no create step has filled it in.
                if (sectorRingInfoDto.NormalInfo != null)
                {
                    NormalInfo = SectorRingNormalInfo.FetchAsChild(sectorRingInfoDto.NormalInfo);
                }
                if (sectorRingInfoDto.LampInfo != null)
                {
                    LampInfo = LampForClosedGraphInfo.FetchAsChild(sectorRingInfoDto.LampInfo);
                }
                if (sectorRingInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(sectorRingInfoDto.DynamicGraphInfo);
                }
                if (sectorRingInfoDto.DisplayInfo != null)
                {
                    DisplayInfo = DisplaySettingInfo.FetchAsChild(sectorRingInfoDto.DisplayInfo);
                }
            }
            // The base fetch runs after the children are loaded and outside the bypass block.
            base.Child_Fetch(sectorRingInfoDto);
        }

        /// <summary>
        /// 保存当前对象到Dto
        /// </summary>
        /// <param name="sectorRingInfoDto">当前对象</param>
        /// <returns>保存后的ComponentDto</returns>
        public SectorRingInfoDto Save(SectorRingInfoDto sectorRingInfoDto)
        {
            if (sectorRingInfoDto == null)
            {
                throw new ArgumentNullException("sectorRingInfoDto");
            }

            // For each child that is present, the DTO section is created if absent and then filled
            // in place. A null child leaves any existing DTO section untouched.
            if (NormalInfo != null)
            {
                if (sectorRingInfoDto.NormalInfo == null)
                {
                    sectorRingInfoDto.NormalInfo = new SectorRingNormalInfoDto();
                }
                NormalInfo.Save(sectorRingInfoDto.NormalInfo);
            }
            if (LampInfo != null)
            {
                if (sectorRingInfoDto.LampInfo == null)
                {
                    sectorRingInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                LampInfo.Save(sectorRingInfoDto.LampInfo);
            }
            if (DynamicGraphInfo != null)
            {
                if (sectorRingInfoDto.DynamicGraphInfo == null)
                {
                    sectorRingInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(sectorRingInfoDto.DynamicGraphInfo);
            }
            if (DisplayInfo != null)
            {
                if (sectorRingInfoDto.DisplayInfo == null)
                {
                    sectorRingInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                DisplayInfo.Save(sectorRingInfoDto.DisplayInfo);
            }

            // The base save writes the shared component fields into the same DTO, and that same
            // instance is returned.
            base.Save(sectorRingInfoDto);

            return sectorRingInfoDto;
        }
    }
}
