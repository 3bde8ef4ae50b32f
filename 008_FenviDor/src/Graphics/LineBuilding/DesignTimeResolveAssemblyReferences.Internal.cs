/*
 * Converts a line component's model into drawable data in two forms: Build turns a LineModel into
 * a LineGraphState holding an EllipseSpec and offset GraphPoints, and CreatePolygonParam turns a
 * LineInfo into a polyline item paired with GraphicsType.Polyline. Both paths get their points
 * from ComputeLinePoints. It reads the stored point string relative to the shape's position and
 * reshapes it by line type. Build reads device color settings, plus measure, range and tag
 * settings, from the services reached through the build context. It attaches visibility,
 * dynamic-graph and lamp data only when the model holds them. The small internal helpers each cast
 * an object argument to a concrete type and read one member or forward to one factory, so an
 * argument of the wrong type fails with an InvalidCastException.
 */
namespace Graphics.LineBuilding
{
    using BrushFactories;
    using FenviDor.Build.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
    using GraphicsPositionGeometry;
    using ReferenceSerialization;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Static extension class; it keeps no state, so its results depend only on the arguments and
    /// on the services and factories it calls.
    /// </summary>
    internal static class LineGraphBuilder
    {
        /// <summary>
        /// Builds the runtime graph state for one line model, with positions shifted by offset and
        /// the brush shaped by the local device's color bits and reverse-color flag. The optional
        /// graphState goes only to BrushFactory.Create. Any exception inside the try block is
        /// replaced by a ComponentBuildException that records where the line sits, so callers see
        /// one exception type for a bad line.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LineGraphState Build(
                    this object line,
                    object buildContext,
                    System.Windows.Vector offset,
                    FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphState = null)
        {
            // This check runs before the try block, so a null context raises ArgumentNullException
            // directly rather than the wrapped build exception.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // The device is resolved outside the try block, so a failing cast or device lookup
            // here propagates as is and is not wrapped with the line's location.
            FenviDor.Hmi.Device.ILocalDevice localDevice = ((FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetDeviceSource(GetServices(buildContext))));
            try
            {
                // Spec is created as an EllipseSpec, and every later step casts it back to that
                // type to fill in optional parts. Bounds are the position shifted by offset, while
                // ArrowColor and ArrowInfo come from the normal info's arrow and rotation.
                LineGraphState state = new LineGraphState()
                {
                    Spec = new EllipseSpec()
                    {
                        ArrowColor = ToColorValue(GetGraphicsArrow(GetNormalInfo(line))),
                        Bounds = OffsetPosition(GetPosition(GetNormalInfo(line)), offset),
                        Brush = BrushFactory.Create(GetBorderStyle(GetNormalInfo(line)), GetColorBits(localDevice), GetReverseColor(localDevice), graphState),
                        ArrowInfo = GetArrowInfo(GetRotate(GetNormalInfo(line)))
                    }
                };

                // Visibility is set only when display info exists; a VisibilityType of None stores
                // null instead of a built visibility object, so visibility settings are ignored in
                // that case.
                if (GetDisplayInfo(line) != null)
                {
                    ((EllipseSpec)state.Spec).Visibility = (GetVisibilityType(GetDisplayInfo(line)) == FenviDor.Hmi.Components.Graphicses.VisibilityType.None ? null : CreateVisibilityInfo(GetVisibilityInfo(GetDisplayInfo(line)), GetMeasureSetting(GetServices(buildContext)), GetDeviceSource(GetServices(buildContext)), GetRangeSetting(GetServices(buildContext)), GetTagSetting(GetServices(buildContext))));
                }

                // The dynamic graph is built from the same four service settings as visibility,
                // each fetched again through GetServices.
                if (GetDynamicGraphInfo(line) != null)
                {
                    ((EllipseSpec)state.Spec).DynamicGraph = CreateDynamicGraphInfo(GetDynamicGraphInfo(line), GetMeasureSetting(GetServices(buildContext)), GetDeviceSource(GetServices(buildContext)), GetRangeSetting(GetServices(buildContext)), GetTagSetting(GetServices(buildContext)));
                    // Rotation is applied only when the factory returned a graph. The cast
                    // requires that graph to be a KeyedReferenceSerializer; its Key field is
                    // passed by ref so RotateAdjuster can change it in place using the line's
                    // rotate position.
                    if (((EllipseSpec)state.Spec).DynamicGraph != null)
                        RotateAdjuster.Adjust(GetRotatePosition(GetRotate(GetNormalInfo(line))), ref ((KeyedReferenceSerializer)((EllipseSpec)state.Spec).DynamicGraph).Key);
                }

                // The lamp binding receives the whole build context, unlike visibility and dynamic
                // graph, which receive individual settings.
                if (GetLampInfo(line) != null)
                    ((EllipseSpec)state.Spec).Lamp = ResolveLampBinding(GetLampInfo(line), buildContext);

                // Points are relative to the unshifted position; the offset is added per point
                // below, not through the position.
                System.Windows.Point[] points = (System.Windows.Point[])ComputeLinePointsOf(GetPosition(GetNormalInfo(line)), GetPointCollect(GetNormalInfo(line)), GetLineType(GetNormalInfo(line)));
                // Each point is shifted and cast to short, which truncates toward zero. For
                // example, point (12.6, 3) with offset (5, -1) becomes X = 17 and Y = 2.
                for (int index = 0; index < points.Length; index++)
                {
                    System.Windows.Point point = points[index];
                    // Points are appended to the collection returned by state.GetPoints(), in the
                    // order ComputeLinePoints produced them.
                    state.GetPoints().Add(new GraphPoint()
                    {
                        X = (short)(point.X + offset.X),
                        Y = (short)(point.Y + offset.Y)
                    });
                }

                return state;
            }
            catch (Exception)
            {
                // The original exception is not attached; only the component location and the
                // line's normal-info tab location are recorded on the new exception.
                ComponentBuildException exception = new ComponentBuildException();
                SetLocationFrame(exception, GetComponentLocation(line));
                // GetLineLocationInfo takes no arguments, so every failed line reports the same
                // tab location, the line table's NormalInfo entry.
                SetTabLocation(exception, GetLineLocationInfo());
                throw exception;
            }
        }
        /// <summary>
        /// Builds a polyline gallery item from a LineInfo, a different model type from the
        /// LineModel read by Build, and returns it tagged as GraphicsType.Polyline. Unlike Build,
        /// this path applies offset only to the rectangle; points are added exactly as
        /// ComputeLinePoints returns them. graphState must be a GraphStateInfo or the cast throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Tuple<GraphicsType, IGraphParamGenerator> CreatePolygonParam(this object lineInfo, System.Windows.Vector offset, object graphState)
        {
            // The graph parameter takes border style, rotation, arrow, graph state and the style's
            // LineCanChanged flag; the rectangle is the position shifted by offset via
            // GetWin32RectWithOffset.
            PolygonGraphItem item = new PolygonGraphItem(GalleryService.CreateGraphParam(null, ((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.BorderStyle, null, null, ((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.Rotate, ((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.GraphicsArrow, (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)graphState, ((FenviDor.Components.GraphicsDashStyleBase<FenviDor.Components.GraphicsDashStyle>)((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.BorderStyle).LineCanChanged, false), PositionGeometryExtensions.GetWin32RectWithOffset(((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.Position, offset));
            foreach (System.Windows.Point point in ComputeLinePoints(((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.Position, ((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.PointCollect, ((FenviDor.Components.Graphicses.LineInfo)lineInfo).NormalInfo.LineType))
            {
                // TPoint takes the double coordinates directly, with no conversion to short as in
                // Build.
                item.Points.Add(new TPoint(point.X, point.Y));
            }
            
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Polyline, (IGraphParamGenerator)item);
        }
        /// <summary>
        /// Turns a stored point string into the points to draw. It parses the string relative to
        /// the position's point and needs exactly two points. The line type then decides the shape:
        /// Polyline, Folding and Shuffling each pass two points to GetPointsForPolyLine, and any
        /// other type throws NotSupportedException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Windows.Point[] ComputeLinePoints(object position, object pointCollect, FenviDor.Hmi.Components.Graphicses.LineType lineType)
        {
            // Origin for the relative point string, taken from the position item.
            System.Windows.Point origin = GetPointFromItem(position);
            System.Windows.Point[] points = (System.Windows.Point[])GetPointsFromString(pointCollect, origin);
            // Any count other than two yields an array of two default points at (0,0) rather than
            // an error, so a malformed string produces a degenerate line instead of failing.
            if (points.Length != 2)
                return new System.Windows.Point[2];

            if (lineType == FenviDor.Hmi.Components.Graphicses.LineType.Polyline)
            {
                // Polyline passes the two parsed points through unchanged, copied into a new
                // array.
                return FenviDor.GraphicsDesigner.Presentation.Utils.GetPointsForPolyLine((IEnumerable<System.Windows.Point>)new[]
                    {
                    new System.Windows.Point(points[0].X, points[0].Y), new System.Windows.Point(points[1].X, points[1].Y),
                    }).ToArray();
            }

            System.Windows.Point start = points[0];
            System.Windows.Point end = points[1];

            // Folding uses a horizontal run at the vertical midpoint. For start (0,0) and end
            // (10,20), middleY is 10 and the points passed on are (0,10) and (10,10).
            if (lineType == FenviDor.Hmi.Components.Graphicses.LineType.Folding)
            {
                // Integer inputs can give a fractional midpoint here, for example Y values 0 and 5
                // give 2.5.
                double middleY = (start.Y + end.Y) / 2;
                return FenviDor.GraphicsDesigner.Presentation.Utils.GetPointsForPolyLine((IEnumerable<System.Windows.Point>)new[]
                    {
                    new System.Windows.Point(start.X, middleY), new System.Windows.Point(end.X, middleY),
                    }).ToArray();
            }

            // Shuffling mirrors Folding on the other axis: for start (0,0) and end (10,20),
            // middleX is 5 and the points are (5,0) and (5,20).
            if (lineType == FenviDor.Hmi.Components.Graphicses.LineType.Shuffling)
            {
                double middleX = (start.X + end.X) / 2;
                return FenviDor.GraphicsDesigner.Presentation.Utils.GetPointsForPolyLine((IEnumerable<System.Windows.Point>)new[]
                    {
                    new System.Windows.Point(middleX, start.Y), new System.Windows.Point(middleX, end.Y),
                    }).ToArray();
            }

            // Reached for any LineType other than the three handled above. In Build this exception
            // is wrapped in a ComponentBuildException.
            throw new NotSupportedException();
        }
        /// <summary>
        /// The build context must be a ServiceHost; its Services container supplies the device
        /// source and the measure, range and tag settings used by Build.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object host)
        {
            return ((ServiceHost)host).Services;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceSource(object services)
        {
            return ((ServiceContainer)services).DeviceSource;
        }
        /// <summary>
        /// The device source must implement IReadonlyDeviceService; the local device it returns
        /// supplies the color bits and reverse-color flag for the brush.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetLocalDevice();
        }
        /// <summary>
        /// The line must be a LineModel; this and the other LineModel readers below fail with
        /// InvalidCastException for any other type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNormalInfo(object line)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineModel)line).NormalInfo;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGraphicsArrow(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineNormalModel)normalInfo).GraphicsArrow;
        }
        /// <summary>
        /// Packs the arrow color into a uint via ColorConverter, the form stored in
        /// EllipseSpec.ArrowColor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object color)
        {
            return ColorConverter.ToUInt32(color);
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPosition(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineNormalModel)normalInfo).Position;
        }
        /// <summary>
        /// Forwards to GetBoundsWithOffset, so the spec bounds already include the offset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OffsetPosition(object position, System.Windows.Vector offset)
        {
            return PositionGeometryExtensions.GetBoundsWithOffset(position, offset);
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBorderStyle(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineNormalModel)normalInfo).BorderStyle;
        }
        /// <summary>
        /// Device readers cast to ILocalDevice; Build passes the device it resolved once at the
        /// start.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ColorBits;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ReverseColor;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRotate(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineNormalModel)normalInfo).Rotate;
        }
        /// <summary>
        /// ArrowResolver derives the arrow data from the rotation object, not from the arrow
        /// setting itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetArrowInfo(object rotate)
        {
            return ArrowResolver.Resolve(rotate);
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplayInfo(object line)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineModel)line).DisplayInfo;
        }
        /// <summary>
        /// Build compares this value against VisibilityType.None to decide between null and a built
        /// visibility object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Graphicses.VisibilityType GetVisibilityType(object displayInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel)displayInfo).VisibilityType;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVisibilityInfo(object displayInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel)displayInfo).VisibilityInfo;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMeasureSetting(object services)
        {
            return ((ServiceContainer)services).MeasureSetting;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRangeSetting(object services)
        {
            return ((ServiceContainer)services).RangeSetting;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTagSetting(object services)
        {
            return ((ServiceContainer)services).TagSetting;
        }
        /// <summary>
        /// Forwards all five arguments to VisibilityFactory.Create in the same order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVisibilityInfo(object visibilityInfo, object measureSetting, object deviceSource, object rangeSetting, object tagSetting)
        {
            return VisibilityFactory.Create(visibilityInfo, measureSetting, deviceSource, rangeSetting, tagSetting);
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDynamicGraphInfo(object line)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineModel)line).DynamicGraphInfo;
        }
        /// <summary>
        /// Takes the same settings as CreateVisibilityInfo but uses BindingFactory; Build rotates
        /// the result only when it is not null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDynamicGraphInfo(object dynamicGraphInfo, object measureSetting, object deviceSource, object rangeSetting, object tagSetting)
        {
            return BindingFactory.Create(dynamicGraphInfo, measureSetting, deviceSource, rangeSetting, tagSetting);
        }
        /// <summary>
        /// The rotate object must be a GraphicsRotateModel; its RotatePosition drives the key
        /// adjustment in Build.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.GraphicsDesigner.Presentation.Media.RotatePositionType GetRotatePosition(object rotate)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsRotateModel)rotate).RotatePosition;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLampInfo(object line)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineModel)line).LampInfo;
        }
        /// <summary>
        /// Passes the build context through untouched to LampBindingFactory.Create.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveLampBinding(object lampInfo, object buildContext)
        {
            return LampBindingFactory.Create(lampInfo, buildContext);
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPointCollect(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineNormalModel)normalInfo).PointCollect;
        }
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Graphicses.LineType GetLineType(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Line.LineNormalModel)normalInfo).LineType;
        }
        /// <summary>
        /// Internal wrapper that returns the private ComputeLinePoints result as object; Build
        /// casts it back to a Point array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ComputeLinePointsOf(object position, object pointCollect, FenviDor.Hmi.Components.Graphicses.LineType lineType)
        {
            return ComputeLinePoints(position, pointCollect, lineType);
        }
        /// <summary>
        /// The component must derive from ComponentBaseModel; its location frame is recorded on the
        /// build exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComponentLocation(object component)
        {
            return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)component).GetLocationFrame();
        }
        /// <summary>
        /// Both arguments are cast, so the exception must be a ComponentBuildException and the
        /// frame a ComponentLocationFrame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocationFrame(object exception, object locationFrame)
        {
            ((ComponentBuildException)exception).SetLocationFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)locationFrame);
        }
        /// <summary>
        /// Returns the shared NormalInfo entry of LineLocationTable and does not depend on the
        /// failing line.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLineLocationInfo()
        {
            return FenviDor.Hmi.Models.Components.Graphicses.Line.LineLocationTable.NormalInfo;
        }
        /// <summary>
        /// The tab location must be a TabItemLocationFrame; it is set alongside the location frame
        /// before the exception is thrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabLocation(object exception, object tabLocation)
        {
            ((ComponentBuildException)exception).SetTabLocation((FenviDor.Locating.TabItemLocationFrame)tabLocation);
        }
        /// <summary>
        /// Reads the position's point through PositionGeometryExtensions; ComputeLinePoints uses it
        /// as the origin for the point string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.Point GetPointFromItem(object position)
        {
            return PositionGeometryExtensions.GetPosition(position);
        }
        /// <summary>
        /// The point collection must be a string; ComponentUtils.GetPoints reads it relative to
        /// origin, and ComputeLinePoints then requires two points.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPointsFromString(object pointCollect, System.Windows.Point origin)
        {
            return FenviDor.Components.ComponentUtils.GetPoints((string)pointCollect, origin);
        }
    }
}
