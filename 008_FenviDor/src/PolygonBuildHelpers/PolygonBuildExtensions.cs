/*
 * Converts a polygon component model into the nested structures the build emits, and a polygon
 * info object into a gallery drawing item. ToCmpPolygon gets the local device and the service
 * container from the build context. It fills a TCmpPolygon with bounds, pen, rotation, optional
 * visibility, lamp and dynamic-graph controls, brush, shadow and vertices, and turns any failure
 * in that work into a LocationFrames error that locates the polygon. ToGalleryGraphItem builds a
 * PolygonGraphItem from draw parameters and offset vertices. The many small internal methods each
 * cast an object argument to one concrete model or service type and read one member or call one
 * builder, so the two public methods hand untyped values between them.
 */
using System;
using System.Windows;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;

namespace PolygonBuildHelpers
{
  /// <summary>
  /// Keeps no state of its own: every member is static and reads only its arguments,
  /// BuildService.Instance and PolygonLocationTable.NormalInfo.
  /// </summary>
  internal static class PolygonBuildExtensions
  {
    /// <summary>
    /// NoInlining, repeated on every method here, keeps each method as its own call frame instead
    /// of letting the JIT fold it into its callers. The method reads polygon as a PolygonModel
    /// through the helpers; graphState may be null by default and is handed to both the pen and the
    /// brush builder.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static FenviDor.Build.Common.Structs.TCmpPolygon ToCmpPolygon(this object polygon, object buildContext, System.Windows.Vector offset, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphState = null)
    {
      // This check sits before the try, so a null context surfaces as ArgumentNullException and is
      // not turned into a LocationFrames error.
      if (buildContext == null)
      {
        throw new System.ArgumentNullException("buildContext");
      }

      // Goes context, then Services container, then HmiProjectService, then GetLocalDevice, and
      // casts the result to ILocalDevice; because this is outside the try, a failure here also
      // propagates unwrapped. The device's ColorBits feeds the pen, the brush and the shadow.
      FenviDor.Hmi.Device.ILocalDevice device = (FenviDor.Hmi.Device.ILocalDevice)GetLocalDevice19(GetDeviceService(GetServices(buildContext)));
      try
      {
        // The result nests three levels, TCmpPolygon._graph (a TCloseGraph) holding _graph (a
        // TCmpGraph); bounds, pen and rotation go on the inner level, brush and shadow on the
        // middle one. NormalInfo is fetched again on each access rather than cached.
        FenviDor.Build.Common.Structs.TCmpPolygon result = new FenviDor.Build.Common.Structs.TCmpPolygon()
        {_graph = new FenviDor.Build.Common.Structs.TCloseGraph()
        {_graph = new FenviDor.Build.Common.Structs.TCmpGraph()
        {_rt = (FenviDor.Build.Common.Structs.Rect)OffsetPoint(GetPosition(GetNormalInfo(polygon)), offset), _pen = PenStyleConversion.PenExtensions.BuildBorderPen(GetBorderStyle(GetNormalInfo(polygon)), GetColorBits(device), IsBuildEnabled(GetBuildService()), graphState), _rot = (FenviDor.Build.Common.Structs.TRotate)ToRotate(GetRotate(GetNormalInfo(polygon)))}}};

        // When DisplayInfo is null no condition is built and _dsp keeps whatever the initializer
        // left.
        if (GetDisplayInfo(polygon) != null)
        {
          // VisibilityType.Always stores null, meaning no condition; every other type builds one
          // from VisibilityInfo plus the device service and the four table and cache services read
          // from the container.
          result._graph._graph._dsp = (FenviDor.Build.Common.Structs.CondCtrl)(GetVisibilityType(GetDisplayInfo(polygon)) == FenviDor.Hmi.Components.Graphicses.VisibilityType.Always ? null : CreateDisplayCondition(GetVisibilityInfo(GetDisplayInfo(polygon)), GetAddressTable(GetServices(buildContext)), GetDeviceService(GetServices(buildContext)), GetTagTable(GetServices(buildContext)), GetValueSource(GetServices(buildContext)), GetFormatSource(GetServices(buildContext))));
        }

        if (GetLampInfo(polygon) != null)
        {
          // The LED control is built whenever lamp settings exist; the word-lamp branch below only
          // adds to it.
          result._graph._graph._led = (FenviDor.Build.Common.Structs.LedCtrl)CreateLedControl(GetLampInfo(polygon), buildContext);
          if (UsesWordAsLamp(GetLampInfo(polygon)))
          {
            // Sets bit 8 (value 256, 0x100) of the graph flag and leaves other bits unchanged, so
            // a flag of 3 becomes 259.
            result._graph._graph._flag |= 256u;
            // The word LED items get the lamp model, the build context and the data type of the
            // lamp's control word address.
            result._graph._graph._wordLed = LampDrawing.LampDrawingHelper.BuildWordLedItems(GetLampInfo(polygon), buildContext, GetDataType(GetControlWordAddress(GetLampInfo(polygon))));
          }
        }

        if (GetDynamicGraphInfo(polygon) != null)
        {
          result._graph._graph._dyna = (FenviDor.Build.Common.Structs.DynaGraphCtrl)CreateDynaGraphControl(GetDynamicGraphInfo(polygon), GetAddressTable(GetServices(buildContext)), GetDeviceService(GetServices(buildContext)), GetTagTable(GetServices(buildContext)), GetValueSource(GetServices(buildContext)), GetFormatSource(GetServices(buildContext)));
          // The builder may return null; the rotate position is written only when a control exists
          // because it goes into that control's own _flag.
          if (result._graph._graph._dyna != null)
          {
            // Passing _flag by ref lets the writer change the field on the stored control in
            // place.
            RotateBits.RotatePositionWriter.WriteRotatePosition(GetRotatePosition(GetRotate(GetNormalInfo(polygon))), ref result._graph._graph._dyna._flag);
          }
        }

        // The brush is always set; the shadow below is added only when the fill's UseFill is true,
        // otherwise _shd stays unset.
        result._graph._brh = GraphicsFillBrushes.BrushConverter.CreateBuildBrush(GetFill(GetNormalInfo(polygon)), GetColorBits(device), IsBuildEnabled(GetBuildService()), graphState);
        if (UsesFill(GetFill(GetNormalInfo(polygon))))
        {
          result._graph._shd = (FenviDor.Build.Common.Structs.TShadow)CreateShadow(GetShadow(GetNormalInfo(polygon)), GetColorBits(device), IsBuildEnabled(GetBuildService()));
        }

        // PointCollect is parsed as a string against the polygon's position point, without the
        // offset, and the result is cast to a Point array.
        System.Windows.Point[] points = (System.Windows.Point[])ParsePoints(GetPointCollect(polygon), ToPoint(GetPosition(GetNormalInfo(polygon))));
        for (int index = 0; index < points.Length; index++)
        {
          System.Windows.Point point = points[index];
          // The offset is added here per vertex, and the cast to short drops the fraction, so
          // point (10.7, 20.2) with offset (5, -3) becomes (15, 17). Vertices are appended in
          // parsed order.
          result.Points.Add(new FenviDor.Build.Common.Structs.Point(){_x = (short)(point.X + offset.X), _y = (short)(point.Y + offset.Y)});
        }

        return result;
      }
      catch (System.Exception)
      {
        // Any exception from the casts, builders or point parsing is replaced by LocationFrames,
        // carrying the component's location frame and the static PolygonLocationTable.NormalInfo
        // entry as the tab item frame.
        LocationState.LocationFrames error = new LocationState.LocationFrames();
        SetLocationFrame(error, GetLocationFrame17(polygon));
        SetTabItemLocationFrame(error, GetLocationTableInfo());
        throw error;
      }
    }

    /// <summary>
    /// polygonInfo must be a PolygonInfo and graphStateInfo a GraphStateInfo or null; there is no
    /// null check and no exception wrapping here, unlike ToCmpPolygon.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static System.Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator> ToGalleryGraphItem(this object polygonInfo, System.Windows.Vector offset, object graphStateInfo)
    {
      // The draw parameters combine fill, border, shadow, rotation, graph state and the border and
      // fill can-change flags; the item's rectangle is the position shifted by the offset.
      FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.PolygonGraphItem item = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.PolygonGraphItem(FenviDor.Build.Shapes.GalleryService.CreateDrawPrm(((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.Fill, ((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.BorderStyle, ((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.Shadow, null, ((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.Rotate, null, (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)graphStateInfo, ((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.BorderStyle.LineCanChanged, ((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.Fill.FillCanChanged), GraphicsLayout.PositionExtensions.GetNativeRectOffset(((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.Position, offset));
      System.Windows.Point origin = GraphicsLayout.PositionExtensions.GetPosition(((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).NormalInfo.Position);
      // The offset is applied to the origin before parsing, so the vertices need no per-point
      // shift; origin (100, 50) with offset (10, 20) becomes (110, 70). Coordinates stay doubles
      // in TPoint.
      origin.Offset(offset.X, offset.Y);
      foreach (System.Windows.Point point in FenviDor.Components.ComponentUtils.GetPoints(((FenviDor.Components.Graphicses.PolygonInfo)polygonInfo).PointCollect, origin))
      {
        item.Points.Add(new FenviDor.GraphicsDesigner.Presentation.Win32.TPoint(point.X, point.Y));
      }

      // The tuple tags the item as GraphicsType.Polygon for whoever consumes the gallery entry.
      return new System.Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator>(FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType.Polygon, item);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetServices(object a)
    {
      // The context must be an IBuildContext; the returned container is later cast to
      // HmiServiceContainer by the other helpers.
      return ((BuildContexts.IBuildContext)a).Services;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDeviceService(object a)
    {
      return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetLocalDevice19(object a)
    {
      // Receives the HmiProjectService result and reads it as an IReadonlyDeviceService.
      return ((FenviDor.Hmi.Device.IReadonlyDeviceService)a).GetLocalDevice();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetNormalInfo(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonModel)a).NormalInfo;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetPosition(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonNormalModel)a).Position;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object OffsetPoint(object a, System.Windows.Vector b)
    {
      // Returns GetBoundsOffset of the position and offset, which the caller casts to Rect for the
      // graph bounds.
      return GraphicsLayout.PositionExtensions.GetBoundsOffset(a, b);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetBorderStyle(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonNormalModel)a).BorderStyle;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetColorBits(object a)
    {
      return ((FenviDor.Hmi.Device.ILocalDevice)a).ColorBits;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetBuildService()
    {
      // Reads the shared static build service rather than one from the build context.
      return FenviDor.Build.BuildService.Instance;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsBuildEnabled(object a)
    {
      // Returns the service's UseBgrForCurrentModel result, which the caller passes as the bool
      // argument to the pen, brush and shadow builders.
      return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetRotate(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonNormalModel)a).Rotate;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ToRotate(object a)
    {
      return RotateConverters.RotateFlagsExtensions.ToRotateStruct(a);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDisplayInfo(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonModel)a).DisplayInfo;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.Components.Graphicses.VisibilityType GetVisibilityType(object a)
    {
      // Compared with VisibilityType.Always to decide whether any display condition is needed.
      return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel)a).VisibilityType;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetVisibilityInfo(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel)a).VisibilityInfo;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetAddressTable(object a)
    {
      // Returns RegisterTableService; it is the second argument to both the condition and the
      // dynamic-graph builder.
      return ((BuildServices.HmiServiceContainer)a).RegisterTableService();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetTagTable(object a)
    {
      // Returns AddressLabelService, passed fourth to both builders.
      return ((BuildServices.HmiServiceContainer)a).AddressLabelService();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetValueSource(object a)
    {
      // Returns DeviceTagLibraryService, passed fifth to both builders.
      return ((BuildServices.HmiServiceContainer)a).DeviceTagLibraryService();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetFormatSource(object a)
    {
      // Returns SessionCache, passed last to both builders.
      return ((BuildServices.HmiServiceContainer)a).SessionCache();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object CreateDisplayCondition(object a, object b, object c, object f, object g, object i)
    {
      // Forwards all six arguments in the same order, with no conversion.
      return CondBuilderHub.ConditionControlBuilder.BuildVisibilityCondition(a, b, c, f, g, i);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetLampInfo(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonModel)a).LampInfo;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object CreateLedControl(object a, object b)
    {
      // Passes the lamp model and the whole build context, not the individual services.
      return LampDrawing.LampDrawingHelper.BuildLedCtrl(a, b);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool UsesWordAsLamp(object a)
    {
      // The lamp model must be a LampForClosedGraphModel; true enables the word LED path and flag
      // bit 256.
      return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)a).UseWordAsLamp;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetControlWordAddress(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)a).ControlWordAddress;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.DataType GetDataType(object a)
    {
      // The control word address must be an AddressModel; a null address would fail here inside
      // the try.
      return ((FenviDor.Hmi.Models.Address.AddressModel)a).DataType;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetDynamicGraphInfo(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonModel)a).DynamicGraphInfo;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object CreateDynaGraphControl(object a, object b, object c, object f, object g, object i)
    {
      // Only the first argument is cast to DynamicGraphModel; the service arguments pass through
      // as objects.
      return DynaGraphs.DynaGraphBuilder.BuildDynaGraph((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a, b, c, f, g, i);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static FenviDor.GraphicsDesigner.Presentation.Media.RotatePositionType GetRotatePosition(object a)
    {
      // Reads the rotate model as a GraphicsRotateModel, not a polygon-specific type.
      return ((FenviDor.Hmi.Models.Components.GraphicsRotateModel)a).RotatePosition;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetFill(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonNormalModel)a).Fill;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool UsesFill(object a)
    {
      // Reads the fill as a GraphicsFillModel; true makes the caller build a shadow.
      return ((FenviDor.Hmi.Models.Components.GraphicsFillModel)a).UseFill;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetShadow(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonNormalModel)a).Shadow;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object CreateShadow(object a, int b, bool c)
    {
      // Color bits and the BGR flag are passed so the shadow is built with the same device
      // settings as the pen and brush.
      return ShadowFactories.ShadowExtensions.ToShadowStruct(a, b, c);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetPointCollect(object a)
    {
      return ((FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonModel)a).PointCollect;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static System.Windows.Point ToPoint(object a)
    {
      return GraphicsLayout.PositionExtensions.GetPosition(a);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ParsePoints(object a, System.Windows.Point b)
    {
      // The point collection must be a string or null for the cast to succeed.
      return FenviDor.Components.ComponentUtils.GetPoints((string)a, b);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetLocationFrame17(object a)
    {
      // Called only from the catch block, so it reads the polygon as a ComponentBaseModel to
      // locate it.
      return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)a).GetLocationFrame();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetLocationFrame(object a, object b)
    {
      ((LocationState.LocationFrames)a).ComponentLocationFrame = (FenviDor.Hmi.Models.Components.ComponentLocationFrame)b;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetLocationTableInfo()
    {
      // A fixed table entry used as the tab item location for every polygon failure.
      return FenviDor.Hmi.Models.Components.Graphicses.Polygon.PolygonLocationTable.NormalInfo;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetTabItemLocationFrame(object a, object b)
    {
      ((LocationState.LocationFrames)a).TabItemLocationFrame = (FenviDor.Locating.TabItemLocationFrame)b;
    }
  }
}
