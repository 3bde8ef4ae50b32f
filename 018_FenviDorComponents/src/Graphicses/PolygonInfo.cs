/*
 * Models a polygon shape as a CSLA child business object. Its state lives in a required NormalInfo
 * child (position, border, rotation, fill, shadow), optional lamp, animation and display children,
 * and a point string. Instances come from CreateAsChild or from FetchAsChild with a DTO. Save
 * writes the state back into a DTO. While designing, a list of model-to-UI property relations
 * drives SetUIPropertyValue, GetUIPropertyValue and XAML attribute naming, so the WPF Polygon
 * shape and this model stay in step. Changes in child objects rebuild the display name and icon
 * key.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml.Linq;
using Csla;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.Polygon;

#endregion

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     多边形
    /// </summary>
    [Serializable]
    [ResourceKey("多边形")]
    public class PolygonInfo : VectorComponentBase<PolygonInfo>, IGraphicsFillable, IGraphicsDashStylable, IPolygonModel
    {
        /// <summary>
        /// Constant polygon kind, independent of any property value, so code that branches on
        /// graphic kind always treats this component as a polygon.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Polygon; }
        }

        #region NormalInfo 属性

        /// <summary>
        ///     普通
        /// </summary>
        public static readonly PropertyInfo<PolygonNormalInfo> NormalInfoProperty =
            RegisterProperty<PolygonNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        /// <summary>
        ///     普通
        /// </summary>
        public PolygonNormalInfo NormalInfo
        {
            // Registered as a Child relationship, so CSLA tracks this object's edit state and
            // raises OnChildChanged when position, rotation or style values inside it change.
            // Almost every UI mapping in this class reads through it.
            get { return GetProperty(NormalInfoProperty); }
            set { SetProperty(NormalInfoProperty, value); }
        }

        #endregion

        #region LampInfo 属性

        /// <summary>
        ///     闭图形灯
        /// </summary>
        public static readonly PropertyInfo<LampForClosedGraphInfo> LampInfoProperty =
            RegisterProperty<LampForClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.Child);

        /// <summary>
        ///     闭图形灯
        /// </summary>
        public LampForClosedGraphInfo LampInfo
        {
            get { return GetProperty(LampInfoProperty); }
            // The setter is private, so the lamp child is only assigned by Child_Create or
            // Child_Fetch in this class.
            private set { SetProperty(LampInfoProperty, value); }
        }

        #endregion

        #region DynamicGraphInfo 属性

        /// <summary>
        ///     动画
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        /// <summary>
        ///     动画
        /// </summary>
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        #endregion

        public override IEditableGraphicsPosition Position
        {
            // Depends on NormalInfo being present. Child_Create always sets it, but Child_Fetch
            // sets it only when the DTO carries a NormalInfo.
            get { return NormalInfo.Position; }
        }

        #region DisplayInfo 属性

        /// <summary>
        ///     显示
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplayInfoProperty =
            RegisterProperty<DisplaySettingInfo>(c => c.DisplayInfo, RelationshipTypes.Child);

        /// <summary>
        /// 显示
        /// </summary>
        public DisplaySettingInfo DisplayInfo
        {
            get { return GetProperty(DisplayInfoProperty); }
            set { SetProperty(DisplayInfoProperty, value); }
        }

        #endregion

        #region PointCollect 属性

        /// <summary>
        /// 点集合
        /// </summary>
        public static readonly PropertyInfo<string> PointCollectProperty =
            RegisterProperty<string>(c => c.PointCollect, RelationshipTypes.Child);

        /// <summary>
        /// 点集合
        /// </summary>
        public string PointCollect
        {
            // Holds the polygon's points as a single string. It is exchanged unchanged with the
            // view's PointCollectionStringProperty and the DTO, and nothing here parses it.
            get { return GetProperty(PointCollectProperty); }
            set { SetProperty(PointCollectProperty, value); }
        }

        #endregion

        /// <summary>
        /// Goes through the CSLA data portal, which constructs the object and runs Child_Create.
        /// The component id is passed as the only criteria argument.
        /// </summary>
        public static PolygonInfo CreateAsChild(int componentId)
        {
// ReSharper disable RedundantExplicitParamsArrayCreation
            return DataPortal.CreateChild<PolygonInfo>(new object[] {componentId});
// ReSharper restore RedundantExplicitParamsArrayCreation
        }

        protected override void Child_Create()
        {
            // Suppresses property rule and authorization checks while the default children are
            // assigned, so creating defaults does not trigger rules.
            using (BypassPropertyChecks)
            {
                // Always created, because Position, GetBoundsRelativeToParentExcludeBorder and
                // nearly all UI mappings dereference NormalInfo.
                NormalInfo = PolygonNormalInfo.CreateAsChild();
                // Graph library components get only NormalInfo. Their lamp, animation and display
                // children stay null, which is why Save, UpdateDisplayNameCore, OnChildChanged and
                // the interface getters check these for null.
                if (!IsGraphLibraryComponent)
                {
                    LampInfo = LampForClosedGraphInfo.CreateAsChild();
                    DynamicGraphInfo = FenviDor.Components.Graphicses.DynamicGraphInfo.CreateAsChild();
                    DisplayInfo = DisplaySettingInfo.CreateAsChild();
                }
            }
            // The base create logic runs only after the children are in place.
            base.Child_Create();
        }

        public override Type ViewType
        {
            // The WPF shape class that renders this component. Its Name also becomes the element
            // name in GetViewXamlNode.
            get { return typeof (FenviDor.GraphicsDesigner.Presentation.Shapes.Polygon); }
        }

        protected override XElement GetViewXamlNode()
        {
            // Puts the root element in the custom presentation namespace, binds that namespace to
            // the fsSharps prefix and makes the standard WPF namespace the default. Attributes
            // that GetXamlAttributeName places in the custom namespace then serialize with that
            // prefix.
            return new XElement("{http://schemas.torvoto.com/xaml/presentation}" + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// Each relation pairs a model property with a UI dependency property. The polygon-specific
        /// relations are added before the base ones. The extra true argument is given to every
        /// relation here except the point string, Width and Height.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            //点集合
            relations.Add(new UIPropertyRelation(PointCollectProperty,
                PointsGraphicsBase.PointCollectionStringProperty));

            // Width, Height, X and Y map to the element's size and to Canvas.Left and Canvas.Top.
            // The Set and Get methods below match these four on ModelProperty, not UIProperty.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty,
                System.Windows.FrameworkElement.WidthProperty));

            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty,
                System.Windows.FrameworkElement.HeightProperty));

            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty,
                System.Windows.Controls.Canvas.LeftProperty, true));

            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty,
                System.Windows.Controls.Canvas.TopProperty, true));

            // The lock flag maps to a design-time property, and GetXamlAttributeName puts it in
            // the custom namespace.
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, true));

            //边框
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.IsLineUsedProperty,
                ShapeDashStyle.IsLineUsedProperty, true));
            // The border group maps to ShapeDashStyle properties. The same dash-style object is
            // exposed through IGraphicsDashStylable.DashStyle.
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineColorProperty,
                ShapeDashStyle.LineColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineDashStyleProperty,
                ShapeDashStyle.LineDashStyleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineWidthProperty,
                ShapeDashStyle.LineWidthProperty, true));

            //旋转
            relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty,
                ShapeRotate.AngleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty,
                ShapeRotate.RotatePositionProperty, true));

            //填充
            relations.Add(new UIPropertyRelation(GraphicsFill.UseFillProperty,
                ShapeFill.UseFillProperty, true));
            // Fill properties map one-to-one onto NormalInfo.Fill, which is also exposed as
            // IGraphicsFillable.Fill.
            relations.Add(new UIPropertyRelation(GraphicsFill.ForegroundFillColorProperty,
                ShapeFill.ForegroundFillColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.BackgroundFillColorProperty,
                ShapeFill.BackgroundFillColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.FillTypeProperty,
                ShapeFill.FillTypeProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientOrientationProperty,
                ShapeFill.GradientOrientationProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientTypeProperty,
                ShapeFill.GradientTypeProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.TextureUriProperty,
                ShapeFill.TextureUriProperty, true));

            //阴影
            relations.Add(new UIPropertyRelation(GraphicsShadow.UseShadowProperty,
                ShapeShadow.UseShadowProperty, true));
            // Shadow properties map onto NormalInfo.Shadow. X and Y are offsets held as doubles.
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowColorProperty,
                ShapeShadow.ShadowColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowXProperty,
                ShapeShadow.ShadowXProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowYProperty,
                ShapeShadow.ShadowYProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Tests the relation's property in a fixed order, and the first match writes and returns.
        /// Every value goes through ToString and is then parsed, so a null value throws
        /// NullReferenceException and unparsable text throws. For example, a line width of 2.5
        /// becomes "2.5" and is parsed back to 2.5 in the current culture.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.UIProperty == PointsGraphicsBase.PointCollectionStringProperty)
            {
                // The point string is stored as given and not checked.
                PointCollect = value.ToString();
                return;
            }

            // Position entries are matched on ModelProperty, as in GetUIPropertyValue. The first
            // such match wins.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                NormalInfo.Position.Width = Double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                NormalInfo.Position.Height = Double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                NormalInfo.Position.X = Double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                NormalInfo.Position.Y = Double.Parse(value.ToString());
                return;
            }

            // Lock and all style entries are matched on UIProperty, the dependency property that
            // raised the change.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                NormalInfo.Position.IsLocked = Boolean.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                NormalInfo.BorderStyle.IsLineUsed = Boolean.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                NormalInfo.BorderStyle.LineColor = value.ToString();
                return;
            }

            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                // Enum.Parse expects a member name such as ToString produces, or a numeric string.
                // An unknown name throws ArgumentException.
                NormalInfo.BorderStyle.LineDashStyle = (DashStyleType)Enum.Parse(typeof(DashStyleType), value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                NormalInfo.BorderStyle.LineWidth = Double.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                NormalInfo.Rotate.Angle = Double.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                // The rotation anchor is converted from its text form in the same way as the other
                // enum values.
                NormalInfo.Rotate.RotatePosition = (RotatePositionType)Enum.Parse(typeof(RotatePositionType),
                    value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeFill.UseFillProperty)
            {
                NormalInfo.Fill.UseFill = Boolean.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty)
            {
                NormalInfo.Fill.ForegroundFillColor = value.ToString();
                return;
            }

            if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty)
            {
                NormalInfo.Fill.BackgroundFillColor = value.ToString();
                return;
            }

            if (relation.UIProperty == ShapeFill.FillTypeProperty)
            {
                // Fill type, gradient orientation and gradient type are all rebuilt from their
                // names with Enum.Parse.
                NormalInfo.Fill.FillType = (BackgroundFillType)Enum.Parse(typeof(BackgroundFillType), value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeFill.GradientOrientationProperty)
            {
                NormalInfo.Fill.GradientOrientation =
                    (GradientOrientationType)
                        Enum.Parse(typeof(GradientOrientationType), value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeFill.GradientTypeProperty)
            {
                NormalInfo.Fill.GradientType = (GradientType)Enum.Parse(typeof(GradientType), value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeFill.TextureUriProperty)
            {
                // The texture location is stored as plain text. Like the colors, it is not checked
                // here.
                NormalInfo.Fill.TextureUri = value.ToString();
                return;
            }

            if (relation.UIProperty == ShapeShadow.UseShadowProperty)
            {
                NormalInfo.Shadow.UseShadow = Boolean.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeShadow.ShadowColorProperty)
            {
                NormalInfo.Shadow.ShadowColor = value.ToString();
                return;
            }

            if (relation.UIProperty == ShapeShadow.ShadowXProperty)
            {
                NormalInfo.Shadow.ShadowX = Double.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeShadow.ShadowYProperty)
            {
                NormalInfo.Shadow.ShadowY = Double.Parse(value.ToString());
                return;
            }

            // Relations this class does not recognize, including those added by the base class,
            // are handled by the base implementation.
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Reverses SetUIPropertyValue, checking in the same order. It returns typed values boxed
        /// (double, bool, enum or string) rather than text.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.UIProperty == PointsGraphicsBase.PointCollectionStringProperty)
            {
                // Returns the stored string unchanged, which may be null for a fetched DTO that
                // carried none.
                return PointCollect;
            }

            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return NormalInfo.Position.Width;
            }

            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return NormalInfo.Position.Height;
            }

            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return NormalInfo.Position.X;
            }

            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return NormalInfo.Position.Y;
            }

            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return NormalInfo.Position.IsLocked;
            }

            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                return NormalInfo.BorderStyle.IsLineUsed;
            }

            if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                return NormalInfo.BorderStyle.LineColor;
            }

            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                return NormalInfo.BorderStyle.LineDashStyle;
            }

            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                return NormalInfo.BorderStyle.LineWidth;
            }

            if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                return NormalInfo.Rotate.Angle;
            }

            if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                return NormalInfo.Rotate.RotatePosition;
            }

            if (relation.UIProperty == ShapeFill.UseFillProperty)
            {
                return NormalInfo.Fill.UseFill;
            }

            if (relation.UIProperty == ShapeFill.ForegroundFillColorProperty)
            {
                return NormalInfo.Fill.ForegroundFillColor;
            }

            if (relation.UIProperty == ShapeFill.BackgroundFillColorProperty)
            {
                return NormalInfo.Fill.BackgroundFillColor;
            }

            if (relation.UIProperty == ShapeFill.FillTypeProperty)
            {
                return NormalInfo.Fill.FillType;
            }

            if (relation.UIProperty == ShapeFill.GradientOrientationProperty)
            {
                return NormalInfo.Fill.GradientOrientation;
            }

            if (relation.UIProperty == ShapeFill.GradientTypeProperty)
            {
                return NormalInfo.Fill.GradientType;
            }

            if (relation.UIProperty == ShapeFill.TextureUriProperty)
            {
                return NormalInfo.Fill.TextureUri;
            }

            if (relation.UIProperty == ShapeShadow.UseShadowProperty)
            {
                return NormalInfo.Shadow.UseShadow;
            }

            if (relation.UIProperty == ShapeShadow.ShadowColorProperty)
            {
                return NormalInfo.Shadow.ShadowColor;
            }

            if (relation.UIProperty == ShapeShadow.ShadowXProperty)
            {
                return NormalInfo.Shadow.ShadowX;
            }

            if (relation.UIProperty == ShapeShadow.ShadowYProperty)
            {
                return NormalInfo.Shadow.ShadowY;
            }

            // Unmatched relations fall through to the base class, which owns the relations it
            // added.
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Chooses the XAML attribute name for a relation. The lock flag and the attached
        /// properties of the shape style owner types get the custom namespace, so they serialize as
        /// prefixed attributes. Everything else keeps the base name.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // Prefixes the base attribute name with the custom namespace, giving an XName such
                // as "{ns}Name". XName's implicit conversion from string reads the braces as the
                // namespace part.
                return "{http://schemas.torvoto.com/xaml/presentation}" + base.GetXamlAttributeName(relation);
            }

            // Matching is done on the declaring type of the dependency property, so any attached
            // property from these owner types is covered.
            if (relation.UIProperty.OwnerType == typeof (ShapeDashStyle) ||
                relation.UIProperty.OwnerType == typeof (ShapeRadius) ||
                relation.UIProperty.OwnerType == typeof (ShapeRotate) ||
                relation.UIProperty.OwnerType == typeof (ShapeFill) ||
                relation.UIProperty.OwnerType == typeof (ShapeShadow))
            {
                return "{http://schemas.torvoto.com/xaml/presentation}" + base.GetXamlAttributeName(relation);
            }
            // Standard element properties such as Width and Canvas.Left keep the base naming.
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Builds the name as "ComponentNameWithId: [" followed by an optional address abbreviation
        /// and comma, then "X,Y,Width,Height,Angle]". For example, position 10,20, size 100 by 50
        /// and angle 0 with no animation gives "…: [10,20,100,50,0]". If NormalInfo is null, the
        /// closing bracket is never written.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var builder = new StringBuilder();
            builder.Append(ComponentNameWithId);
            builder.Append(": [");

            // The control address abbreviation appears only when an animation child exists and
            // UseDynamicGraph is on.
            if (DynamicGraphInfo != null && DynamicGraphInfo.UseDynamicGraph)
            {
                builder.AppendFormat("{0},", DynamicGraphInfo.ControlAddress.Abbreviation);
            }

            if (NormalInfo != null)
            {
                // The numbers are formatted with AppendFormat in the current culture.
                builder.AppendFormat("{0},{1},{2},{3},{4}]", NormalInfo.Position.X, NormalInfo.Position.Y,
                    NormalInfo.Position.Width, NormalInfo.Position.Height, NormalInfo.Rotate.Angle);
            }
            DisplayName = builder.ToString();
        }

        /// <summary>
        /// The base handler runs first. The display name and icon key are then refreshed only for
        /// changes that affect the text built in UpdateDisplayNameCore.
        /// </summary>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (NormalInfo != null)
            {
                // A change counts if the changed child is the position, the rotation or the
                // control address object itself, or if its property name is one of the animation,
                // position or rotation property names.
                if (e.ChildObject == NormalInfo.Position || e.ChildObject == NormalInfo.Rotate ||
                    (DynamicGraphInfo != null && e.ChildObject == DynamicGraphInfo.ControlAddress) ||
                    (e.PropertyChangedArgs != null &&
                     (e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == PolygonNormalInfo.PositionProperty.Name ||
                      e.PropertyChangedArgs.PropertyName == PolygonNormalInfo.RotateProperty.Name)))
                {
                    // The display name is refreshed before the icon key.
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        #region IGraphicsFillable 成员

        GraphicsFill IGraphicsFillable.Fill
        {
            // Explicit interface implementation. It yields null instead of throwing when
            // NormalInfo is missing.
            get { return NormalInfo == null ? null : NormalInfo.Fill; }
        }

        #endregion

        #region IGraphicsDashStylable 成员

        GraphicsDashStyle IGraphicsDashStylable.DashStyle
        {
            get
            {
                // Returns the border style from NormalInfo, or null when NormalInfo is missing.
                return NormalInfo == null ? null : NormalInfo.BorderStyle;
            }
        }

        #endregion

        protected override void UpdateIconKeyCore()
        {
            // The icon key is constant for every polygon, whatever its state.
            IconKey = "Icon.FenviDor.Polygon";
        }

        #region FetchAsChild

        /// <summary>
        /// Goes through the CSLA data portal, which runs Child_Fetch with the DTO as its only
        /// argument.
        /// </summary>
        public static PolygonInfo FetchAsChild(PolygonInfoDto polygonInfoDto)
        {
// ReSharper disable RedundantExplicitParamsArrayCreation
            return DataPortal.FetchChild<PolygonInfo>(new object[] {polygonInfoDto});
// ReSharper restore RedundantExplicitParamsArrayCreation
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(PolygonInfoDto polygonInfoDto)
        {
            // A null DTO throws ArgumentNullException before any state is touched.
            if (polygonInfoDto == null)
            {
                throw new ArgumentNullException("polygonInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // Each child DTO is loaded only when present. An absent part leaves that child
                // unset instead of creating a default.
                if (polygonInfoDto.NormalInfo != null)
                {
                    NormalInfo = PolygonNormalInfo.FetchAsChild(polygonInfoDto.NormalInfo);
                }
                if (polygonInfoDto.LampInfo != null)
                {
                    LampInfo = LampForClosedGraphInfo.FetchAsChild(polygonInfoDto.LampInfo);
                }
                if (polygonInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = FenviDor.Components.Graphicses.DynamicGraphInfo.FetchAsChild(polygonInfoDto.DynamicGraphInfo);
                }
                if (polygonInfoDto.DisplayInfo != null)
                {
                    DisplayInfo = DisplaySettingInfo.FetchAsChild(polygonInfoDto.DisplayInfo);
                }
                // Copied without checking or parsing, so a null point string stays null.
                PointCollect = polygonInfoDto.PointCollect;
            }
            // The base fetch runs after the polygon's own children, so the base sees the loaded
            // state.
            base.Child_Fetch(polygonInfoDto);
        }

        #endregion

        /// <summary>
        /// Writes state into the given DTO and returns the same instance. A missing sub-DTO is
        /// created only for children that exist. If a child is null, any sub-DTO already in the DTO
        /// is left as it was.
        /// </summary>
        public PolygonInfoDto Save(PolygonInfoDto polygonInfoDto)
        {
            // A null DTO throws ArgumentNullException before anything is written.
            if (polygonInfoDto == null)
            {
                throw new ArgumentNullException("polygonInfoDto");
            }
            if (NormalInfo != null)
            {
                if (polygonInfoDto.NormalInfo == null)
                {
                    polygonInfoDto.NormalInfo = new PolygonNormalInfoDto();
                }
                NormalInfo.Save(polygonInfoDto.NormalInfo);
            }
            if (LampInfo != null)
            {
                if (polygonInfoDto.LampInfo == null)
                {
                    polygonInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                LampInfo.Save(polygonInfoDto.LampInfo);
            }
            if (DynamicGraphInfo != null)
            {
                if (polygonInfoDto.DynamicGraphInfo == null)
                {
                    polygonInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(polygonInfoDto.DynamicGraphInfo);
            }
            if (DisplayInfo != null)
            {
                if (polygonInfoDto.DisplayInfo == null)
                {
                    polygonInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                DisplayInfo.Save(polygonInfoDto.DisplayInfo);
            }
            // The point string is always overwritten, even with null.
            polygonInfoDto.PointCollect = PointCollect;
            // The base class writes its own part after the polygon-specific fields.
            base.Save(polygonInfoDto);
            return polygonInfoDto;
        }

        /// <summary>
        /// Takes the unrotated position bounds and the rotation settings converted by
        /// ComponentUtils.GetDrawPrm, and has the native FGLGetDstRect compute the resulting
        /// rectangle. It requires NormalInfo and its Rotate child to be present.
        /// </summary>
        public override System.Windows.Rect GetBoundsRelativeToParentExcludeBorder()
        {
            return
                NativeMethods.FGLGetDstRect(
                    Position.GetBounds(),
                    ComponentUtils.GetDrawPrm(NormalInfo.Rotate));
        }

        public ILampForClosedGraphModel Lamp
        {
            // The lamp child seen through its model interface. It is null for graph library
            // components and for fetched DTOs without one.
            get { return LampInfo; }
        }

        public IDynamicGraphModel DynamicGraph
        {
            // The animation child seen through its model interface. It can be null under the same
            // conditions as the lamp.
            get { return DynamicGraphInfo; }
        }

        public IDisplaySettingModel DisplaySetting
        {
            // The display settings child seen through its model interface, null when it was never
            // created or fetched.
            get { return DisplayInfo; }
        }

    }
}
