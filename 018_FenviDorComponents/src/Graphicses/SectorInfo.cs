/*
 * Models a sector shape as a Csla child business object whose settings sit in four child objects:
 * the normal info (geometry, angles, border, fill, rotation, shadow) plus lamp, dynamic graph and
 * display settings. The designer pairs model properties with view dependency properties in
 * AddUiPropertiesRelation. It then moves values across those pairs with SetUIPropertyValue and
 * GetUIPropertyValue, which hand any relation they do not recognise to the base class. New objects
 * come from CreateAsChild and loaded ones from FetchAsChild with a DTO, while Save writes the same
 * children back into a DTO. Changes to position, rotation or the dynamic graph address rebuild the
 * display name and icon key through OnChildChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.Sector;
using Csla;
using FenviDor.Hmi.Models;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Components;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// The class passes itself as the generic argument of its base, so base members typed on that
    /// argument work directly with SectorInfo.
    /// </summary>
    [Serializable]
    [ResourceKey("扇形")]
    public class SectorInfo : VectorComponentBase<SectorInfo>, IGraphicsFillable, IGraphicsDashStylable, ISectorModel
    {
        #region Properties Overrided

        /// <summary>
        /// The value is the sector type for every instance, whatever its child settings hold.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Sector; }
        }

        /// <summary>
        /// Registered as a child relationship, so edits inside the normal info raise ChildChanged
        /// on this object, which OnChildChanged watches for position and rotation changes.
        /// </summary>
        public static readonly PropertyInfo<SectorNormalInfo> NormalInfoProperty =
            RegisterProperty<SectorNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        public SectorNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// Stays null for graph library components, because Child_Create builds it only for other
        /// components.
        /// </summary>
        public static readonly PropertyInfo<LampForClosedGraphInfo> LampInfoProperty =
            RegisterProperty<LampForClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.Child);

        public LampForClosedGraphInfo LampInfo
        {
            get { return GetProperty(LampInfoProperty); }
            // The private setter means only Child_Create and Child_Fetch in this class assign it;
            // outside code reads it through LampInfo or the Lamp member.
            private set { SetProperty(LampInfoProperty, value); }
        }

        /// <summary>
        /// Its UseDynamicGraph flag and control address feed the display name; like the lamp and
        /// display settings, it is created only for components outside the graph library.
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        public static readonly PropertyInfo<DisplaySettingInfo> DisplayInfoProperty =
            RegisterProperty<DisplaySettingInfo>(c => c.DisplayInfo, RelationshipTypes.Child);

        public DisplaySettingInfo DisplayInfo
        {
            get { return GetProperty(DisplayInfoProperty); }
            set { SetProperty(DisplayInfoProperty, value); }
        }


        /// <summary>
        /// Delegates to the normal info, so NormalInfo must be set before Position is read; the
        /// bounds and the display name use this same position object.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return NormalInfo.Position; }
        }

        public override Type ViewType
        {
            // The Name of this type also becomes the root element name in GetViewXamlNode.
            get { return typeof (FenviDor.GraphicsDesigner.Presentation.Shapes.Sector); }
        }

        protected override XElement GetViewXamlNode()
        {
            // Builds an empty root element in the custom presentation namespace, named after the
            // view type, and declares that namespace under the fsSharps prefix with the WPF
            // presentation namespace as the default.
            return new XElement(
                XNamespace.Get(@"http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", @"http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", @"http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                );
        }

        #endregion Properties Overrided

        #region Factory

        /// <summary>
        /// Csla's data portal creates the child locally with componentId as criteria, and the
        /// object ends up in the state set by Child_Create below.
        /// </summary>
        public static SectorInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<SectorInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the children be assigned without running Csla's property
            // rules and authorization while the object is still being built.
            using (BypassPropertyChecks)
            {
                NormalInfo = SectorNormalInfo.CreateAsChild();

                // Graph library components get only the normal info. The other three stay null, so
                // Save skips them, Lamp, DynamicGraph and DisplaySetting return null, and the
                // display name leaves out the control address.
                if (!this.IsGraphLibraryComponent)
                {
                    this.LampInfo = LampForClosedGraphInfo.CreateAsChild();
                    this.DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                    this.DisplayInfo = DisplaySettingInfo.CreateAsChild();
                }
            }

            // The base creation step runs only after the children assigned above exist.
            base.Child_Create();
        }

        #endregion Factory

        #region UIPropertyRelation Builder

        /// <summary>
        /// Each relation pairs a model property with a view dependency property, and
        /// SetUIPropertyValue and GetUIPropertyValue recognise exactly these pairs. Every pair
        /// except the two angles, width and height passes true as the third argument. The base
        /// class relations are appended after the sector ones.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsAngle.StartAngleProperty,
                EllipseGraphicsBase.StartAngleProperty));
            relations.Add(new UIPropertyRelation(GraphicsAngle.EndAngleProperty, EllipseGraphicsBase.EndAngleProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            // X and Y map onto the Canvas attached Left and Top properties, so the shape is placed
            // by its containing Canvas rather than by its own size properties.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty,
                true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.IsLineUsedProperty, ShapeDashStyle.IsLineUsedProperty,
                true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineColorProperty, ShapeDashStyle.LineColorProperty,
                true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineDashStyleProperty,
                ShapeDashStyle.LineDashStyleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineWidthProperty, ShapeDashStyle.LineWidthProperty,
                true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty, ShapeRotate.AngleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty, ShapeRotate.RotatePositionProperty,
                true));
            relations.Add(new UIPropertyRelation(GraphicsFill.UseFillProperty, ShapeFill.UseFillProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.ForegroundFillColorProperty,
                ShapeFill.ForegroundFillColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.BackgroundFillColorProperty,
                ShapeFill.BackgroundFillColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.FillTypeProperty, ShapeFill.FillTypeProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientOrientationProperty,
                ShapeFill.GradientOrientationProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.GradientTypeProperty, ShapeFill.GradientTypeProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsFill.TextureUriProperty, ShapeFill.TextureUriProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.UseShadowProperty, ShapeShadow.UseShadowProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowColorProperty, ShapeShadow.ShadowColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowXProperty, ShapeShadow.ShadowXProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowYProperty, ShapeShadow.ShadowYProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        #endregion UIPropertyRelation Builder

        #region ISetUIPropertyValue

        /// <summary>
        /// Tests the relation against each known property in turn and writes the value into the
        /// matching part of the normal info. The first match wins, and anything unmatched goes to
        /// the base. Every value is turned into a string and parsed back, so a boxed double 45 and
        /// the string "45" both set 45.0. A null value throws at ToString.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.UIProperty == EllipseGraphicsBase.StartAngleProperty)
            {
                NormalInfo.Angle.StartAngle = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == EllipseGraphicsBase.EndAngleProperty)
            {
                NormalInfo.Angle.EndAngle = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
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
                // Parsing the string form means the lock flag accepts a boxed bool or the text
                // "True" or "False" in any letter case.
                NormalInfo.Position.IsLocked = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
            {
                NormalInfo.BorderStyle.IsLineUsed = bool.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
            {
                // Colours are stored as the value's string form with no parsing, so whatever text
                // the view property produces is kept as is.
                NormalInfo.BorderStyle.LineColor = value.ToString();
            }
            else if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
            {
                // Enum.Parse accepts a member name or a numeric string and throws when the text
                // matches no member of the enum.
                NormalInfo.BorderStyle.LineDashStyle = (DashStyleType)Enum.Parse(typeof(DashStyleType), value.ToString());
            }
            else if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
            {
                NormalInfo.BorderStyle.LineWidth = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRotate.AngleProperty)
            {
                NormalInfo.Rotate.Angle = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
            {
                // The rotate position goes through the same Enum.Parse route as the dash style, so
                // it must match a member of its own enum.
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
                NormalInfo.Fill.GradientOrientation = (GradientOrientationType)Enum.Parse(typeof (GradientOrientationType), value.ToString());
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
                base.SetUIPropertyValue(relation, value);
            }
        }

        #endregion ISetUIPropertyValue

        #region IGetUIPropertyValue

        /// <summary>
        /// Mirrors SetUIPropertyValue branch by branch but returns the typed value from the normal
        /// info, such as a double or an enum, not a string. Relations not listed here go to the
        /// base.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.UIProperty == EllipseGraphicsBase.StartAngleProperty)
            {
                return NormalInfo.Angle.StartAngle;
            }
            if (relation.UIProperty == EllipseGraphicsBase.EndAngleProperty)
            {
                return NormalInfo.Angle.EndAngle;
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

            return base.GetUIPropertyValue(relation);
        }

        #endregion IGetUIPropertyValue

        #region GetXamlAttributeName

        /// <summary>
        /// Gives some attributes the custom presentation namespace by prefixing it to the name the
        /// base would produce; all other attributes keep the base name unchanged.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // IsLocked is owned by DesignTimeProperties, not by any of the shape attached types
            // tested below, so it needs its own test to get the same namespace.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                //*特殊处理（IsLocked属性）
                return XNamespace.Get(@"http://schemas.torvoto.com/xaml/presentation") +
                       base.GetXamlAttributeName(relation).ToString();
            }
            // Matching by owner type covers every attached property of the dash style, radius,
            // rotate, fill and shadow types without listing each one.
            if (relation.UIProperty.OwnerType == typeof (ShapeDashStyle) ||
                relation.UIProperty.OwnerType == typeof (ShapeRadius) ||
                relation.UIProperty.OwnerType == typeof (ShapeRotate) ||
                relation.UIProperty.OwnerType == typeof (ShapeFill) ||
                relation.UIProperty.OwnerType == typeof (ShapeShadow))
            {
                return XNamespace.Get(@"http://schemas.torvoto.com/xaml/presentation") +
                       base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        #endregion GetXamlAttributeName

        #region UpdateDisplayNameCore
        /// <summary>
        /// Builds the name from the component name with id, then in brackets the control address
        /// abbreviation when the dynamic graph is in use, then X, Y, width, height and rotation
        /// angle. For example, with the dynamic graph off and a 100 by 50 sector at (10, 20)
        /// rotated 30, the bracketed part reads [10,20,100,50,30]; with it on, the abbreviation and
        /// a comma come first.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var sb = new StringBuilder();
            sb.Append(ComponentNameWithId);
            sb.Append(": [");
            // The null check covers components whose dynamic graph was never created, such as
            // graph library components.
            if (DynamicGraphInfo != null && DynamicGraphInfo.UseDynamicGraph)
            {
                sb.AppendFormat("{0},", DynamicGraphInfo.ControlAddress.Abbreviation);
            }
            if (NormalInfo != null)
            {
                sb.AppendFormat("{0},{1},{2},{3},{4}]", NormalInfo.Position.X, NormalInfo.Position.Y,
                                NormalInfo.Position.Width, NormalInfo.Position.Height, NormalInfo.Rotate.Angle);
            }
            DisplayName = sb.ToString();
        }


        /// <summary>
        /// Base handling runs first. Afterwards the name and icon are refreshed when the changed
        /// child is the position, rotation or control address object, or when the reported property
        /// name matches the use flag, control address, position or rotate property. Nothing is
        /// refreshed while NormalInfo is null.
        /// </summary>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (NormalInfo != null &&
                (e.ChildObject == NormalInfo.Position || e.ChildObject == NormalInfo.Rotate || (DynamicGraphInfo != null && e.ChildObject == DynamicGraphInfo.ControlAddress)  ||
                (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name
                    || e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name
                    || e.PropertyChangedArgs.PropertyName == SectorNormalInfo.PositionProperty.Name
                    || e.PropertyChangedArgs.PropertyName == SectorNormalInfo.RotateProperty.Name)
                ))
                )
            {
                // The display name is rebuilt before the icon key, and both are read from the
                // current child values.
                UpdateDisplayName();
                //更新图标
                UpdateIconKey();
            }
        }
        #endregion

        #region IGraphicsFillable Members

        /// <summary>
        /// This explicit interface implementation exposes the fill and returns null instead of
        /// throwing when the normal info is missing.
        /// </summary>
        GraphicsFill IGraphicsFillable.Fill
        {
            get
            {
                if (NormalInfo != null)
                {
                    return NormalInfo.Fill;
                }
                return null;
            }
        }

        #endregion IGraphicsFillable Members

        #region IGraphicsDashStylable Members

        /// <summary>
        /// Exposes the border style as the dash style, with the same null guard as the fill.
        /// </summary>
        GraphicsDashStyle IGraphicsDashStylable.DashStyle
        {
            get
            {
                if (NormalInfo != null)
                {
                    return NormalInfo.BorderStyle;
                }
                return null;
            }
        }

        #endregion IGraphicsDashStylable Members

        #region UpdateIconKeyCore
        /// <summary>
        /// Every sector gets the same key, whatever its fill, rotation or dynamic graph settings.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            string iconKey = string.Empty;
            iconKey = "Icon.FenviDor.Sector";

            IconKey = iconKey;
        }
        #endregion
        
        #region IComponentDtoSerializerSupport members

        /// <summary>
        /// Csla's data portal fetches a child from the DTO, which the Child_Fetch method below
        /// receives.
        /// </summary>
        public static SectorInfo FetchAsChild(SectorInfoDto sectorInfoDto)
        {
            return DataPortal.FetchChild<SectorInfo>(sectorInfoDto);
        }

        /// <summary>
        /// A null DTO is rejected before anything is set. Each child is then loaded only when the
        /// DTO carries it, and a missing part leaves that property unassigned, so a DTO saved from
        /// a graph library component comes back without lamp, dynamic graph or display settings.
        /// The base fetch runs after the children are in place.
        /// </summary>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(SectorInfoDto sectorInfoDto)
        {
            if (sectorInfoDto == null)
            {
                throw new ArgumentNullException("sectorInfoDto");
            }

            using (BypassPropertyChecks)
            {
                if (sectorInfoDto.NormalInfo != null)
                {
                    NormalInfo = SectorNormalInfo.FetchAsChild(sectorInfoDto.NormalInfo);
                }
                if (sectorInfoDto.LampInfo != null)
                {
                    LampInfo = LampForClosedGraphInfo.FetchAsChild(sectorInfoDto.LampInfo);
                }
                if (sectorInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(sectorInfoDto.DynamicGraphInfo);
                }
                if (sectorInfoDto.DisplayInfo != null)
                {
                    DisplayInfo = DisplaySettingInfo.FetchAsChild(sectorInfoDto.DisplayInfo);
                }
            }

            base.Child_Fetch(sectorInfoDto);
        }

        /// <summary>
        /// Fills the given DTO in place and returns the same instance. For each child that is
        /// present, an existing child DTO is overwritten, or a new one is created when that part is
        /// null. Absent children leave their DTO part untouched. A null DTO throws, and the base
        /// save runs last.
        /// </summary>
        public SectorInfoDto Save(SectorInfoDto sectorInfoDto)
        {
            if (sectorInfoDto == null)
            {
                throw new ArgumentNullException("sectorInfoDto");
            }
            if (NormalInfo != null)
            {
                if (sectorInfoDto.NormalInfo == null)
                {
                    sectorInfoDto.NormalInfo = new SectorNormalInfoDto();
                }
                NormalInfo.Save(sectorInfoDto.NormalInfo);
            }
            if (LampInfo != null)
            {
                if (sectorInfoDto.LampInfo == null)
                {
                    sectorInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                LampInfo.Save(sectorInfoDto.LampInfo);
            }
            if (DynamicGraphInfo!=null)
            {
                if (sectorInfoDto.DynamicGraphInfo == null)
                {
                    sectorInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                DynamicGraphInfo.Save(sectorInfoDto.DynamicGraphInfo);
            }
            if (DisplayInfo != null)
            {
                if (sectorInfoDto.DisplayInfo == null)
                {
                    sectorInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                DisplayInfo.Save(sectorInfoDto.DisplayInfo);
            }

            base.Save(sectorInfoDto);

            return sectorInfoDto;
        }

        #endregion
        
        #region ISectorModel 成员

        /// <summary>
        /// Passes the unrotated bounds of Position and a draw parameter built from the rotation
        /// settings to the native routine, and returns its rectangle as is; NormalInfo must be set.
        /// </summary>
        public override Rect GetBoundsRelativeToParentExcludeBorder()
        {
            return NativeMethods.FGLGetDstRect(Position.GetBounds(), ComponentUtils.GetDrawPrm(NormalInfo.Rotate));
        }

        #endregion
        
        #region ISectorModel 成员

        /// <summary>
        /// These members expose the child objects through the model interfaces, and each returns
        /// null when its child was never created, as for graph library components.
        /// </summary>
        public ILampForClosedGraphModel Lamp
        {
            get { return LampInfo; }
        }

        public IDynamicGraphModel DynamicGraph
        {
            get { return DynamicGraphInfo; }
        }

        public IDisplaySettingModel DisplaySetting
        {
            get { return DisplayInfo; }
        }

        #endregion
    }
}
