/*
 * Models a rectangle shape in the graphics designer as a CSLA child business object that owns four
 * child objects: normal shape settings, lamp data, dynamic-graph data and display settings.
 * Child_Create or Child_Fetch, reached through CreateAsChild or FetchAsChild, builds those
 * children, and Save writes them back into a RectangleInfoDto. AddUiPropertiesRelation pairs model
 * properties with properties of the WPF Rectangle view. SetUIPropertyValue and GetUIPropertyValue
 * use those pairs to move values between the view and NormalInfo, and GetXamlAttributeName picks
 * the XML namespace each paired attribute is written under. Changes to position, rotation or the
 * dynamic-graph control address rebuild the display name, which lists the coordinates, size and
 * angle.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using Torvoto.Obdetor.Commons.Windows;
using Rectangle = FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 矩形。
    /// </summary>
    [Serializable]
    [ResourceKey("矩形")]
    public class RectangleInfo : VectorComponentBase<RectangleInfo>, IGraphicsFillable, IGraphicsDashStylable, IRectangleModel
    {
        #region 容器属性定义
        /// <summary>
        /// 普通属性的属性。
        /// </summary>
        public static readonly PropertyInfo<RectangleNormalInfo> NormalInfoProperty =
            RegisterProperty<RectangleNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        /// <summary>
        /// 点灯静态数据的属性。
        /// </summary>
        public static readonly PropertyInfo<LampForClosedGraphInfo> LampInfoProperty =
            RegisterProperty<LampForClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.Child);

        /// <summary>
        /// 动态数据的属性。
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        /// <summary>
        /// 显示设定的属性。
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplayInfoProperty =
            RegisterProperty<DisplaySettingInfo>(c => c.DisplayInfo, RelationshipTypes.Child);
        #endregion

        #region 容器属性
        /// <summary>
        /// 普通属性。
        /// </summary>
        public RectangleNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            // The setter is private, so the child is replaced only inside this class, by
            // Child_Create or Child_Fetch; callers change its contents instead.
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// 点灯静态数据。
        /// </summary>
        public LampForClosedGraphInfo LampInfo
        {
            get { return GetProperty(LampInfoProperty); }
            // Stays null for a graph library component, because Child_Create skips it, and also
            // when a fetched DTO carries no lamp data.
            private set { SetProperty(LampInfoProperty, value); }
        }

        /// <summary>
        /// 动态数据。
        /// </summary>
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            // Like LampInfo, this can be null for library components or DTOs without dynamic data,
            // which is why UpdateDisplayNameCore and OnChildChanged test it before use.
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        /// <summary>
        /// 显示设定。
        /// </summary>
        public DisplaySettingInfo DisplayInfo
        {
            get { return GetProperty(DisplayInfoProperty); }
            // Unlike the other three children, this one has a public setter, so outside code may
            // swap the whole display-setting object.
            set { SetProperty(DisplayInfoProperty, value); }
        }
        #endregion

        #region Component
        /// <summary>
        /// 矩形图形组件模型的类型。
        /// </summary>
        public override GraphicType GraphicType
        {
            // A fixed value: every instance of this class reports the rectangle graphic type,
            // whatever its contents.
            get { return GraphicTypes.Rectangle; }
        }

        /// <summary>
        /// 获取图元定位及变换的模型。 
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Forwards to the position held inside NormalInfo, so reading Position needs
            // NormalInfo to have been created or fetched first.
            get { return NormalInfo.Position; }
        }

        /// <summary>
        /// 组件对应的WPF元素类型。
        /// </summary>
        public override Type ViewType
        {
            // The view type's Name ("Rectangle") also becomes the XAML element name in
            // GetViewXamlNode.
            get { return typeof(Rectangle); }
        }
        #endregion

        #region IFGXamlComponent
        /// <summary>
        /// 获取组件对应的Xaml元素。
        /// </summary>
        /// <returns>组件对应的Xaml元素。</returns>
        protected override XElement GetViewXamlNode()
        {
            // The designer's own XAML namespace; GetXamlAttributeName places custom attached
            // attributes in this same namespace, so the two strings must stay equal.
            XNamespace ns = XNamespace.Get("http://schemas.example/xaml/presentation");
            // The element name is qualified by the custom namespace, which is declared with the
            // fsSharps prefix. The default namespace is set to WPF presentation, so attributes in
            // the custom namespace serialize with that prefix.
            var element = new XElement(ns + ViewType.Name,
                                       new XAttribute(XNamespace.Xmlns + "fsSharps",
                                                      "http://schemas.example/xaml/presentation"),
                                       new XAttribute(XName.Get("xmlns"), "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
            // Only the bare element with its namespace declarations is returned; attribute values
            // are added elsewhere through the UI property relations.
            return element;
        }

        /// <summary>
        /// 作为子对象进行初始化。
        /// </summary>
        /// <param name="componentId">组件的ID号。</param>
        /// <returns>组件对象。</returns>
        public new static RectangleInfo CreateAsChild(int componentId)
        {
            // Goes through the CSLA data portal, which creates the child object and calls the
            // Child_Create path of this class with the given component ID.
            return DataPortal.CreateChild<RectangleInfo>(componentId);
        }
        #endregion

        #region 业务逻辑
        /// <summary>
        /// 创建组件并设置默认值。
        /// </summary>
        [RunLocal]
        protected override void Child_Create()
        {
            // Assigning the child properties inside BypassPropertyChecks sets them without running
            // the normal property checks, which would otherwise apply during initialization.
            using (BypassPropertyChecks)
            {
                // NormalInfo is created in every case, because position, shape type, border,
                // radius, rotation, fill and shadow all live in it.
                NormalInfo = RectangleNormalInfo.CreateAsChild();
                // Graph library components get only the normal settings; lamp, dynamic-graph and
                // display children are left null for them.
                if (!IsGraphLibraryComponent)
                {
                    LampInfo = LampForClosedGraphInfo.CreateAsChild();
                    // The lamp child is told it belongs to a rectangle right after creation,
                    // before any other code sees it.
                    LampInfo.ComponentType = ComponentType.Rectangle;
                    DynamicGraphInfo = Graphicses.DynamicGraphInfo.CreateAsChild();
                    // The dynamic-graph child is given the same component type as the lamp child.
                    DynamicGraphInfo.ComponentType = ComponentType.Rectangle;
                    DisplayInfo = DisplaySettingInfo.CreateAsChild();        
                }    
            }
            // The base initialization runs only after the children exist.
            base.Child_Create();
        }
        #endregion

        #region IComponentModel
        /// <summary>
        /// UI属性关系。
        /// </summary>
        /// <param name="relations">关系列表。</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Each relation pairs a model property with a view dependency property.
            // SetUIPropertyValue and GetUIPropertyValue need a matching branch for every pair
            // added here, or the pair falls through to the base class.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, Rectangle.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, Rectangle.HeightProperty));
            // X and Y map to the Canvas.Left and Canvas.Top attached properties, so the rectangle
            // is placed by its parent canvas rather than by a property of its own.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, isAttachedProperty: true));
            // The lock flag is a design-time attached property; GetXamlAttributeName writes it in
            // the custom namespace.
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, isAttachedProperty:true));

            //基本图形属性
            relations.Add(new UIPropertyRelation(RectangleNormalInfo.RectangleTypeProperty, Rectangle.RectangleTypeProperty));
            
            // Border line settings come from the GraphicsDashStyle model and map to ShapeDashStyle
            // attached properties on the view.
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.IsLineUsedProperty,
                ShapeDashStyle.IsLineUsedProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineColorProperty,
                ShapeDashStyle.LineColorProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineDashStyleProperty,
                ShapeDashStyle.LineDashStyleProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineWidthProperty,
                ShapeDashStyle.LineWidthProperty, isAttachedProperty: true));

            // Corner radius settings map from GraphicsRadius to ShapeRadius attached properties.
            relations.Add(new UIPropertyRelation(GraphicsRadius.RadiusProperty,
                ShapeRadius.RadiusProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsRadius.RadiusTypeProperty,
                ShapeRadius.RadiusTypeProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsRadius.UseRadiusProperty,
                ShapeRadius.UseRadiusProperty, isAttachedProperty: true));

            // Rotation angle and rotation origin map to ShapeRotate attached properties.
            relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty,
                ShapeRotate.AngleProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty,
                ShapeRotate.RotatePositionProperty, isAttachedProperty: true));

            // Fill settings, covering colors, fill type, gradient and texture, map to ShapeFill
            // attached properties.
            relations.Add(new UIPropertyRelation(GraphicsFill.UseFillProperty,
                ShapeFill.UseFillProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsFill.ForegroundFillColorProperty,
                ShapeFill.ForegroundFillColorProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsFill.BackgroundFillColorProperty,
                ShapeFill.BackgroundFillColorProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsFill.FillTypeProperty,
                ShapeFill.FillTypeProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientOrientationProperty,
                ShapeFill.GradientOrientationProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientTypeProperty,
                ShapeFill.GradientTypeProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsFill.TextureUriProperty,
                ShapeFill.TextureUriProperty, isAttachedProperty: true));

            // Shadow on/off, color and offsets map to ShapeShadow attached properties.
            relations.Add(new UIPropertyRelation(GraphicsShadow.UseShadowProperty,
                ShapeShadow.UseShadowProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowColorProperty,
                ShapeShadow.ShadowColorProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowXProperty,
                ShapeShadow.ShadowXProperty, isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowYProperty,
                ShapeShadow.ShadowYProperty, isAttachedProperty: true));

            // Base relations are appended after this class's own pairs.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// 设置用户界面上的属性值。
        /// </summary>
        /// <param name="relation">关系。</param>
        /// <param name="value">属性值。</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            //位置
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                // The value is turned into text and parsed again, so it must be non-null, and its
                // text must match the target type. For example, a value of 12.5 becomes "12.5" and
                // parses back with the current culture's number format; text that does not parse
                // throws. The four position branches test the model property, and the rest test
                // the UI property.
                NormalInfo.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                NormalInfo.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                NormalInfo.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                NormalInfo.Position.Y = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // Parsed with bool.Parse, so the text must read True or False, in any letter case.
                NormalInfo.Position.IsLocked = bool.Parse(value.ToString());
            }

            //基本图形属性
            else if (relation.UIProperty == Rectangle.RectangleTypeProperty)
            {
                // Enum values travel as member names; Enum.Parse throws if the text is not a
                // member of RectangleType.
                NormalInfo.RectangleType = (FenviDor.Hmi.Components.Graphicses.RectangleType)Enum.Parse(typeof(FenviDor.Hmi.Components.Graphicses.RectangleType), value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                NormalInfo.BorderStyle.IsLineUsed = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                // Colors are stored as plain strings, taken straight from the value's text with no
                // parsing or checking.
                NormalInfo.BorderStyle.LineColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                NormalInfo.BorderStyle.LineDashStyle =
                    (DashStyleType)Enum.Parse(typeof(DashStyleType), value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                NormalInfo.BorderStyle.LineWidth = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRadius.RadiusProperty)
            {
                NormalInfo.Radius.Radius = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRadius.RadiusTypeProperty)
            {
                NormalInfo.Radius.RadiusType = (RadiusType)Enum.Parse(typeof(RadiusType), value.ToString());
            }
            else if (relation.UIProperty == ShapeRadius.UseRadiusProperty)
            {
                NormalInfo.Radius.UseRadius = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                NormalInfo.Rotate.Angle = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                NormalInfo.Rotate.RotatePosition = (RotatePositionType)Enum.Parse(typeof(RotatePositionType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.UseFillProperty)
            {
                NormalInfo.Fill.UseFill = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty)
            {
                NormalInfo.Fill.ForegroundFillColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty)
            {
                NormalInfo.Fill.BackgroundFillColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeFill.FillTypeProperty)
            {
                NormalInfo.Fill.FillType = (BackgroundFillType)Enum.Parse(typeof(BackgroundFillType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.GradientOrientationProperty)
            {
                NormalInfo.Fill.GradientOrientation = (GradientOrientationType)Enum.Parse(typeof(GradientOrientationType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.GradientTypeProperty)
            {
                NormalInfo.Fill.GradientType = (GradientType)Enum.Parse(typeof(GradientType), value.ToString());
            }
            else if (relation.UIProperty == ShapeFill.TextureUriProperty)
            {
                NormalInfo.Fill.TextureUri = value.ToString();
            }
            else if (relation.UIProperty == ShapeShadow.UseShadowProperty)
            {
                NormalInfo.Shadow.UseShadow = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeShadow.ShadowColorProperty)
            {
                NormalInfo.Shadow.ShadowColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeShadow.ShadowXProperty)
            {
                NormalInfo.Shadow.ShadowX = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeShadow.ShadowYProperty)
            {
                NormalInfo.Shadow.ShadowY = double.Parse(value.ToString());
            }

            else
            {
                // Any relation not handled above, including those added by the base class, is
                // passed to the base implementation.
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// 获取用户界面上的属性值。
        /// </summary>
        /// <param name="relation">关系。</param>
        /// <returns>属性值。</returns>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            //位置
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            { return NormalInfo.Position.Width; }
            // Mirrors SetUIPropertyValue: the first checks match on the model property, the rest
            // on the UI property, and the first match returns the typed value boxed as an object.
            // Enum and color values come back as stored, not as text.
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            { return NormalInfo.Position.Height; }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            { return NormalInfo.Position.X; }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            { return NormalInfo.Position.Y; }
            // From here on the match is by UI property, so these branches depend on the same view
            // properties registered in AddUiPropertiesRelation.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            { return NormalInfo.Position.IsLocked; }

            //基本图形属性
            if (relation.UIProperty == Rectangle.RectangleTypeProperty)
            { return NormalInfo.RectangleType; }
            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            { return NormalInfo.BorderStyle.IsLineUsed; }
            if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            { return NormalInfo.BorderStyle.LineColor; }
            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            { return NormalInfo.BorderStyle.LineDashStyle; }
            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            { return NormalInfo.BorderStyle.LineWidth; }
            if (relation.UIProperty == ShapeRadius.RadiusProperty)
            { return NormalInfo.Radius.Radius; }
            if (relation.UIProperty == ShapeRadius.RadiusTypeProperty)
            { return NormalInfo.Radius.RadiusType; }
            if (relation.UIProperty == ShapeRadius.UseRadiusProperty)
            { return NormalInfo.Radius.UseRadius; }
            if (relation.UIProperty == ShapeRotate.AngleProperty)
            { return NormalInfo.Rotate.Angle; }
            if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            { return NormalInfo.Rotate.RotatePosition; }
            if (relation.UIProperty == ShapeFill.UseFillProperty)
            { return NormalInfo.Fill.UseFill; }
            if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty)
            { return NormalInfo.Fill.ForegroundFillColor; }
            if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty)
            { return NormalInfo.Fill.BackgroundFillColor; }
            if (relation.UIProperty == ShapeFill.FillTypeProperty)
            { return NormalInfo.Fill.FillType; }
            if (relation.UIProperty == ShapeFill.GradientOrientationProperty)
            { return NormalInfo.Fill.GradientOrientation; }
            if (relation.UIProperty == ShapeFill.GradientTypeProperty)
            { return NormalInfo.Fill.GradientType; }
            if (relation.UIProperty == ShapeFill.TextureUriProperty)
            { return NormalInfo.Fill.TextureUri; }
            if (relation.UIProperty == ShapeShadow.UseShadowProperty)
            { return NormalInfo.Shadow.UseShadow; }
            if (relation.UIProperty == ShapeShadow.ShadowColorProperty)
            { return NormalInfo.Shadow.ShadowColor; }
            if (relation.UIProperty == ShapeShadow.ShadowXProperty)
            { return NormalInfo.Shadow.ShadowX; }
            if (relation.UIProperty == ShapeShadow.ShadowYProperty)
            { return NormalInfo.Shadow.ShadowY; }
            // No match here leaves the lookup to the base class, just as in SetUIPropertyValue.
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// 重写获取Xaml元素特性的名字。
        /// </summary>
        /// <param name="relation">关系。</param>
        /// <returns>Xaml元素特性的名字。</returns>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // The lock flag's attribute keeps its base name but is moved into the custom namespace
            // so it serializes with the fsSharps prefix.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }

            // Any attribute whose owner is one of the five custom shape helper types is likewise
            // moved into the custom namespace. Width, Height, RectangleType and the Canvas
            // properties do not match and keep the base name.
            if (relation.UIProperty.OwnerType == typeof(ShapeDashStyle) || relation.UIProperty.OwnerType == typeof(ShapeRadius) ||
                relation.UIProperty.OwnerType == typeof(ShapeRotate) || relation.UIProperty.OwnerType == typeof(ShapeFill) ||
                relation.UIProperty.OwnerType == typeof(ShapeShadow))
            {
                return XNamespace.Get("http://schemas.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }

            // Everything else keeps the name the base class produces.
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// 更新用户界面显示的组件名称。
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // Builds a text of the form "name: [address,X,Y,Width,Height,Angle]". For example,
            // with no active dynamic graph and X=10, Y=20, Width=50, Height=30, Angle=0, the
            // result is the component name with ID followed by ": [10,20,50,30,0]".
            var sb = new StringBuilder();
            sb.Append(ComponentNameWithId);
            sb.Append(": [");

            // The control address abbreviation and its trailing comma appear only while the
            // dynamic graph is both present and switched on.
            if (DynamicGraphInfo != null && DynamicGraphInfo.UseDynamicGraph)
            {
                sb.AppendFormat("{0},", DynamicGraphInfo.ControlAddress.Abbreviation);
            }

            // The numbers are formatted with the current culture, and the closing bracket is
            // written only in this branch.
            if (NormalInfo != null)
            {
                sb.AppendFormat("{0},{1},{2},{3},{4}]",
                                NormalInfo.Position.X, NormalInfo.Position.Y, NormalInfo.Position.Width,
                                NormalInfo.Position.Height, NormalInfo.Rotate.Angle);
            }
            // Setting DisplayName is how the rebuilt text reaches the designer's user interface.
            DisplayName = sb.ToString();
        }

        /// <summary>
        /// 子对象属性值改变。
        /// </summary>
        /// <param name="e">子对象改变事件的数据。</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handling runs first; the refresh below is extra work layered on top of it.
            base.OnChildChanged(e);

            // Without NormalInfo there is nothing to show, so no refresh is attempted.
            if (NormalInfo != null)
            {
                // A refresh is triggered when the changed child is the position or rotation object
                // or the control address object. It is also triggered when the changed property's
                // name is UseDynamicGraph, ControlAddress, Position or Rotate, which covers a
                // child being replaced or toggled. These are exactly the inputs
                // UpdateDisplayNameCore reads.
                if ((e.ChildObject == NormalInfo.Position || e.ChildObject == NormalInfo.Rotate)
                    //如果是动态图形控制地址的有效性变化//
                    || (DynamicGraphInfo != null && e.ChildObject == DynamicGraphInfo.ControlAddress)
                    //如果是动态图形是否有效变化，且为点灯静态属性//
                    || (e.PropertyChangedArgs != null &&
                        (e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name
                         || e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name
                         || e.PropertyChangedArgs.PropertyName == RectangleNormalInfo.PositionProperty.Name
                         || e.PropertyChangedArgs.PropertyName == RectangleNormalInfo.RotateProperty.Name)))
                {
                    // The display name and icon are refreshed together, through the base class
                    // entry points rather than the Core overrides.
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        /// <summary>
        /// 获取相对于父元素除去边框线的边界对象。
        /// </summary>
        /// <returns>相对于父元素除去边框线的边界对象。</returns>
        public override System.Windows.Rect GetBoundsRelativeToParentExcludeBorder()
        {
            // Drawing parameters are derived from the rotation settings alone.
            var drawPrm = ComponentUtils.GetDrawPrm(NormalInfo.Rotate);
            // The unrotated bounds from Position and the rotation parameters go to a native
            // routine, and its returned rectangle is used as the bounds relative to the parent.
            return NativeMethods.FGLGetDstRect(Position.GetBounds(), drawPrm);
        }
        #endregion

        #region IFGModel
        /// <summary>
        /// 填充属性。
        /// </summary>
        GraphicsFill IGraphicsFillable.Fill
        {
            // Returns null, without throwing, when NormalInfo has not been set.
            get { return NormalInfo != null ? NormalInfo.Fill : null; }
        }

        /// <summary>
        /// 线型属性。
        /// </summary>
        GraphicsDashStyle IGraphicsDashStylable.DashStyle
        {
            // The border style inside NormalInfo serves as the dash style; null when NormalInfo is
            // missing.
            get { return NormalInfo != null ? NormalInfo.BorderStyle : null; }
        }
        #endregion

        #region IIconable
        /// <summary>
        /// 设定用户界面显示的图标key。
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            // The icon key is the same constant for every rectangle, whatever its settings.
            string key = string.Empty;
            key = "Icon.FenviDor.Rectangle";
            IconKey = key;
        }
        #endregion

        #region 数据访问
        /// <summary>
        /// 获取组件并作为子对象。
        /// </summary>
        /// <param name="rectangleInfoDto">矩形数据传输对象。</param>
        /// <returns>获取的组件。</returns>
        public new static RectangleInfo FetchAsChild(RectangleInfoDto rectangleInfoDto)
        {
            // The data portal creates the object and calls the Child_Fetch path below with the
            // same DTO.
            return DataPortal.FetchChild<RectangleInfo>(rectangleInfoDto);
        }

        /// <summary>
        /// 获取数据。
        /// </summary>
        /// <param name="rectangleInfoDto">矩形数据传输对象。</param>
        [Obfuscation]
        void Child_Fetch(RectangleInfoDto rectangleInfoDto)
        {
            // A null DTO is rejected before any child is touched.
            if (rectangleInfoDto == null)
                throw new ArgumentNullException("rectangleInfoDto");

            // As in Child_Create, children are assigned without running property checks while
            // loading.
            using (BypassPropertyChecks)
            {
                // Each child is loaded only when the DTO holds data for it. A missing section
                // leaves that child unassigned rather than creating a default, so a fetched
                // non-library rectangle can lack lamp, dynamic or display data.
                if (rectangleInfoDto.NormalInfo != null)
                {
                    NormalInfo = RectangleNormalInfo.FetchAsChild(rectangleInfoDto.NormalInfo);
                }
                if (rectangleInfoDto.LampInfo != null)
                {
                    LampInfo = LampForClosedGraphInfo.FetchAsChild(rectangleInfoDto.LampInfo);
                }
                if (rectangleInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = Graphicses.DynamicGraphInfo.FetchAsChild(rectangleInfoDto.DynamicGraphInfo);
                }
                if (rectangleInfoDto.DisplayInfo != null)
                {
                    DisplayInfo = DisplaySettingInfo.FetchAsChild(rectangleInfoDto.DisplayInfo);
                }
            }
            // Base fields are loaded after the children, from the same DTO.
            base.Child_Fetch(rectangleInfoDto);
        }

        /// <summary>
        /// 保存数据到数据传输对象中。
        /// </summary>
        /// <param name="rectangleInfoDto">数据传输对象。</param>
        /// <returns>保存数据后的数据传输对象。</returns>
        public new RectangleInfoDto Save(RectangleInfoDto rectangleInfoDto)
        {
            // The caller supplies the DTO to fill, and the same instance is returned after
            // filling.
            if (rectangleInfoDto == null)
                throw new ArgumentNullException("rectangleInfoDto");

            // Each child writes into its own DTO section. A missing section is created first, and
            // a null child leaves whatever section the DTO already had untouched.
            if (NormalInfo != null)
            {
                if (rectangleInfoDto.NormalInfo == null)
                    rectangleInfoDto.NormalInfo = new RectangleNormalInfoDto();
                NormalInfo.Save(rectangleInfoDto.NormalInfo);
            }

            if (LampInfo != null)
            {
                if (rectangleInfoDto.LampInfo == null)
                    rectangleInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                LampInfo.Save(rectangleInfoDto.LampInfo);
            }

            if (DynamicGraphInfo != null)
            {
                if (rectangleInfoDto.DynamicGraphInfo == null)
                    rectangleInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                DynamicGraphInfo.Save(rectangleInfoDto.DynamicGraphInfo);
            }

            if (DisplayInfo != null)
            {
                if (rectangleInfoDto.DisplayInfo == null)
                    rectangleInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                DisplayInfo.Save(rectangleInfoDto.DisplayInfo);
            }

            // Base data is written after the children, into the same DTO.
            base.Save(rectangleInfoDto);

            // Returning the argument lets calls be chained.
            return rectangleInfoDto;
        }
        #endregion

        #region IRectangleModel
        /// <summary>
        /// 普通属性。
        /// </summary>
        public IRectangleNormalModel Normal
        {
            // These interface properties hand out the same child objects as the Info properties,
            // so they are null wherever those are.
            get { return NormalInfo; }
        }

        /// <summary>
        /// 点灯静态数据。
        /// </summary>
        public ILampForClosedGraphModel Lamp
        {
            get { return LampInfo; }
        }

        /// <summary>
        /// 动态数据。
        /// </summary>
        public IDynamicGraphModel DynamicGraph
        {
            get { return DynamicGraphInfo; }
        }

        /// <summary>
        /// 显示设定。
        /// </summary>
        public IDisplaySettingModel DisplaySetting
        {
            get { return DisplayInfo; }
        }

        #endregion
    }
}
