/*
 * Turns an ellipse model into a GraphicsPart, and separately wraps an EllipseInfo into a rectangle
 * graph item. BuildEllipseGraphic reads the local device's color bits and reverse-color flag once,
 * then takes bounds, border, rotation, fill and shadow from the model's normal info. Visibility,
 * lamp and dynamic bindings are attached only when the model supplies them. Models and services
 * travel as object and are cast inside small accessors, so an object of the wrong type throws
 * InvalidCastException at the first accessor that touches it.
 */
using BrushFactories;
using ChannelSourceModels;
using FillBrushes;
using FenviDor.Build.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicsPositionGeometry;
using ReferenceSerialization;
using ServiceHosting;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using EllipseInfo = FenviDor.Components.Graphicses.EllipseInfo;
using GraphStateInfo = FenviDor.Components.Parts.SwitchPart.GraphStateInfo;
using EllipseType = FenviDor.Hmi.Components.Graphicses.EllipseType;
using VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType;

namespace GraphicsComponents
{
    internal static class GraphicsBuilder
    {
        /// <summary>
        /// The model must be an EllipseModel, and also a ComponentBaseModel for the error path.
        /// buildContext must be a ServiceHost whose Services is a ServiceContainer. state, which
        /// may be null, is passed as it is to the border and fill brush builders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicsPart BuildEllipseGraphic(this object model, object buildContext, Vector offset, GraphStateModel state = null)
        {
            // This check sits before the try, so a null context surfaces as ArgumentNullException
            // and is not wrapped.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            // The device lookup is also outside the try, so a failed cast or lookup here
            // propagates unwrapped. The device's color bits and reverse flag feed the border, fill
            // and shadow brushes.
            ILocalDevice f = (ILocalDevice)GetLocalDevice5(GetDeviceService(GetServices(buildContext)));
            try
            {
                // Bounds are the model position shifted by offset. Rotation is resolved by
                // ArrowResolver from the same rotate setting that later drives the key adjustment.
                EllipseSpec spec = new EllipseSpec
                {
                    Bounds = OffsetPosition(GetPosition(GetNormalInfo(model)), offset),
                    Border = BrushFactory.CreateBorder(GetBorderStyle(GetNormalInfo(model)), GetColorBits(f), GetReverseColor(f), state),
                    Rotation = ConvertRotate(GetRotate(GetNormalInfo(model)))
                };
                // bindings and g hold spec by reference, so the later assignments to spec still
                // reach the returned part.
                PartBindingSet bindings = new PartBindingSet { Spec = spec };
                GraphicsPart g = new GraphicsPart { Bindings = bindings };
                object services = GetServices(buildContext);

                object displaySetting = GetDisplaySetting(model);
                // A VisibilityType equal to the enum's zero value sets Visibility to null. Any
                // other value builds it from VisibilityInfo plus four service lookups. With no
                // display setting, Visibility keeps its default.
                if (displaySetting != null)
                    spec.Visibility = GetVisibilityType(displaySetting) == 0 ? null : BuildVisibilitySetting(GetVisibilityInfo(displaySetting), GetAddressSource(services), GetDeviceService(services), GetSecondaryInfo(services), GetFormatInfo(services));

                object lampInfo = GetLampInfo(model);
                if (lampInfo != null)
                {
                    spec.LampBinding = CreateLampBinding(lampInfo, buildContext);
                    // The word lamp ORs bit 256 into Flags without clearing other bits: Flags 0
                    // becomes 256, and Flags 3 becomes 259. The word binding's data type comes
                    // from the control word address.
                    if (IsUseWordAsLamp(lampInfo))
                    {
                        spec.Flags = spec.Flags | 256u;
                        spec.WordLampBinding = LampHelper.CreateWordLampBinding(lampInfo, buildContext, GetDataType(GetControlWordAddress(lampInfo)));
                    }
                }

                object dynamicGraph = GetDynamicGraph(model);
                if (dynamicGraph != null)
                {
                    spec.DynamicBinding = CreateDeviceBinding(dynamicGraph, GetAddressSource(services), GetDeviceService(services), GetSecondaryInfo(services), GetFormatInfo(services));
                    // CreateDeviceBinding may return null, and then no key adjustment happens.
                    if (spec.DynamicBinding != null)
                    {
                        // The binding must be a KeyedReferenceSerializer. Any other type throws
                        // here and is wrapped by the catch.
                        KeyedReferenceSerializer binding = (KeyedReferenceSerializer)spec.DynamicBinding;
                        // Adjust rewrites Key through ref before the circle bit is ORed in, so the
                        // bit is set whatever Adjust produced. For example, a Key of 5 after
                        // adjustment becomes 261 for EllipseCiecle.
                        RotateAdjuster.Adjust(GetRotatePosition(GetRotate(GetNormalInfo(model))), ref binding.Key);
                        if (GetEllipseType(GetNormalInfo(model)) == EllipseType.EllipseCiecle)
                            binding.Key = binding.Key | 256u;
                    }
                }

                // The fill state is built whether or not UseFill is set. Only the shadow depends
                // on UseFill, so with fill off bindings.Shadow keeps its default.
                bindings.FillState = FillBrushHelper.BuildFillState(GetFill(GetNormalInfo(model)), GetColorBits(f), GetReverseColor(f), state);
                if (IsUseFill(GetFill(GetNormalInfo(model))))
                    bindings.Shadow = CreateShadowSetting(GetShadow(GetNormalInfo(model)), GetColorBits(f), GetReverseColor(f));
                return g;
            }
            catch (Exception)
            {
                // Any exception inside the try, including failed casts and factory errors, is
                // replaced by a new ComponentBuildException. It takes its location frame from the
                // model and its tab-item location from PolygonLocationTable.NormalInfo.
                ComponentBuildException error = new ComponentBuildException();
                SetLocationFrame(error, GetLocationFrameOf(model));
                SetTabItemLocation(error, GetDefaultNormalInfo());
                throw error;
            }
        }

        /// <summary>
        /// info must be an EllipseInfo and state a GraphStateInfo or null. The result pairs
        /// GraphicsType.Rect with a RectGraphItem built from the fill, border, shadow and rotation,
        /// the border's LineCanChanged and the fill's FillCanChanged. Its rectangle is the position
        /// moved by offset. BorderStyle must cast to
        /// GraphicsDashStyleBase&lt;GraphicsDashStyle&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateRectGraphItem(this object info, Vector offset, object state)
        {
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Rect, new RectGraphItem(GalleryService.CreateShapeSet(((EllipseInfo)info).NormalInfo.Fill, ((EllipseInfo)info).NormalInfo.BorderStyle, ((EllipseInfo)info).NormalInfo.Shadow, null, ((EllipseInfo)info).NormalInfo.Rotate, null, (GraphStateInfo)state, ((FenviDor.Components.GraphicsDashStyleBase<FenviDor.Components.GraphicsDashStyle>)((EllipseInfo)info).NormalInfo.BorderStyle).LineCanChanged, ((EllipseInfo)info).NormalInfo.Fill.FillCanChanged), PositionGeometryExtensions.GetWin32RectWithOffset(((EllipseInfo)info).NormalInfo.Position, offset)));
        }

        /// <summary>
        /// The returned Services object is treated as a ServiceContainer by the device, address,
        /// secondary and format lookups.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((ServiceHost)a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceService(object a)
        {
            return ((ServiceContainer)a).DeviceService;
        }

        /// <summary>
        /// The caller casts this result to ILocalDevice, so a device of another type fails before
        /// the try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalDevice5(object a)
        {
            return ((IReadonlyDeviceService)a).GetLocalDevice();
        }

        /// <summary>
        /// The NormalInfo is read as an EllipseNormalModel by the position, border, rotate,
        /// ellipse-type, fill and shadow accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNormalInfo(object a)
        {
            return ((EllipseModel)a).NormalInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPosition(object a)
        {
            return ((EllipseNormalModel)a).Position;
        }

        /// <summary>
        /// Shifts the position by the builder's offset vector, giving the spec's Bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OffsetPosition(object a, Vector b)
        {
            return PositionGeometryExtensions.GetBoundsWithOffset(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBorderStyle(object a)
        {
            return ((EllipseNormalModel)a).BorderStyle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object a)
        {
            return ((ILocalDevice)a).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object a)
        {
            return ((ILocalDevice)a).ReverseColor;
        }

        /// <summary>
        /// The same rotate object is used two ways: ArrowResolver receives it, and
        /// GetRotatePosition casts it to GraphicsRotateModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRotate(object a)
        {
            return ((EllipseNormalModel)a).Rotate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertRotate(object a)
        {
            return ArrowResolver.Resolve(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySetting(object a)
        {
            return ((EllipseModel)a).DisplaySetting;
        }

        /// <summary>
        /// Only the comparison with the enum's zero value matters to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VisibilityType GetVisibilityType(object a)
        {
            return ((DisplaySettingModel)a).VisibilityType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVisibilityInfo(object a)
        {
            return ((DisplaySettingModel)a).VisibilityInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressSource(object a)
        {
            return ((ServiceContainer)a).AddressSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondaryInfo(object a)
        {
            return ((ServiceContainer)a).SecondaryInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormatInfo(object a)
        {
            return ((ServiceContainer)a).FormatInfo;
        }

        /// <summary>
        /// The argument order is visibility info, address source, device service, secondary info,
        /// then format info, matching the single call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildVisibilitySetting(object a, object b, object c, object e, object f)
        {
            return VisibilityFactory.Create(a, b, c, e, f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLampInfo(object a)
        {
            return ((EllipseModel)a).LampInfo;
        }

        /// <summary>
        /// Receives the lamp info together with the whole build context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateLampBinding(object a, object b)
        {
            return LampHelper.CreateBinding(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsUseWordAsLamp(object a)
        {
            return ((LampForClosedGraphModel)a).UseWordAsLamp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlWordAddress(object a)
        {
            // The value must be an AddressModel, because GetDataType casts it.
            return ((LampForClosedGraphModel)a).ControlWordAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataType GetDataType(object a)
        {
            return ((AddressModel)a).DataType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDynamicGraph(object a)
        {
            return ((EllipseModel)a).DynamicGraph;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDeviceBinding(object a, object b, object c, object e, object f)
        {
            // Uses the same five-argument order as BuildVisibilitySetting, with the dynamic graph
            // first. A null result leaves DynamicBinding null.
            return BindingFactory.Create(a, b, c, e, f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RotatePositionType GetRotatePosition(object a)
        {
            return ((GraphicsRotateModel)a).RotatePosition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static EllipseType GetEllipseType(object a)
        {
            return ((EllipseNormalModel)a).EllipseType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFill(object a)
        {
            return ((EllipseNormalModel)a).Fill;
        }

        /// <summary>
        /// The fill object must be a GraphicsFillModel. Its UseFill flag gates only the shadow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsUseFill(object a)
        {
            return ((GraphicsFillModel)a).UseFill;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetShadow(object a)
        {
            return ((EllipseNormalModel)a).Shadow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateShadowSetting(object a, int b, bool c)
        {
            // Receives the shadow model and the device's color bits and reverse flag.
            return ShadowFactory.Create(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocationFrameOf(object a)
        {
            // The model must also be a ComponentBaseModel, or the catch block itself throws an
            // InvalidCastException.
            return ((ComponentBaseModel)a).GetLocationFrame();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocationFrame(object a, object b)
        {
            ((ComponentBuildException)a).SetLocationFrame((ComponentLocationFrame)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDefaultNormalInfo()
        {
            // Every ellipse build error gets this same PolygonLocationTable entry as its tab-item
            // location.
            return PolygonLocationTable.NormalInfo;
        }

        /// <summary>
        /// b must be a FenviDor.Locating.TabItemLocationFrame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabItemLocation(object a, object b)
        {
            ((ComponentBuildException)a).SetTabItemLocation((FenviDor.Locating.TabItemLocationFrame)b);
        }
    }
}
