/*
 * Turns a line component's model into build output in two forms: a switch-part state with
 * short-integer vertices plus grouped settings, and a polygon drawing item tagged as the Line
 * graphics type. Both public extension methods read the same normal info (position, point string,
 * line type, border style, rotation, arrow). Both get their vertices from GetLinePoints, which
 * parses the point string against the start position and reshapes the two endpoints by line type.
 * BuildSwitchPartState also attaches visibility, dynamic graph and lamp data, and reports failures
 * as a location error pointing at the normal-info tab.
 */
using System;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;
using App.Serialization.Groups;
using DynamicGraphBuilding;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Locating;
using FenviDor.Build.Shapes;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

namespace LineGraphics
{
	internal static class LineShapeBuilder
	{
		/// <summary>
		/// 生成直线的开关部件状态数据
		/// </summary>
		/// <param name="line">待生成的直线</param>
		/// <param name="buildContext">编译上下文</param>
		/// <param name="offset">位置偏移量</param>
		/// <param name="graphState">图形状态</param>
		/// <returns>构造的状态数据</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static SwitchPartState BuildSwitchPartState(this object line, object buildContext, Vector offset, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphState = null)
		{
			// The null check and the two casts below sit outside the try, so failures there
			// surface unwrapped instead of as a location error.
			if (buildContext == null)
				throw new ArgumentNullException("buildContext");
			var services = (BuildServices)((Options.BuildContext)buildContext).Services;
			// The local device's color bits and reverse-color flag feed the dash style built
			// below, so the border output depends on the target device.
			var localDevice = (ILocalDevice)((IReadonlyDeviceService)services.kMe2rQavWU).GetLocalDevice();
			try
			{
				var lineModel = (LineModel)line;
				var normalInfo = (LineNormalModel)lineModel.NormalInfo;
				var group = new GroupSerializer
				{
					Version = HashCalculator.CTXKpJZ0Qj(normalInfo.GraphicsArrow),
					FirstItem = ArcPositionService.HreXknoqH3(normalInfo.Position, offset),
					RiRBtTDyom = DashStyleFactory.vypKHjHZ0J(normalInfo.BorderStyle, localDevice.ColorBits, localDevice.ReverseColor, graphState),
					ENKB1H3jLI = RotationConverter.f6xXqpn3u6(normalInfo.Rotate)
				};
				var state = new SwitchPartState { yZRBhT5bYU = group };

				var displayInfo = (DisplaySettingModel)lineModel.DisplayInfo;
				// With no display info, FourthItem is left unset. AlwaysVisible stores null
				// explicitly, and every other visibility type builds a graph state from the
				// visibility info.
				if (displayInfo != null)
					group.FourthItem = displayInfo.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.AlwaysVisible
						? null
						: GraphStateFactory.LQhXyup7Q1(displayInfo.VisibilityInfo, services.Vf62tl3mVZ, services.kMe2rQavWU, services.kYj2sWSZXH, services.XRE20Y47gP);

				if (lineModel.DynamicGraphInfo != null)
				{
					group.SixthItem = DynamicGraphBuilder.BuildDynamicGraph(lineModel.DynamicGraphInfo, services.Vf62tl3mVZ, services.kMe2rQavWU, services.kYj2sWSZXH, services.XRE20Y47gP);
					// The marker belongs to the dynamic graph object, so it is written from the
					// rotation position only when a graph was actually produced.
					if (group.SixthItem != null)
						PointListWriter.BpnckQEu8x(((GraphicsRotateModel)normalInfo.Rotate).RotatePosition, ref ((ObjectWriter)group.SixthItem).Marker);
				}

				if (lineModel.LampInfo != null)
					group.FifthItem = DataBindingService.siFmDRNjv6(lineModel.LampInfo, buildContext);

				var points = GetLinePoints(normalInfo.Position, normalInfo.PointCollect, normalInfo.LineType);
				// GetLinePoints returns vertices without the offset, so the offset is added here
				// and the sum truncated to short. For example, X 10.7 with offset 5 gives 15.
				for (var index = 0; index < points.Length; index++)
				{
					var point = points[index];
					state.GLvBEkBTpl().Add(new ItemDescriptor
					{
						JP41YgSoZi = (short)(point.X + offset.X),
						x3V17lowYD = (short)(point.Y + offset.Y)
					});
				}
				return state;
			}
			catch (Exception)
			{
				// Any exception inside the try, including a bad cast of line or its infos, is
				// replaced by this error. The error records the component's location frame and the
				// normal-info tab; the original exception is not attached.
				var error = new ComponentLocationError();
				error.FnrDhQkygh((ComponentLocationFrame)((ComponentBaseModel)line).GetLocationFrame());
				error.gDODEDOSRJ((TabItemLocationFrame)LineLocationTable.NormalInfo);
				throw error;
			}
		}

		/// <summary>
		/// 生成折现的绘制数据
		/// </summary>
		/// <param name="line">待生成的部件图形</param>
		/// <param name="offset">位置偏移量</param>
		/// <param name="graphState">图形状态</param>
		/// <returns>构造的图形数据</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Tuple<GraphicsType, IGraphParamGenerator> CreatePolygonItem(this object line, Vector offset, object graphState)
		{
			// Here the line is cast to LineInfo rather than LineModel. The offset goes only into
			// the position given to the item, while the added points stay unshifted.
			var item = new PolygonGraphItem(
				GalleryService.dOYQ7nq5ty(
					null,
					((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.BorderStyle,
					null,
					null,
					((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.Rotate,
					((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.GraphicsArrow,
					(GraphStateInfo)graphState,
					((GraphicsDashStyleBase<GraphicsDashStyle>)((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.BorderStyle).LineCanChanged,
					false),
				ArcPositionService.hwhXNbgpU1(((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.Position, offset));

			foreach (System.Windows.Point p in GetLinePoints(((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.Position, ((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.PointCollect, ((FenviDor.Components.Graphicses.LineInfo)(line)).NormalInfo.LineType))
			{
				item.Points.Add(new TPoint(p.X, p.Y));
			}
			return new System.Tuple<GraphicsType, IGraphParamGenerator> (GraphicsType.Line, item);
		}

		/// <summary>
		/// 获取折线的点
		/// </summary>
		/// <param name="position">线段起始点</param>
		/// <param name="pointCollect">折现中间的点</param>
		/// <param name="lineType">线段类型</param>
		/// <returns>折现的点</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static System.Windows.Point[] GetLinePoints(object position, object pointCollect, FenviDor.Hmi.Components.Graphicses.LineType lineType)
		{
			System.Windows.Point startPoint = ArcPositionService.wQoXmR5DKP(position);
			System.Windows.Point[] points = (System.Windows.Point[])ComponentUtils.GetPoints((string)pointCollect, startPoint);
			// Anything other than exactly two parsed points yields two default (0,0) points rather
			// than an error.
			if (points.Length != 2)
				return new System.Windows.Point[2];
			switch (lineType)
			{
				case FenviDor.Hmi.Components.Graphicses.LineType.Straight:
					return Utils.GetPointsForPolyLine(new System.Windows.Point[]{new System.Windows.Point(points[0].X, points[0].Y), new System.Windows.Point(points[1].X, points[1].Y)}).ToArray();
				// Both endpoints move to the average Y, so (0,0) and (10,20) become (0,10) and
				// (10,10).
				case FenviDor.Hmi.Components.Graphicses.LineType.HorizontalPieceWise:
					var first1 = points[0];
					var last1 = points[1];
					double middleY = (first1.Y + last1.Y) / 2.0;
					return Utils.GetPointsForPolyLine(new System.Windows.Point[]{new System.Windows.Point(first1.X, middleY), new System.Windows.Point(last1.X, middleY)}).ToArray();
				// Both endpoints share the average X, so (0,0) and (10,20) become (5,0) and
				// (5,20).
				case FenviDor.Hmi.Components.Graphicses.LineType.VerticalPieceWise:
					var first2 = points[0];
					var last2 = points[1];
					double middleX = (first2.X + last2.X) / 2.0;
					return Utils.GetPointsForPolyLine(new System.Windows.Point[]{new System.Windows.Point(middleX, first2.Y), new System.Windows.Point(middleX, last2.Y)}).ToArray();
				// An unlisted line type throws here; when reached from BuildSwitchPartState, this
				// becomes the location error.
				default:
					throw new System.NotSupportedException();
			}
		}
	}
}
