/*
 * Models an arc graphic as a CSLA business object and connects it to a WPF Arc view. Child_Create
 * or Child_Fetch builds the child objects (normal geometry and style, lamp, dynamic-graph and
 * display settings), and Save copies them back into an ArcInfoDto. AddUiPropertiesRelation pairs
 * model properties with view dependency properties. SetUIPropertyValue and GetUIPropertyValue then
 * route each pair to the matching NormalInfo member, parsing incoming values from their string
 * form. Child changes that touch position, rotation or the dynamic-graph address rebuild the
 * display name and icon key.
 */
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
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.Lamp;

namespace FenviDor.Components.Graphicses
{
  /// <summary>
  /// Geometry, border and rotation all live under NormalInfo. The other three children stay null
  /// for a graph-library component created new, so code that reads them checks for null first.
  /// </summary>
  [Serializable]
  [ResourceKey("弧")]
  public class ArcInfo : VectorComponentBase<ArcInfo>, IGraphicsDashStylable, IArcModel
  {
    /// <summary>
    /// This namespace is used for the view's root element, for its fsSharps prefix declaration and
    /// for the attributes that GetXamlAttributeName requalifies.
    /// </summary>
    private const string PresentationNamespace = "http://schemas.vendor.example/xaml/presentation";

    public override GraphicType GraphicType
    {
      get { return GraphicTypes.Arc; }
    }
    
    #region Property Definitions
    /// <summary>
    /// Registered as a child relationship, so CSLA tracks NormalInfo's edit state and raises
    /// ChildChanged for it. The private setter means only create and fetch replace it.
    /// </summary>
    public static readonly PropertyInfo<ArcNormalInfo> NormalInfoProperty =
      RegisterProperty<ArcNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

    public ArcNormalInfo NormalInfo
    {
      get { return GetProperty(NormalInfoProperty); }
      private set { SetProperty(NormalInfoProperty, value); }
    }

    public static readonly PropertyInfo<LampForUnClosedGraphInfo> LampInfoProperty =
      RegisterProperty<LampForUnClosedGraphInfo>(c => c.LampInfo, RelationshipTypes.Child);

    public LampForUnClosedGraphInfo LampInfo
    {
      get { return GetProperty(LampInfoProperty); }
      private set { SetProperty(LampInfoProperty, value); }
    }

    public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
      RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

    public DynamicGraphInfo DynamicGraphInfo
    {
      get { return GetProperty(DynamicGraphInfoProperty); }
      private set { SetProperty(DynamicGraphInfoProperty, value); }
    }

    /// <summary>
    /// Unlike the other three children, DisplayInfo is registered without RelationshipTypes.Child
    /// and has a public setter.
    /// </summary>
    public static readonly PropertyInfo<DisplaySettingInfo> DisplayInfoProperty =
      RegisterProperty<DisplaySettingInfo>(c => c.DisplayInfo);

    public DisplaySettingInfo DisplayInfo
    {
      get { return GetProperty(DisplayInfoProperty); }
      set { SetProperty(DisplayInfoProperty, value); }
    }

    /// <summary>
    /// There is no null check here, so this needs NormalInfo. Child_Create always sets NormalInfo,
    /// but Child_Fetch sets it only when the DTO carries it.
    /// </summary>
    public override IEditableGraphicsPosition Position
    {
      get { return NormalInfo.Position; }
    }

    /// <summary>
    /// Lamp, DynamicGraph and DisplaySetting expose the children through their model interfaces and
    /// return null when that child was never created.
    /// </summary>
    public ILampForUnClosedGraphModel Lamp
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

    #region Create and Fetch
    /// <summary>
    /// Creates the object through the CSLA data portal, passing componentId on as the create
    /// criteria.
    /// </summary>
    public static ArcInfo CreateAsChild(int componentId)
    {
      return DataPortal.CreateChild<ArcInfo>(componentId);
    }

    /// <summary>
    /// BypassPropertyChecks lets the private setters assign without running rule and authorization
    /// checks. Graph-library components get only NormalInfo. base.Child_Create runs after the
    /// children exist.
    /// </summary>
    protected override void Child_Create()
    {
      using (BypassPropertyChecks)
      {
        NormalInfo = ArcNormalInfo.CreateAsChild();
        if (!IsGraphLibraryComponent)
        {
          LampInfo = LampForUnClosedGraphInfo.CreateAsChild();
          DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
          DisplayInfo = DisplaySettingInfo.CreateAsChild();
        }
      }
      base.Child_Create();
    }
    #endregion

    #region GraphicsWrap Functions
    public override Type ViewType
    {
      get { return typeof(Arc); }
    }

    /// <summary>
    /// Builds an empty root element named after the view type in the presentation namespace. It
    /// declares that namespace under the fsSharps prefix and the standard WPF presentation
    /// namespace as the default.
    /// </summary>
    protected override XElement GetViewXamlNode()
    {
      return new XElement((XNamespace)PresentationNamespace + this.ViewType.Name,
                          new XAttribute(XNamespace.Xmlns + "fsSharps", PresentationNamespace),
                          new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
    }

    /// <summary>
    /// Each relation pairs a model property with a view property. The extra true argument is passed
    /// for every pair except the two angles, width and height. The base adds its own relations
    /// afterwards.
    /// </summary>
    protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
    {
      relations.Add(new UIPropertyRelation(GraphicsAngle.StartAngleProperty, EllipseGraphicsBase.StartAngleProperty));
      relations.Add(new UIPropertyRelation(GraphicsAngle.EndAngleProperty, EllipseGraphicsBase.EndAngleProperty));

      relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
      relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
      relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
      relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
      relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

      relations.Add(new UIPropertyRelation(GraphicsDashStyle.IsLineUsedProperty, ShapeDashStyle.IsLineUsedProperty, true));
      relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineColorProperty, ShapeDashStyle.LineColorProperty, true));
      relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineDashStyleProperty, ShapeDashStyle.LineDashStyleProperty, true));
      relations.Add(new UIPropertyRelation(GraphicsDashStyle.LineWidthProperty, ShapeDashStyle.LineWidthProperty, true));
      relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty, ShapeRotate.AngleProperty, true));
      relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty, ShapeRotate.RotatePositionProperty, true));
      base.AddUiPropertiesRelation(relations);
    }

    /// <summary>
    /// Matches relations in the same order as AddUiPropertiesRelation and writes the parsed value
    /// into NormalInfo. Angles, lock, line style and rotation are matched by view property; size
    /// and coordinates are matched by model property. Values go through ToString and Double.Parse
    /// with the current culture: for example, a boxed 45.0 becomes "45" and parses back to 45.0.
    /// Text that doesn't parse throws. Unmatched relations fall through to the base.
    /// </summary>
    public override void SetUIPropertyValue(UIPropertyRelation relation, Object value)
    {
      if (relation.UIProperty == EllipseGraphicsBase.StartAngleProperty)
      {
        NormalInfo.Angle.StartAngle = Double.Parse(value.ToString());
      }
      else if (relation.UIProperty == EllipseGraphicsBase.EndAngleProperty)
      {
        NormalInfo.Angle.EndAngle = Double.Parse(value.ToString());
      }
      else if (relation.ModelProperty == GraphicsPosition.WidthProperty)
      {
        NormalInfo.Position.Width = Double.Parse(value.ToString());
      }
      else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
      {
        NormalInfo.Position.Height = Double.Parse(value.ToString());
      }
      else if (relation.ModelProperty == GraphicsPosition.XProperty)
      {
        NormalInfo.Position.X = Double.Parse(value.ToString());
      }
      else if (relation.ModelProperty == GraphicsPosition.YProperty)
      {
        NormalInfo.Position.Y = Double.Parse(value.ToString());
      }
      else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
      {
        NormalInfo.Position.IsLocked = bool.Parse(value.ToString());
      }
      else if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
      {
        NormalInfo.BorderStyle.IsLineUsed = Boolean.Parse(value.ToString());
      }
      else if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
      {
        // The line color is stored as its string form rather than being parsed.
        NormalInfo.BorderStyle.LineColor = value.ToString();
      }
      else if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
      {
        // Enum.Parse takes a member name, so a value whose ToString is a DashStyleType name maps
        // back to that member.
        NormalInfo.BorderStyle.LineDashStyle =
          (DashStyleType) Enum.Parse(typeof (DashStyleType), value.ToString());
      }
      else if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
      {
        NormalInfo.BorderStyle.LineWidth =Double.Parse(value.ToString());
      }
      else if (relation.UIProperty == ShapeRotate.AngleProperty)
      {
        NormalInfo.Rotate.Angle = Double.Parse(value.ToString());
      }
      else if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
      {
        NormalInfo.Rotate.RotatePosition =
          (RotatePositionType)
          Enum.Parse(typeof (RotatePositionType), value.ToString());
      }
      else
      {
        base.SetUIPropertyValue(relation, value);
      }
    }

    /// <summary>
    /// Mirrors SetUIPropertyValue, reading the same NormalInfo members in the same order. It
    /// returns typed values (doubles, bool, enums, the color string) and passes anything else to
    /// the base.
    /// </summary>
    public override Object GetUIPropertyValue(UIPropertyRelation relation)
    {
      if (relation.UIProperty == EllipseGraphicsBase.StartAngleProperty)
      {
        return NormalInfo.Angle.StartAngle;
      }
      else if (relation.UIProperty == EllipseGraphicsBase.EndAngleProperty)
      {
        return NormalInfo.Angle.EndAngle;
      }
      else if (relation.ModelProperty == GraphicsPosition.WidthProperty)
      {
        return NormalInfo.Position.Width;
      }
      else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
      {
        return NormalInfo.Position.Height;
      }
      else if (relation.ModelProperty == GraphicsPosition.XProperty)
      {
        return NormalInfo.Position.X;
      }
      else if (relation.ModelProperty == GraphicsPosition.YProperty)
      {
        return NormalInfo.Position.Y;
      }
      else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
      {
        return NormalInfo.Position.IsLocked;
      }
      else if (relation.UIProperty == ShapeDashStyle.IsLineUsedProperty)
      {
        return NormalInfo.BorderStyle.IsLineUsed;
      }
      else if (relation.UIProperty == ShapeDashStyle.LineColorProperty)
      {
        return NormalInfo.BorderStyle.LineColor;
      }
      else if (relation.UIProperty == ShapeDashStyle.LineDashStyleProperty)
      {
        return NormalInfo.BorderStyle.LineDashStyle;
      }
      else if (relation.UIProperty == ShapeDashStyle.LineWidthProperty)
      {
        return NormalInfo.BorderStyle.LineWidth;
      }
      else if (relation.UIProperty == ShapeRotate.AngleProperty)
      {
        return NormalInfo.Rotate.Angle;
      }
      else if (relation.UIProperty == ShapeRotate.RotatePositionProperty)
      {
        return NormalInfo.Rotate.RotatePosition;
      }
      return base.GetUIPropertyValue(relation);
    }

    /// <summary>
    /// The lock property and properties owned by the shape attached-property types are re-qualified
    /// with the presentation namespace, so they resolve under the same prefix as the root element.
    /// The local name comes from the base's name text. All other properties keep the base name
    /// unchanged.
    /// </summary>
    protected override XName GetXamlAttributeName(UIPropertyRelation relation)
    {
      if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
      {
        return (XNamespace)PresentationNamespace + base.GetXamlAttributeName(relation).ToString();
      }
      else if (relation.UIProperty.OwnerType == typeof(ShapeDashStyle)
               || relation.UIProperty.OwnerType == typeof(ShapeRadius)
               || relation.UIProperty.OwnerType == typeof(ShapeRotate)
               || relation.UIProperty.OwnerType == typeof(ShapeFill)
               || relation.UIProperty.OwnerType == typeof(ShapeShadow))
      {
        return (XNamespace)PresentationNamespace + base.GetXamlAttributeName(relation).ToString();
      }
      return base.GetXamlAttributeName(relation);
    }

    #endregion

    #region GraphicModelBase Functions

    /// <summary>
    /// Writes ComponentNameWithId, then a bracketed list. When the dynamic graph is in use, the
    /// list starts with the control address abbreviation and a comma. It then holds X, Y, width,
    /// height and rotation angle. For example, with no dynamic graph, X 10, Y 20, width 100, height
    /// 50 and angle 0, the result is the name followed by ": [10,20,100,50,0]". The closing bracket
    /// is written only with the NormalInfo part.
    /// </summary>
    protected override void UpdateDisplayNameCore()
    {
      StringBuilder displayName = new StringBuilder();
      displayName.Append(this.ComponentNameWithId);
      displayName.Append(": [");

      if (DynamicGraphInfo != null && DynamicGraphInfo.UseDynamicGraph)
      {
        displayName.AppendFormat("{0},", DynamicGraphInfo.ControlAddress.Abbreviation);
      }

      if (NormalInfo != null)
      {
        displayName.AppendFormat("{0},{1},{2},{3},{4}]",
          NormalInfo.Position.X,
          NormalInfo.Position.Y,
          NormalInfo.Position.Width,
          NormalInfo.Position.Height,
          NormalInfo.Rotate.Angle);
      }

      DisplayName = displayName.ToString();
    }

    /// <summary>
    /// The base runs first. The display name and icon key are rebuilt when the changed child is
    /// Position, Rotate or the control address. They are also rebuilt when the property change
    /// names UseDynamicGraph, ControlAddress, Position or Rotate, whichever object raised it. Other
    /// edits, such as border style, leave them as they are. Nothing is updated while NormalInfo is
    /// null.
    /// </summary>
    protected override void OnChildChanged(ChildChangedEventArgs e)
    {
      base.OnChildChanged(e);

      //子元素存在判断
      if (NormalInfo != null)
      {
        //根据不同的子元素更新DisplayName

        if (e.ChildObject == NormalInfo.Position
          || e.ChildObject == NormalInfo.Rotate
          ||
          (DynamicGraphInfo != null && e.ChildObject == DynamicGraphInfo.ControlAddress)
          || (e.PropertyChangedArgs != null && (
            e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name
              || e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name
              || e.PropertyChangedArgs.PropertyName == ArcNormalInfo.PositionProperty.Name
              || e.PropertyChangedArgs.PropertyName == ArcNormalInfo.RotateProperty.Name)))
        {
          UpdateDisplayName();
          UpdateIconKey();
        }
      }
    }

    #endregion

    #region IDashStylable Members

    /// <summary>
    /// Explicit implementation that gives dash-style code the border style through the interface;
    /// it returns null when NormalInfo is absent.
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

    #endregion

    #region Custom IconKey functions

    /// <summary>
    /// The arc uses one fixed icon key whatever its state.
    /// </summary>
    protected override void UpdateIconKeyCore()
    {
      var type = string.Empty;

      type = "Icon.FenviDor.Arc";

      IconKey = type;
    }

    #endregion
    #region Fetch and Save

    /// <summary>
    /// Fetches through the data portal, which calls the private Child_Fetch with the DTO.
    /// </summary>
    public static ArcInfo FetchAsChild(ArcInfoDto arcInfoDto)
    {
      return DataPortal.FetchChild<ArcInfo>(arcInfoDto);
    }

    /// <summary>
    /// Throws on a null DTO, then rebuilds each child only when its DTO part exists. Unlike
    /// Child_Create, a missing part leaves that child null instead of creating a default.
    /// base.Child_Fetch runs after the children are set.
    /// </summary>
    [Obfuscation]
    private void Child_Fetch(ArcInfoDto arcInfoDto)
    {
      if (arcInfoDto == null) throw new ArgumentNullException("arcInfoDto");
      using (BypassPropertyChecks)
      {
        if (arcInfoDto.NormalInfo != null)
        {
          NormalInfo = ArcNormalInfo.FetchAsChild(arcInfoDto.NormalInfo);
        }
        if (arcInfoDto.LampInfo != null)
        {
          LampInfo = LampForUnClosedGraphInfo.FetchAsChild(arcInfoDto.LampInfo);
        }
        if (arcInfoDto.DynamicGraphInfo != null)
        {
          DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(arcInfoDto.DynamicGraphInfo);
        }
        if (arcInfoDto.DisplayInfo != null)
        {
          DisplayInfo = DisplaySettingInfo.FetchAsChild(arcInfoDto.DisplayInfo);
        }
      }

      base.Child_Fetch(arcInfoDto);
    }

    /// <summary>
    /// Writes each non-null child into the DTO, creating its DTO part only when absent, so an
    /// existing part is updated in place. Null children leave any existing DTO part untouched. The
    /// base then saves its own fields, and the same DTO instance is returned.
    /// </summary>
    public ArcInfoDto Save(ArcInfoDto arcInfoDto)
    {
      if (arcInfoDto == null) throw new ArgumentNullException("arcInfoDto");

      if (NormalInfo != null)
      {
        if (arcInfoDto.NormalInfo == null)
        {
          arcInfoDto.NormalInfo = new ArcNormalInfoDto();
        }
        NormalInfo.Save(arcInfoDto.NormalInfo);
      }
      if (LampInfo != null)
      {
        if (arcInfoDto.LampInfo == null)
        {
          arcInfoDto.LampInfo = new LampForUnClosedGraphInfoDto();
        }
        LampInfo.Save(arcInfoDto.LampInfo);
      }
      if (DynamicGraphInfo != null)
      {
        if (arcInfoDto.DynamicGraphInfo == null)
        {
          arcInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
        }
        DynamicGraphInfo.Save(arcInfoDto.DynamicGraphInfo);
      }
      if (DisplayInfo != null)
      {
        if (arcInfoDto.DisplayInfo == null)
        {
          arcInfoDto.DisplayInfo = new DisplaySettingInfoDto();
        }
        DisplayInfo.Save(arcInfoDto.DisplayInfo);
      }


      base.Save(arcInfoDto);

      return arcInfoDto;
    }
    #endregion

    #region ILimitedMovable

    /// <summary>
    /// Passes the position bounds and the rotation's draw parameters to a native helper and returns
    /// the rectangle it computes.
    /// </summary>
    public override Rect GetBoundsRelativeToParentExcludeBorder()
    {
      return
        NativeMethods.FGLGetDstRect(Position.GetBounds(),
                                    NormalInfo.Rotate.GetDrawPrm());
    }
    #endregion


    #region Construct Function

    /// <summary>
    /// Children are set by Child_Create or Child_Fetch, not by this constructor.
    /// </summary>
    public ArcInfo()
    {
    }

    #endregion
  }
}
