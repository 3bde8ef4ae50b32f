/*
 * Turns a line model into render data in two forms. BuildLineGraphic fills a LineGraphicItem with
 * arrow, position, border style, rotation, optional visibility, dynamic and lamp state, and offset
 * integer points. CreatePolylineParams wraps the same vertices in a PolygonGraphItem tagged as a
 * polyline. Both take their vertices from GetLinePoints, which reshapes the two stored endpoints
 * according to the line type. Any failure inside BuildLineGraphic's try block is rethrown as a
 * location exception that points at the normal-info tab.
 */
using System;
using System.Linq;
using System.Windows;
using FenviDor.Build.Shapes;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using LineInfo = FenviDor.Components.Graphicses.LineInfo;
using LineType = FenviDor.Hmi.Components.Graphicses.LineType;
using VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType;

namespace LineGraphics
{
    internal static class LineGraphicBuilder
    {
        public static LineGraphicItem BuildLineGraphic(this object model, object buildContext, Vector offset, GraphStateModel graphState = null)
        {
            if (buildContext == null)
            {
                // The null check sits before the try, so a null context raises
                // ArgumentNullException directly instead of a location exception.
                throw new ArgumentNullException("buildContext");
            }

            // These casts also run outside the try, so a context of another type fails without
            // location data being attached.
            var services = (BindingSourceModels.ServiceContainer)((BuildContextModels.BuildContext)buildContext).Services;
            // The local device supplies the color bits and reverse-color flag that LineStyleHelper
            // needs for the border style.
            var localDevice = (ILocalDevice)((IReadonlyDeviceService)services.DeviceService).GetLocalDevice();
            try
            {
                var lineModel = (LineModel)model;
                var normalInfo = lineModel.NormalInfo;

                var renderData = new StyleBindingModels.ComponentRenderData
                {
                    ArrowValue = EnumHelper.ToUInt32(normalInfo.GraphicsArrow),
                    Position = ComponentFactory.OffsetPosition(normalInfo.Position, offset),
                    LineStyle = LineStyleHelper.CreateLineStyle(normalInfo.BorderStyle, localDevice.ColorBits, localDevice.ReverseColor, graphState),
                    Rotation = RotationHelper.CreateRotation(normalInfo.Rotate)
                };
                var item = new LineGraphicItem { RenderData = renderData };

                // 显示设置
                var displayInfo = lineModel.DisplayInfo;
                if (displayInfo != null)
                {
                    // A visibility type of None clears the state to null. With no display info at
                    // all, the state keeps its initial value.
                    renderData.VisibilityState = displayInfo.VisibilityType == VisibilityType.None
                        ? null
                        : VisibilityFactory.CreateVisibilityState(
                            displayInfo.VisibilityInfo,
                            services.DeviceInfo,
                            services.DeviceService,
                            services.DeviceSettings,
                            services.DeviceStatus);
                }

                // 动态图形
                if (lineModel.DynamicGraphInfo != null)
                {
                    renderData.DynamicState = DynamicGraphControls.DynamicGraphItemBuilder.BuildControlGraphItem(
                        lineModel.DynamicGraphInfo,
                        services.DeviceInfo,
                        services.DeviceService,
                        services.DeviceSettings,
                        services.DeviceStatus);
                    if (renderData.DynamicState != null)
                    {
                        // The rotate origin is adjusted only when the dynamic builder returned a
                        // state. It is updated in place through the ref on the DynamicGraphState
                        // cast.
                        RotationHelper.ApplyRotatePosition(normalInfo.Rotate.RotatePosition, ref ((DynamicGraphState)renderData.DynamicState).RotateOrigin);
                    }
                }

                // 指示灯
                if (lineModel.LampInfo != null)
                {
                    renderData.LampState = BindingHelper.CreateLampState(lineModel.LampInfo, buildContext);
                }

                foreach (var point in GetLinePoints(normalInfo.Position, normalInfo.PointCollect, normalInfo.LineType))
                {
                    // Each vertex is shifted by the offset and cast to short, which drops the
                    // fraction. For example, (10.7, 20) with offset (5, 5) becomes (15, 25).
                    item.GetPoints().Add(new PointEntry
                    {
                        X = (short)(point.X + offset.X),
                        Y = (short)(point.Y + offset.Y)
                    });
                }
                return item;
            }
            catch (Exception)
            {
                // The original exception is discarded; the new one carries the model's location
                // frame and the NormalInfo tab so the error can be traced to this component.
                var exception = new LocationErrors.LocationException();
                exception.AddLocationFrame(((ComponentBaseModel)model).GetLocationFrame());
                exception.AddTabItemLocation(LineLocationTable.NormalInfo);
                throw exception;
            }
        }

        public static Tuple<GraphicsType, IGraphParamGenerator> CreatePolylineParams(this object lineInfo, Vector offset, object graphState)
        {
            var normalInfo = ((LineInfo)lineInfo).NormalInfo;
            // The offset goes only into the bounds from CreateBounds. The points added below are
            // not shifted, unlike in BuildLineGraphic.
            var graphItem = new PolygonGraphItem(
                GalleryService.CreateGraphicsStyle(
                    null,
                    normalInfo.BorderStyle,
                    null,
                    null,
                    normalInfo.Rotate,
                    normalInfo.GraphicsArrow,
                    (GraphStateInfo)graphState,
                    ((GraphicsDashStyleBase<GraphicsDashStyle>)normalInfo.BorderStyle).LineCanChanged,
                    false),
                ComponentFactory.CreateBounds(normalInfo.Position, offset));
            foreach (Point point in GetLinePoints(normalInfo.Position, normalInfo.PointCollect, normalInfo.LineType))
            {
                graphItem.Points.Add(new TPoint(point.X, point.Y));
            }
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Polyline, graphItem);
        }

        /// <summary>
        /// Reads the stored point string relative to the position's location and returns the
        /// vertices from Utils.GetPointsForPolyLine for the chosen line type.
        /// </summary>
        private static Point[] GetLinePoints(object position, object pointCollect, LineType lineType)
        {
            Point location = ComponentFactory.GetLocation(position);
            Point[] points = ComponentUtils.GetPoints((string)pointCollect, location);
            // A point string that does not yield exactly two points gives two default (0,0)
            // points, so the line collapses instead of failing.
            if (points.Length != 2)
            {
                return new Point[2];
            }

            if (lineType == LineType.Straight)
            {
                return Utils.GetPointsForPolyLine(new[] { points[0], points[1] }).ToArray();
            }

            Point start = points[0];
            Point end = points[1];
            if (lineType == LineType.Horizontal)
            {
                // Horizontal keeps each endpoint's X and gives both the mean Y. For example,
                // (0,10) and (40,30) become (0,20) and (40,20).
                double y = (start.Y + end.Y) / 2d;
                return Utils.GetPointsForPolyLine(new[] { new Point(start.X, y), new Point(end.X, y) }).ToArray();
            }
            if (lineType == LineType.Vertical)
            {
                // Vertical does the same on the other axis, keeping each Y and using the mean X
                // for both points.
                double x = (start.X + end.X) / 2d;
                return Utils.GetPointsForPolyLine(new[] { new Point(x, start.Y), new Point(x, end.Y) }).ToArray();
            }
            // Any other line type throws here; when called from BuildLineGraphic this is turned
            // into a location exception.
            throw new NotSupportedException();
        }
    }
}
