/*
 * Defines the data model for a straight-line graphic in the designer, built on the CSLA
 * business-object framework. The line's geometry, arrow, dash and rotation live in a child
 * NormalInfo object, and three optional children hold lamp, dynamic-graph and display settings.
 * The designer's UI properties are paired with model properties, and values are read and written
 * through those pairs. It also builds the XAML element and attribute names for the view. Objects
 * are built by the create or fetch data-portal paths, copied back into a DTO by Save, and keep
 * their display name current when child values change.
 */
namespace FenviDor.Components.Graphicses {
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;

    using Csla;
    using Csla.Core;

    using Torvoto.Obdetor.Commons.Windows;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Win32;

    [Serializable]
    [ResourceKey("直线")]
    public class LineInfo : VectorComponentBase<LineInfo>, IGraphicsDashStylable,
                            FenviDor.Hmi.Components.Graphicses.Line.ILineModel,
                            FenviDor.Hmi.Components.IComponentModel,
                            FenviDor.Hmi.Components.IGraphicModel,
                            FenviDor.Hmi.IHasComment {
        #region Fields

        private const string DesignerNamespace = "http://schemas.designer.example/xaml/presentation";

        /// <summary>
        /// Registered as a child relationship, so changes inside the child reach this object
        /// through OnChildChanged and take part in its saved state; the same applies to the three
        /// registrations below.
        /// </summary>
        public static readonly PropertyInfo<LineNormalInfo> NormalInfoProperty = RegisterProperty<LineNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<LampForUnClosedGraphInfo> LampInfoProperty = RegisterProperty<LampForUnClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<DisplaySettingInfo> DisplayInfoProperty = RegisterProperty<DisplaySettingInfo>(c => c.DisplayInfo, RelationshipTypes.Child);

        #endregion

        #region ILine

        /// <summary>
        /// Exposes LampInfo under the HMI interface type; it is null when the component was created
        /// as a graph-library component or fetched without lamp data.
        /// </summary>
        FenviDor.Hmi.Components.Graphicses.Lamp.ILampForUnClosedGraphModel FenviDor.Hmi.Components.Graphicses.Line.ILineModel.Lamp {
            get {
                return LampInfo;
            }
        }


        FenviDor.Hmi.Components.Graphicses.DynamicGraph.IDynamicGraphModel FenviDor.Hmi.Components.Graphicses.Line.ILineModel.DynamicGraph {
            get {
                return this.DynamicGraphInfo;
            }
        }

        FenviDor.Hmi.Components.Graphicses.DisplaySetting.IDisplaySettingModel FenviDor.Hmi.Components.Graphicses.Line.ILineModel.DisplaySetting {
            get {
                return DisplayInfo;
            }
        }
        #endregion

        #region 基类属性重写

        /// <summary>
        /// Every instance reports the fixed line graphic type, whatever its children contain.
        /// </summary>
        public override Hmi.GraphicType GraphicType {
            get { return Hmi.GraphicTypes.Line; }
        }

        public LineNormalInfo NormalInfo {
            get {
                return GetProperty(NormalInfoProperty);
            }
            private set {
                SetProperty(NormalInfoProperty, value);
            }
        }

        /// <summary>
        /// Delegates to NormalInfo, so NormalInfo must be set before position is read; both
        /// creation paths set it when data is available.
        /// </summary>
        public override IEditableGraphicsPosition Position {
            get { return NormalInfo.Position; }
        }
        #endregion

        #region IPipLine2

        public LampForUnClosedGraphInfo LampInfo {
            get {
                return GetProperty(LampInfoProperty);
            }
            private set {
                SetProperty(LampInfoProperty, value);
            }
        }
        #endregion

        /// <summary>
        ///   动态线
        /// </summary>
        public DynamicGraphInfo DynamicGraphInfo {
            get {
                return GetProperty(DynamicGraphInfoProperty);
            }
            private set {
                SetProperty(DynamicGraphInfoProperty, value);
            }
        }

        /// <summary>
        /// Unlike the other child properties, this setter is public, so outside code can replace
        /// the display settings child.
        /// </summary>
        public DisplaySettingInfo DisplayInfo {
            get {
                return GetProperty(DisplayInfoProperty);
            }
            set {
                SetProperty(DisplayInfoProperty, value);
            }
        }

        #region Factory Methods

        /// <summary>
        /// The componentId is handed to the child data portal as its criteria argument; the
        /// parameterless Child_Create below fills the children.
        /// </summary>
        public static LineInfo CreateAsChild(int componentId) {
            return DataPortal.CreateChild<LineInfo>(componentId);
        }

        #endregion

        #region DataPortal

        /// <summary>
        /// BypassPropertyChecks lets the children be assigned during construction without running
        /// property rules. NormalInfo is always created, but the lamp, dynamic-graph and display
        /// children are created only for components outside the graph library, so code elsewhere
        /// must allow them to be null. The base Child_Create runs after the children exist.
        /// </summary>
        protected override void Child_Create() {
            using (BypassPropertyChecks) {
                NormalInfo = LineNormalInfo.CreateAsChild();
                if (!IsGraphLibraryComponent) {
                    LampInfo = LampForUnClosedGraphInfo.CreateAsChild();
                    this.DynamicGraphInfo = Graphicses.DynamicGraphInfo.CreateAsChild();
                    DisplayInfo = DisplaySettingInfo.CreateAsChild();
                }
            }
            base.Child_Create();
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// The view type's name also becomes the XAML element name in GetViewXamlNode, so changing
        /// it changes the generated markup.
        /// </summary>
        public override Type ViewType {
            get {
                return typeof(Line);
            }
        }

        /// <summary>
        /// Builds the root element in the designer namespace, named after ViewType, and declares
        /// the "fsSharps" prefix for that namespace plus the standard WPF presentation namespace as
        /// the default, so attributes placed in the designer namespace by GetXamlAttributeName
        /// resolve to the prefix.
        /// </summary>
        protected override XElement GetViewXamlNode() {
            return new XElement(XNamespace.Get(DesignerNamespace) +
                                this.ViewType.Name,
                                new XAttribute(XNamespace.Xmlns + "fsSharps",
                                               DesignerNamespace),
                                new XAttribute("xmlns",
                                               "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// Each pair links a model property to a dependency property of the view. Every pair added
        /// here needs a matching branch in SetUIPropertyValue and GetUIPropertyValue; a pair
        /// without one falls through to the base class. Base relations are added last, after this
        /// class's pairs.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations) {
            relations.Add(new UIPropertyRelation(LineNormalInfo.PointCollectProperty, PointsGraphicsBase.PointCollectionStringProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            // Model X and Y map to the Canvas attached Left and Top properties, so the line is
            // placed by its canvas offsets.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));

            relations.Add(new UIPropertyRelation(LineNormalInfo.LineTypeProperty, Line.LineTypeProperty));

            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty,
                                                 DesignTimeProperties.IsLockedProperty,
                                                 true));

            relations.Add(new UIPropertyRelation(GraphicsArrow.UseArrowProperty, ShapeArrow.UseArrowProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsArrow.ArrowStyleProperty, ShapeArrow.ArrowStyleProperty, true));

            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.IsLineUsedProperty, ShapeDashStyle.IsLineUsedProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineColorProperty, ShapeDashStyle.LineColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineDashStyleProperty, ShapeDashStyle.LineDashStyleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsDashStyleBase<GraphicsDashStyle>.LineWidthProperty, ShapeDashStyle.LineWidthProperty, true));

            relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty, ShapeRotate.AngleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty, ShapeRotate.RotatePositionProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Matches the relation against a fixed chain of checks and writes into NormalInfo or its
        /// Position, GraphicsArrow, BorderStyle or Rotate child, returning at the first match.
        /// Every branch turns the value into a string and parses it, so the value may arrive as a
        /// typed value or as its text form, but it must not be null. Numbers use Double.Parse with
        /// the current culture, and enums use Enum.Parse by name.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value) {

            if (relation.UIProperty == PointsGraphicsBase.PointCollectionStringProperty) {
                NormalInfo.PointCollect = value.ToString();
                return;
            }

            // Size and offset are matched on the model property, while the other branches match
            // the UI property, because these four relations share dependency properties that the
            // base FrameworkElement and Canvas relations may also use.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty) {
                NormalInfo.Position.Width = Double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty) {
                NormalInfo.Position.Height = Double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty) {
                NormalInfo.Position.X = Double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty) {
                NormalInfo.Position.Y = Double.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty) {
                NormalInfo.Position.IsLocked = Boolean.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeArrow.UseArrowProperty) {
                NormalInfo.GraphicsArrow.UseArrow = Boolean.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeArrow.ArrowStyleProperty) {
                // Enum.Parse accepts either the member name or its numeric text, so both "3" and
                // the name of a member are accepted; text that matches neither throws.
                NormalInfo.GraphicsArrow.ArrowStyle = (ArrowStyleType)Enum.Parse(typeof(ArrowStyleType), value.ToString());
                return;
            }

            if (relation.UIProperty == Line.LineTypeProperty) {
                NormalInfo.LineType = (Hmi.Components.Graphicses.LineType)Enum.Parse(typeof(Hmi.Components.Graphicses.LineType), value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty) {
                NormalInfo.BorderStyle.IsLineUsed = Boolean.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeDashStyle.LineColorProperty) {
                NormalInfo.BorderStyle.LineColor = value.ToString();
                return;
            }
            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty) {
                NormalInfo.BorderStyle.LineDashStyle = (DashStyleType)Enum.Parse(typeof(DashStyleType), value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty) {
                NormalInfo.BorderStyle.LineWidth = Double.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == ShapeRotate.AngleProperty) {
                NormalInfo.Rotate.Angle = Double.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == ShapeRotate.RotatePositionProperty) {
                NormalInfo.Rotate.RotatePosition = (RotatePositionType)Enum.Parse(typeof(RotatePositionType), value.ToString());
                return;
            }

            // Relations not handled above, such as those added by base.AddUiPropertiesRelation,
            // are passed to the base implementation.
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue check for check, returning the typed model value instead of a
        /// string, for example a double for Width or an enum member for ArrowStyle. Relations that
        /// match nothing here go to the base class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation) {
            if (relation.UIProperty == PointsGraphicsBase.PointCollectionStringProperty) {
                return NormalInfo.PointCollect;
            }


            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty) {
                return NormalInfo.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty) {
                return NormalInfo.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty) {
                return NormalInfo.Position.X;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty) {
                return NormalInfo.Position.Y;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty) {
                return NormalInfo.Position.IsLocked;
            }

            if (relation.UIProperty == ShapeArrow.UseArrowProperty) {
                return NormalInfo.GraphicsArrow.UseArrow;
            }
            if (relation.UIProperty == ShapeArrow.ArrowStyleProperty) {
                return NormalInfo.GraphicsArrow.ArrowStyle;
            }

            if (relation.UIProperty == Line.LineTypeProperty) {
                return NormalInfo.LineType;
            }

            if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty) {
                return NormalInfo.BorderStyle.IsLineUsed;
            }
            if (relation.UIProperty == ShapeDashStyle.LineColorProperty) {
                return NormalInfo.BorderStyle.LineColor;
            }
            if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty) {
                return NormalInfo.BorderStyle.LineDashStyle;
            }
            if (relation.UIProperty == ShapeDashStyle.LineWidthProperty) {
                return NormalInfo.BorderStyle.LineWidth;
            }

            if (relation.UIProperty == ShapeRotate.AngleProperty) {
                return NormalInfo.Rotate.Angle;
            }
            if (relation.UIProperty == ShapeRotate.RotatePositionProperty) {
                return NormalInfo.Rotate.RotatePosition;
            }


            return base.GetUIPropertyValue(relation);
        }


        /// <summary>
        /// The lock flag and every attached property owned by ShapeDashStyle, ShapeRotate or
        /// ShapeArrow are written with the designer namespace in front of the base attribute name,
        /// so they serialize under the prefix declared by GetViewXamlNode; all other attributes
        /// keep the base name unchanged.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation) {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty) {
                return XNamespace.Get(DesignerNamespace) + base.GetXamlAttributeName(relation).ToString();
            }

            if (relation.UIProperty.OwnerType == typeof(ShapeDashStyle) ||
                relation.UIProperty.OwnerType == typeof(ShapeRotate) ||
                relation.UIProperty.OwnerType == typeof(ShapeArrow)) {
                return XNamespace.Get(DesignerNamespace) + base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        #endregion

        #region UpdateDisplayName

        /// <summary>
        /// Builds the text as name, then ": [", then the dynamic-graph address abbreviation when
        /// dynamic graphing is on, then position and angle. For example, name Line1, dynamic
        /// graphing off, X 10, Y 20, Width 100, Height 50 and Angle 0 give "Line1:
        /// [10,20,100,50,0]".
        /// </summary>
        protected override void UpdateDisplayNameCore() {
            StringBuilder attachments = new StringBuilder();
            attachments.Append(ComponentNameWithId);
            attachments.Append(": [");
            //动态线
            if (DynamicGraphInfo != null && DynamicGraphInfo.UseDynamicGraph) {
                // The trailing comma separates the abbreviation from the X value appended next.
                attachments.AppendFormat("{0},", DynamicGraphInfo.ControlAddress.Abbreviation);
            }
            if (NormalInfo != null) {
                attachments.AppendFormat("{0},{1},{2},{3},{4}]",
                            NormalInfo.Position.X,
                            NormalInfo.Position.Y,
                            NormalInfo.Position.Width,
                            NormalInfo.Position.Height,
                            NormalInfo.Rotate.Angle);
            }

            DisplayName = attachments.ToString();
        }

        /// <summary>
        /// The base handler runs first, then the display name and icon key are refreshed only when
        /// the change comes from Position, Rotate or the dynamic address object, or when the
        /// changed property name is one of the four listed. Other child changes, such as a border
        /// color, leave the display name as it was.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e) {
            //从设计界面上修改值，并没有修改cslainfo里的值。
            //因此，从界面修改值的时候更改componetname。
            base.OnChildChanged(e);
            if (NormalInfo != null &&
                (e.ChildObject == NormalInfo.Position ||
                 e.ChildObject == NormalInfo.Rotate ||
                 (DynamicGraphInfo != null && e.ChildObject == DynamicGraphInfo.ControlAddress) ||
                ((e.PropertyChangedArgs != null) && ((e.PropertyChangedArgs.PropertyName == Graphicses.DynamicGraphInfo.UseDynamicGraphProperty.Name) ||
                                                    (e.PropertyChangedArgs.PropertyName == Graphicses.DynamicGraphInfo.ControlAddressProperty.Name) ||
                                                    (e.PropertyChangedArgs.PropertyName == LineNormalInfo.PositionProperty.Name) ||
                                                    (e.PropertyChangedArgs.PropertyName == LineNormalInfo.RotateProperty.Name))))) {
                UpdateDisplayName();
                UpdateIconKey();
            }

        }
        /// <summary>
        /// Returns null when NormalInfo is missing instead of throwing, so callers of the
        /// dash-style interface must handle null.
        /// </summary>
        GraphicsDashStyle IGraphicsDashStylable.DashStyle {
            get {
                return NormalInfo == null ? null : NormalInfo.BorderStyle;
            }
        }
        #endregion

        #region UpdateIconKey

        /// <summary>
        /// The key is always the same fixed value, so refreshing it after a child change sets the
        /// same key again.
        /// </summary>
        protected override void UpdateIconKeyCore() {
            var key = string.Empty;
            key = "Icon.FenviDor.Line";
            IconKey = key;
        }
        #endregion

        #region DataPortal_Fetch

        /// <summary>
        /// Runs the private Child_Fetch below through the child data portal, with the DTO as its
        /// criteria.
        /// </summary>
        public static LineInfo FetchAsChild(LineInfoDto lineInfoDto) {
            return DataPortal.FetchChild<LineInfo>(lineInfoDto);
        }

        /// <summary>
        /// Throws when the DTO is null. Each child is loaded only when its DTO part is present; a
        /// missing part leaves that child unset rather than default-created, so a fetched line can
        /// lack children that Child_Create would have made. The base fetch runs afterwards with the
        /// same DTO.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(LineInfoDto lineInfoDto) {
            if (lineInfoDto == null) {
                throw new ArgumentNullException("lineInfoDto");
            }

            using (BypassPropertyChecks) {
                if (lineInfoDto.NormalInfo != null)
                    NormalInfo = LineNormalInfo.FetchAsChild(lineInfoDto.NormalInfo);
                if (lineInfoDto.LampInfo != null)
                    LampInfo = LampForUnClosedGraphInfo.FetchAsChild(lineInfoDto.LampInfo);
                if (lineInfoDto.DynamicGraphInfo != null)
                    this.DynamicGraphInfo = Graphicses.DynamicGraphInfo.FetchAsChild(lineInfoDto.DynamicGraphInfo);
                if (lineInfoDto.DisplayInfo != null)
                    DisplayInfo = DisplaySettingInfo.FetchAsChild(lineInfoDto.DisplayInfo);
            }
            base.Child_Fetch(lineInfoDto);
        }

        #endregion

        #region DataPortal_Save

        /// <summary>
        /// Writes this object into the caller's DTO and returns that same instance. For each child
        /// that exists, a missing DTO part is created first and the child then saves into it. DTO
        /// parts for null children are left untouched, so stale data already in them stays. Base
        /// fields are saved last.
        /// </summary>
        public LineInfoDto Save(LineInfoDto lineInfoDto) {
            if (lineInfoDto == null) {
                throw new ArgumentNullException("lineInfoDto");
            }

            if (NormalInfo != null) {
                if (lineInfoDto.NormalInfo == null) {
                    lineInfoDto.NormalInfo = new LineNormalInfoDto();
                }
                NormalInfo.Save(lineInfoDto.NormalInfo);
            }
            if (LampInfo != null) {
                if (lineInfoDto.LampInfo == null) {
                    lineInfoDto.LampInfo = new LampForUnClosedGraphInfoDto();
                }
                LampInfo.Save(lineInfoDto.LampInfo);
            }
            if (this.DynamicGraphInfo != null) {
                if (lineInfoDto.DynamicGraphInfo == null) {
                    lineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }
                this.DynamicGraphInfo.Save(lineInfoDto.DynamicGraphInfo);
            }
            if (DisplayInfo != null) {
                if (lineInfoDto.DisplayInfo == null) {
                    lineInfoDto.DisplayInfo = new DisplaySettingInfoDto();
                }
                DisplayInfo.Save(lineInfoDto.DisplayInfo);
            }
            base.Save(lineInfoDto);
            return lineInfoDto;
        }

        #endregion

        /// <summary>
        ///   获得当前组件相对于父控件的边界RECT
        /// </summary>
        public override Rect GetBoundsRelativeToParentExcludeBorder() {
            // Passes the unrotated bounds from Position and the rotation's draw parameters to the
            // native routine and returns the rectangle it gives back. NormalInfo and its Rotate
            // must be set.
            return NativeMethods.FGLGetDstRect(Position.GetBounds(), NormalInfo.Rotate.GetDrawPrm());
        }

        #region Constructor

        /// <summary>
        /// The data portal calls this parameterless constructor before Child_Create or Child_Fetch
        /// fills in the children.
        /// </summary>
        public LineInfo() {

        }

        #endregion
    }
}
