/*
 * Turns an ellipse model into a nested TCmpEllipse → TCloseGraph → TCmpGraph build structure.
 * Bounds, border pen and rotation are filled first, then the visibility condition, lamp, dynamic
 * graph, fill brush and shadow. Each small helper casts its object argument to one concrete model
 * or service type and returns a single member, and BuildEllipseStruct reaches every value through
 * them, re-reading the service container from buildContext for each call. A failure inside the
 * build is rethrown as a LocationState.LocationFrames that points at the component.
 * CreateGalleryItem separately turns an EllipseInfo into a gallery draw item.
 */
using System;
using System.Windows;

using FenviDor.Locating;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using TRotate = FenviDor.Build.Common.Structs.TRotate;
using TShadow = FenviDor.Build.Common.Structs.TShadow;


namespace Graphics.EllipseBuilder
{
	/// <summary>
	/// These extension methods take object, so they attach to any value in scope; callers must pass
	/// the concrete types the helpers cast to, or an InvalidCastException follows.
	/// </summary>
	internal static class EllipseStructFactory
	{
		/// <summary>
		/// ellipse must be an EllipseModel, and a ComponentBaseModel for the error path. offset
		/// shifts the stored position, and stateModel goes only to the pen and brush builders.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TCmpEllipse BuildEllipseStruct(this object ellipse, object buildContext, Vector offset, GraphStateModel stateModel = null)
		{
			// This check sits before the try, so a null context surfaces as ArgumentNullException
			// rather than being turned into a location error.
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			// The device is resolved outside the try, so a failure here propagates unwrapped; its
			// ColorBits feeds the pen, brush and shadow.
			ILocalDevice localDevice = (ILocalDevice)ResolveLocalDevice(GetDeviceHandle(GetServices(buildContext)));
			try
			{
				// Only bounds, pen and rotation are set here; _dsp, _led, _wordLed and _dyna keep
				// their defaults unless a later branch assigns them.
				TCmpEllipse result = new TCmpEllipse
				{
					_graph = new TCloseGraph
					{
						_graph = new TCmpGraph
						{
							_rt = (FenviDor.Build.Common.Structs.Rect)GetRectOffset(GetPosition(GetNormalInfo(ellipse)), offset),
							_pen = PenStyleConversion.PenExtensions.BuildBorderPen(GetBorderStyle(GetNormalInfo(ellipse)), GetColorBits(localDevice), IsBuildActive(GetBuildService()), stateModel),
							_rot = (TRotate)ConvertRotate(GetRotate(GetNormalInfo(ellipse)))
						}
					}
				};
				// With no display setting, _dsp stays at its default.
				if (GetDisplaySetting(ellipse) != null)
				{
					// VisibilityType.Always stores null, meaning no condition; any other type
					// builds one from the visibility info and the project, register-table, label,
					// tag-library and session-cache services.
					result._graph._graph._dsp = (GetVisibilityType(GetDisplaySetting(ellipse)) == FenviDor.Hmi.Components.Graphicses.VisibilityType.Always) ? null : (CondCtrl)CreateVisibilityCondition(GetVisibilityInfo(GetDisplaySetting(ellipse)), GetSourceAddress(GetServices(buildContext)), GetDeviceHandle(GetServices(buildContext)), GetAddressLabelService(GetServices(buildContext)), GetTertiaryAddress(GetServices(buildContext)), GetQuaternaryAddress(GetServices(buildContext)));
				}
				if (GetLampInfo(ellipse) != null)
				{
					// The lamp control is built from the whole build context rather than from
					// individual services.
					result._graph._graph._led = (LedCtrl)CreateLedControl(GetLampInfo(ellipse), buildContext);
					if (UsesWordAsLamp(GetLampInfo(ellipse)))
					{
						// The OR sets only the bit of value 256 and keeps any bits already in
						// _flag.
						result._graph._graph._flag |= 256u;
						// The data type of the lamp's control word address is passed so the word
						// LED items match that address.
						result._graph._graph._wordLed = LampDrawing.LampDrawingHelper.BuildWordLedItems(GetLampInfo(ellipse), buildContext, GetAddressDataType(GetControlWordAddress(GetLampInfo(ellipse))));
					}
				}
				if (GetDynamicGraph(ellipse) != null)
				{
					result._graph._graph._dyna = (DynaGraphCtrl)CreateDynaGraphCtrl(GetDynamicGraph(ellipse), GetSourceAddress(GetServices(buildContext)), GetDeviceHandle(GetServices(buildContext)), GetAddressLabelService(GetServices(buildContext)), GetTertiaryAddress(GetServices(buildContext)), GetQuaternaryAddress(GetServices(buildContext)));
					// The builder may return null; this guard keeps the two flag writes below from
					// dereferencing a missing control.
					if (result._graph._graph._dyna != null)
					{
						// The flag is passed by ref, so the writer updates the field on the stored
						// control in place.
						RotateBits.RotatePositionWriter.WriteRotatePosition(GetRotatePosition(GetRotate(GetNormalInfo(ellipse))), ref result._graph._graph._dyna._flag);
						if (GetEllipseType(GetNormalInfo(ellipse)) == FenviDor.Hmi.Components.Graphicses.EllipseType.Circle)
						{
							// This bit is ORed in after the rotate position is written, so that
							// write cannot clear it.
							result._graph._graph._dyna._flag |= 256u;
						}
					}
				}
				// The brush is built whether or not fill is enabled, using the same colour bits
				// and UseBgrForCurrentModel result as the pen.
				result._graph._brh = GraphicsFillBrushes.BrushConverter.CreateBuildBrush(GetFill(GetNormalInfo(ellipse)), GetColorBits(localDevice), IsBuildActive(GetBuildService()), stateModel);
				if (UsesFill(GetFill(GetNormalInfo(ellipse))))
				{
					// The shadow is created only when fill is on; otherwise _shd keeps its
					// default.
					result._graph._shd = (TShadow)CreateShadow(GetShadow(GetNormalInfo(ellipse)), GetColorBits(localDevice), IsBuildActive(GetBuildService()));
				}
				return result;
			}
			catch (Exception)
			{
				// The caught exception is not attached to the new one; the rethrow carries only
				// where the failing component sits.
				LocationState.LocationFrames locationError = new LocationState.LocationFrames();
				SetLocationFrame(locationError, GetLocationFrame13(ellipse));
				// The tab-item frame comes from a fixed table entry rather than from the ellipse
				// itself.
				SetTabItemFrame(locationError, GetPolygonNormalInfo());
				throw locationError;
			}
		}

		/// <summary>
		/// info must be an EllipseInfo and stateInfo a GraphStateInfo. The draw parameters take the
		/// fill, border, shadow and rotation, with null in two slots, plus the line and fill "can
		/// change" flags. They are paired with the native rect of the position shifted by offset.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Tuple<GraphicsType, IGraphParamGenerator> CreateGalleryItem(this object info, Vector offset, object stateInfo)
		{
			return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Ellipse, new RectGraphItem(FenviDor.Build.Shapes.GalleryService.CreateDrawPrm(((EllipseInfo)info).NormalInfo.Fill, ((EllipseInfo)info).NormalInfo.BorderStyle, ((EllipseInfo)info).NormalInfo.Shadow, null, ((EllipseInfo)info).NormalInfo.Rotate, null, (GraphStateInfo)stateInfo, ((EllipseInfo)info).NormalInfo.BorderStyle.LineCanChanged, ((EllipseInfo)info).NormalInfo.Fill.FillCanChanged), GraphicsLayout.PositionExtensions.GetNativeRectOffset(((EllipseInfo)info).NormalInfo.Position, offset)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object buildContext)
		{
			return ((BuildContexts.IBuildContext)buildContext).Services;
		}

		/// <summary>
		/// The project service returned here is later cast to IReadonlyDeviceService by
		/// ResolveLocalDevice, so it must implement that interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceHandle(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).HmiProjectService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveLocalDevice(object deviceService)
		{
			return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNormalInfo(object ellipse)
		{
			return ((EllipseModel)ellipse).NormalInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPosition(object normalInfo)
		{
			return ((EllipseNormalModel)normalInfo).Position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRectOffset(object position, Vector offset)
		{
			return GraphicsLayout.PositionExtensions.GetBoundsOffset(position, offset);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBorderStyle(object normalInfo)
		{
			return ((EllipseNormalModel)normalInfo).BorderStyle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetColorBits(object localDevice)
		{
			return ((ILocalDevice)localDevice).ColorBits;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBuildService()
		{
			return FenviDor.Build.BuildService.Instance;
		}

		/// <summary>
		/// Returns whether the current model uses BGR colour order; the pen, brush and shadow
		/// builders all receive this value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBuildActive(object buildService)
		{
			return ((FenviDor.Build.BuildService)buildService).UseBgrForCurrentModel();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRotate(object normalInfo)
		{
			return ((EllipseNormalModel)normalInfo).Rotate;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConvertRotate(object rotate)
		{
			return RotateConverters.RotateFlagsExtensions.ToRotateStruct(rotate);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDisplaySetting(object ellipse)
		{
			return ((EllipseModel)ellipse).DisplaySetting;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Graphicses.VisibilityType GetVisibilityType(object displaySetting)
		{
			return ((DisplaySettingModel)displaySetting).VisibilityType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVisibilityInfo(object displaySetting)
		{
			return ((DisplaySettingModel)displaySetting).VisibilityInfo;
		}

		/// <summary>
		/// This accessor and the three below return the register-table, address-label, tag-library
		/// and session-cache services. The visibility and dynamic-graph builders take them in that
		/// order, after the project service is passed between the first and second.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceAddress(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).RegisterTableService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAddressLabelService(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).AddressLabelService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTertiaryAddress(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).DeviceTagLibraryService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetQuaternaryAddress(object services)
		{
			return ((BuildServices.HmiServiceContainer)services).SessionCache();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateVisibilityCondition(object visibilityInfo, object sourceAddress, object deviceHandle, object addressLabels, object tagLibrary, object sessionCache)
		{
			return CondBuilderHub.ConditionControlBuilder.BuildVisibilityCondition(visibilityInfo, sourceAddress, deviceHandle, addressLabels, tagLibrary, sessionCache);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLampInfo(object ellipse)
		{
			return ((EllipseModel)ellipse).LampInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateLedControl(object lampInfo, object buildContext)
		{
			return LampDrawing.LampDrawingHelper.BuildLedCtrl(lampInfo, buildContext);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UsesWordAsLamp(object lampInfo)
		{
			return ((LampForClosedGraphModel)lampInfo).UseWordAsLamp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlWordAddress(object lampInfo)
		{
			return ((LampForClosedGraphModel)lampInfo).ControlWordAddress;
		}

		/// <summary>
		/// The control word address must be an AddressModel for the cast to succeed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataType GetAddressDataType(object address)
		{
			return ((AddressModel)address).DataType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDynamicGraph(object ellipse)
		{
			return ((EllipseModel)ellipse).DynamicGraph;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDynaGraphCtrl(object dynamicGraph, object sourceAddress, object deviceHandle, object addressLabels, object tagLibrary, object sessionCache)
		{
			// The cast to DynamicGraphModel happens here, so any other dynamic graph type throws
			// and becomes a location error in the caller.
			return DynaGraphs.DynaGraphBuilder.BuildDynaGraph((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)dynamicGraph, sourceAddress, deviceHandle, addressLabels, tagLibrary, sessionCache);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RotatePositionType GetRotatePosition(object rotate)
		{
			return ((GraphicsRotateModel)rotate).RotatePosition;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Graphicses.EllipseType GetEllipseType(object normalInfo)
		{
			return ((EllipseNormalModel)normalInfo).EllipseType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFill(object normalInfo)
		{
			return ((EllipseNormalModel)normalInfo).Fill;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UsesFill(object fill)
		{
			return ((GraphicsFillModel)fill).UseFill;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetShadow(object normalInfo)
		{
			return ((EllipseNormalModel)normalInfo).Shadow;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateShadow(object shadow, int colorBits, bool isBuildActive)
		{
			return ShadowFactories.ShadowExtensions.ToShadowStruct(shadow, colorBits, isBuildActive);
		}

		/// <summary>
		/// component must derive from ComponentBaseModel; the returned frame is cast to
		/// ComponentLocationFrame by SetLocationFrame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocationFrame13(object component)
		{
			return ((ComponentBaseModel)component).GetLocationFrame();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLocationFrame(object locationError, object frame)
		{
			((LocationState.LocationFrames)locationError).ComponentLocationFrame = (ComponentLocationFrame)frame;
		}

		/// <summary>
		/// The value returned here must be a TabItemLocationFrame, since SetTabItemFrame casts it
		/// to that type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPolygonNormalInfo()
		{
			return PolygonLocationTable.NormalInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTabItemFrame(object locationError, object frame)
		{
			((LocationState.LocationFrames)locationError).TabItemLocationFrame = (TabItemLocationFrame)frame;
		}
	}
}
