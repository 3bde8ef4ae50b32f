/*
 * Turns a line component's settings into two outputs. One is a TCmpLine build struct holding graph
 * flags, bounds, pen, rotation, points and optional visibility, dynamic-graph and lamp data. The
 * other is a polygon gallery item paired with GraphicsType.Polygon. Both outputs take their points
 * from ComputeLinePoints, which parses the stored point string relative to the position's origin
 * and straightens the segment by line type. BuildLineStruct needs a build context whose services
 * supply the local device and the lookups used for conditions.
 */
using System;
using System.Linq;
using BuildContexts;
using CondBuilderHub;
using DynaGraphs;
using FenviDor.Build;
using FenviDor.Build.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicsArrowHelpers;
using GraphicsLayout;
using LampControlMapping;
using LocationState;
using PenStyleConversion;
using RotateConverters;
using Structs = FenviDor.Build.Common.Structs;

namespace LineGraphicsBuild
{
    internal static class LineBuildHelpers
    {
        /// <summary>
        /// 构建_线
        /// </summary>
        public static Structs.TCmpLine BuildLineStruct(this object line, object buildContext, System.Windows.Vector offset, GraphStateModel graphState = null)
        {
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            // The services and local device are fetched before the try, so a bad context or a
            // missing device fails with its own exception rather than with the LocationFrames
            // error built below.
            var services = ((IBuildContext)buildContext).Services;
            var localDevice = services.HmiProjectService().GetLocalDevice();

            try
            {
                var lineModel = (LineModel)line;
                var normalInfo = lineModel.NormalInfo;
                // The pen depends on the local device's colour depth, on the model's BGR setting
                // and on the optional graphState. Rotation is converted here, and it is also
                // written into the dynamic-graph flags further down.
                var cmp = new Structs.TCmpLine() { _graph = new Structs.TCmpGraph()
                                                    {
                                                            _flag  = ArrowStyleExtensions.GetArrowModelFlags(normalInfo.GraphicsArrow),
                                                            _rt    = PositionExtensions.GetBoundsOffset(normalInfo.Position, offset),
                                                            _pen   = PenExtensions.BuildBorderPen(normalInfo.BorderStyle, localDevice.ColorBits,
                                                                                      BuildService.Instance.UseBgrForCurrentModel(),
                                                                                      graphState),
                                                            _rot   = RotateFlagsExtensions.ToRotateStruct(normalInfo.Rotate)
                                                    }
                };

                // 线
                System.Windows.Point[] points = ComputeLinePoints(normalInfo.Position, normalInfo.PointCollect, normalInfo.LineType);
                for (int i = 0; i < points.Length; i++)
                {
                    System.Windows.Point pt = points[i];
                    // Each point is shifted by the same offset as the bounds and then cast to
                    // short, which drops the fraction. For example, 12.7 shifted by 5 gives 17.7
                    // and is stored as 17.
                    cmp.Points.Add(new Structs.Point() { _x = (short)(pt.X + offset.X), _y = (short)(pt.Y + offset.Y) });
                }

                if (null != lineModel.DisplayInfo)
                {
                    var displayInfo = lineModel.DisplayInfo;
                    // An Always-visible line gets a null condition. Any other visibility type is
                    // compiled from VisibilityInfo through the project's register, address-label
                    // and tag services.
                    cmp._graph._dsp = displayInfo.VisibilityType == VisibilityType.Always ?
                        null :
                        ConditionControlBuilder.BuildVisibilityCondition(displayInfo.VisibilityInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }

                if (null != lineModel.DynamicGraphInfo)
                {
                    cmp._graph._dyna = DynaGraphBuilder.BuildDynaGraph(lineModel.DynamicGraphInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    // Rotate position bits go into the dynamic graph's flags only when a dynamic
                    // graph was actually produced. A null result leaves _dyna null with nothing
                    // written.
                    if (null != cmp._graph._dyna)
                        RotateBits.RotatePositionWriter.WriteRotatePosition(normalInfo.Rotate.RotatePosition, ref cmp._graph._dyna._flag);
                }
                if (null != lineModel.LampInfo)
                {
                    cmp._graph._led = LampControlBuilder.BuildLampControl(lineModel.LampInfo, buildContext);
                }

                return cmp;
            }
            catch (Exception)
            {
                // Any exception from the body, including NotSupportedException for an unknown line
                // type, is replaced by this location error. The error names the component's frame
                // and the NormalInfo tab, and the original exception is not attached.
                var error = new LocationFrames();
                error.ComponentLocationFrame = ((ComponentBaseModel)line).GetLocationFrame();
                error.TabItemLocationFrame = LineLocationTable.NormalInfo;
                throw error;
            }
        }

        /// <summary>
        /// Builds the designer-side drawing item from a LineInfo. Draw parameters come from its
        /// border style, rotation, arrow and line-can-change flag plus the optional switch graph
        /// state. The bounds are shifted by offset into a native rectangle.
        /// </summary>
        public static Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, IGraphParamGenerator> CreatePolygonGraphItem(this object line, System.Windows.Vector offset, object graphState)
        {
            PolygonGraphItem m_gItem = new PolygonGraphItem(GalleryService.CreateDrawPrm(null, (line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.BorderStyle, null, null, (line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.Rotate, (line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.GraphicsArrow, graphState as FenviDor.Components.Parts.SwitchPart.GraphStateInfo, (line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.BorderStyle.LineCanChanged, false), PositionExtensions.GetNativeRectOffset((line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.Position, offset));

            // Unlike BuildLineStruct, these points are added as computed without adding offset;
            // only the rectangle above is offset.
            System.Windows.Point[] pts = ComputeLinePoints((line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.Position, (line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.PointCollect, (line as FenviDor.Components.Graphicses.LineInfo).NormalInfo.LineType);
            foreach (System.Windows.Point pt in pts)
            {
                m_gItem.Points.Add(new FenviDor.GraphicsDesigner.Presentation.Win32.TPoint(pt.X, pt.Y));
            }
            return new Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, IGraphParamGenerator>(FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType.Polygon, m_gItem);
        }

        /// <summary>
        /// Parses pointCollect as a string of points relative to the position's origin and returns
        /// the polyline points for the requested line type.
        /// </summary>
        private static System.Windows.Point[] ComputeLinePoints(object position, object pointCollect, LineType lineType)
        {
            System.Windows.Point orign_ = PositionExtensions.GetPosition(position);
            System.Windows.Point[] pts = FenviDor.Components.ComponentUtils.GetPoints((string)pointCollect, orign_);
            // Anything other than exactly two parsed points yields two default points at (0,0)
            // instead of an error.
            if (pts.Length != 2)
            {
                return new System.Windows.Point[2];
            }

            // Any keeps both ends as stored, while Horizontal and Vertical replace one coordinate
            // with the midpoint. Every other line type throws NotSupportedException.
            if (lineType == LineType.Any)
            {
                System.Windows.Point pt1_ = pts[0];
                System.Windows.Point pt2_ = pts[1];

                return FenviDor.GraphicsDesigner.Presentation.Utils.GetPointsForPolyLine(new System.Windows.Point[] { pt1_, pt2_ }).ToArray();
            }
            else if (lineType == LineType.Horizontal)
            {
                System.Windows.Point pt1_ = pts[0];
                System.Windows.Point pt2_ = pts[1];
                // Horizontal keeps only the vertical midpoint: both ends move onto the same Y, e.g.
                // (0,10) and (40,30) become (0,20) and (40,20), a horizontal segment.
                double midY_ = (pt1_.Y + pt2_.Y) / 2;

                return FenviDor.GraphicsDesigner.Presentation.Utils.GetPointsForPolyLine(new System.Windows.Point[] { new System.Windows.Point(pt1_.X, midY_), new System.Windows.Point(pt2_.X, midY_) }).ToArray();
            }
            else if (lineType == LineType.Vertical)
            {
                System.Windows.Point pt1_ = pts[0];
                System.Windows.Point pt2_ = pts[1];
                // Vertical keeps only the horizontal midpoint: (0,10) and (40,30) become (20,10)
                // and (20,30), a vertical segment.
                double midX_ = (pt1_.X + pt2_.X) / 2;

                return FenviDor.GraphicsDesigner.Presentation.Utils.GetPointsForPolyLine(new System.Windows.Point[] { new System.Windows.Point(midX_, pt1_.Y), new System.Windows.Point(midX_, pt2_.Y) }).ToArray();
            }
            else
                throw new NotSupportedException();
        }
    }
}
