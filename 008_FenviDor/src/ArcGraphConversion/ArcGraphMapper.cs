/*
 * Builds the two forms an arc model takes during a build: a runtime ArcGraphState, and an arc item
 * paired with GraphicsType.Arc. CreateArcGraphState gets the services from the build context and
 * resolves the local device for its colour settings. It then fills in the location, border,
 * rotation, an optional display value, lamp and dynamic graph, and the start and end angles. The
 * small internal helpers take and return object and cast to the concrete model or service type, so
 * passing the wrong kind of object fails with InvalidCastException. Inside CreateArcGraphState,
 * any such failure is rethrown as a BuildFailure tagged with the arc's location.
 */
using System;
using System.Windows;

using FenviDor.Build.Shapes;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace ArcGraphConversion
{
    internal static class ArcGraphMapper
    {
        public static ArcGraphState CreateArcGraphState(this object arcModel, object buildContext, Vector diagramLocation,
            GraphStateModel stateModel = null)
        {
            // The null check and the local-device lookup on the next line sit outside the try, so
            // a missing context surfaces as ArgumentNullException and lookup errors propagate
            // unchanged rather than as BuildFailure.
            if (buildContext == null) throw new ArgumentNullException("buildContext");
            // The device's colour bit depth and reverse-colour flag are read from this device and
            // fed to the border conversion below.
            ILocalDevice localDevice = (ILocalDevice) ResolveLocalDevice(GetDeviceService(GetServices(buildContext)));
            try
            {
                object normalInfo = GetNormalInfo(arcModel);
                ArcGraphState state = new ArcGraphState()
                {
                    Setup = new ArcGraphSetup()
                    {
                        Location = OffsetPosition(GetPosition(normalInfo), diagramLocation),
                        Border = ColorConverter.ConvertBorder(GetBorderStyle(normalInfo), GetColorBits(localDevice),
                            GetReverseColor(localDevice), stateModel),
                        Rotation = ConvertGraphValue(GetRotate(normalInfo))
                    }
                };
                ArcGraphSetup setup = (ArcGraphSetup) state.Setup;
                // Services are fetched again for the display-value and dynamic-graph factories,
                // which both take the same four values: device address, device service, parameter
                // and setting.
                object services = GetServices(buildContext);

                object displayInfo = GetDisplayInfo(arcModel);
                if (displayInfo != null)
                {
                    // A VisibilityType of None leaves DisplayValue null even though display info
                    // exists; any other type builds one from the visibility info.
                    setup.DisplayValue =
                        GetVisibilityType(displayInfo) == FenviDor.Hmi.Components.Graphicses.VisibilityType.None
                            ? null
                            : CreateDisplayValue(GetVisibilityInfo(displayInfo), GetDeviceAddress(services),
                                GetDeviceService(services), GetDeviceParameter(services), GetDeviceSetting(services));
                }

                object lampInfo = GetLampInfo(arcModel);
                if (lampInfo != null)
                {
                    // Lamp info is merged with the whole build context, not just its services.
                    setup.Lamp = MergeContext(lampInfo, buildContext);
                }

                object dynamicGraphInfo = GetDynamicGraphInfo(arcModel);
                if (dynamicGraphInfo != null)
                {
                    setup.DynamicGraph = CreateDynamicGraph(dynamicGraphInfo, GetDeviceAddress(services),
                        GetDeviceService(services), GetDeviceParameter(services), GetDeviceSetting(services));
                    // The rotate origin is only updated when the factory returned a dynamic graph;
                    // it is passed by ref so RotationUpdater changes that field in place, using
                    // the rotate position of the arc's rotate model.
                    if (setup.DynamicGraph != null)
                    {
                        RotationUpdater.UpdateRotation(GetRotatePosition(GetRotate(normalInfo)),
                            ref ((DynamicGraphState) setup.DynamicGraph).RotateOrigin);
                    }
                }

                AngleSettings angles = (AngleSettings) state.Angles;
                // Convert.ToUInt16 rounds a fractional angle to the nearest integer, with halves
                // going to the even neighbour (90.5 gives 90, 91.5 gives 92), and throws
                // OverflowException below 0 or above 65535, for example -45; the catch below turns
                // that into a BuildFailure.
                angles.StartAngle = ToUnsignedAngle(GetStartAngle(GetAngle(normalInfo)));
                angles.EndAngle = ToUnsignedAngle(GetEndAngle(GetAngle(normalInfo)));
                return state;
            }
            catch (Exception)
            {
                // Every exception from the try block, including cast and overflow errors, is
                // replaced by a BuildFailure; only the component's location frame and the arc's
                // NormalInfo tab location are recorded on it.
                BuildFailure @in = new BuildFailure();
                AddLocationFrame(@in, GetComponentLocation(arcModel));
                AddTabItemLocation(@in, GetArcLocationTable());
                throw @in;
            }
        }

        /// <summary>
        /// Builds the arc item for GalleryService parameters; there is no try block here, so cast
        /// and conversion errors reach the caller as they are.
        /// </summary>
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateArcGraphItem(this object arcInfo, Vector diagramLocation,
            object stateData)
        {
            ArcInfo info = (ArcInfo) arcInfo;
            TArc _myTArc = new TArc();

            // Angles are narrowed to Int16 for TArc; a value outside -32768 to 32767 makes
            // Convert.ToInt16 throw OverflowException.
            _myTArc._ang1 = Convert.ToInt16(info.NormalInfo.Angle.StartAngle);
            _myTArc._ang2 = Convert.ToInt16(info.NormalInfo.Angle.EndAngle);
            // The border style's LineCanChanged flag and stateData, cast to GraphStateInfo, go to
            // GalleryService along with the rotate model, and the position is translated by
            // diagramLocation.
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Arc,
                new ArcGraphItem(
                    GalleryService.CreateGraphParams(null, info.NormalInfo.BorderStyle, null, null,
                        info.NormalInfo.Rotate, null, (GraphStateInfo) stateData,
                        ((GraphicsDashStyleBase<GraphicsDashStyle>) info.NormalInfo.BorderStyle).LineCanChanged, false),
                    LayoutHelper.Translate(info.NormalInfo.Position, diagramLocation), _myTArc));
        }

        /// <summary>
        /// Passes the dynamic graph info and the four service values straight to
        /// DynamicGraphFactory; the caller null-checks the result.
        /// </summary>
        internal static object CreateDynamicGraph(object a, object b, object c, object e, object f)
        {
            return (DynamicGraphFactory.Create(a, b, c, e, f));
        }

        /// <summary>
        /// Expects the BuildServices returned by GetServices, not the build context itself; the
        /// same holds for the other device getters.
        /// </summary>
        internal static object GetDeviceAddress(object a)
        {
            return ((BuildServices) a).DeviceAddress;
        }

        internal static object GetDeviceService(object a)
        {
            return ((BuildServices) a).DeviceService;
        }

        /// <summary>
        /// The build context must be a ServiceHost, otherwise the cast throws InvalidCastException.
        /// </summary>
        internal static object GetServices(object a)
        {
            return ((ServiceHost) a).Services;
        }

        internal static object GetComponentLocation(object a)
        {
            // Expects the arc model; the returned location frame identifies the component in a
            // BuildFailure.
            return ((FenviDor.Hmi.Models.Components.ComponentBaseModel) a).GetLocationFrame();
        }

        internal static void AddLocationFrame(object a, object b)
        {
            ((BuildFailure) a)
                .AddLocation((FenviDor.Hmi.Models.Components.ComponentLocationFrame) b);
        }

        internal static object GetArcLocationTable()
        {
            // A fixed tab location pointing at the arc's NormalInfo settings, used for every build
            // failure whichever step failed.
            return FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcLocationTable.NormalInfo;
        }

        internal static void AddTabItemLocation(object a, object b)
        {
            ((BuildFailure) a)
                .AddTabItemLocation((FenviDor.Locating.TabItemLocationFrame) b);
        }

        internal static object CreateDisplayValue(object a, object b, object c, object e, object f)
        {
            return DisplayValueFactory.Create(a, b, c, e, f);
        }

        internal static object GetLampInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcModel) a).LampInfo;
        }

        internal static object MergeContext(object a, object b)
        {
            return ContextMerger.Merge(a, b);
        }

        internal static object GetDynamicGraphInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcModel) a).DynamicGraphInfo;
        }

        internal static object GetDisplayInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcModel) a).DisplayInfo;
        }

        internal static FenviDor.Hmi.Components.Graphicses.VisibilityType GetVisibilityType(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel) a)
                .VisibilityType;
        }

        internal static object GetVisibilityInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel) a)
                .VisibilityInfo;
        }

        internal static object GetDeviceParameter(object a)
        {
            return ((BuildServices) a).DeviceParameter;
        }

        internal static object GetDeviceSetting(object a)
        {
            return ((BuildServices) a).DeviceSetting;
        }

        internal static object GetNormalInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcModel) a).NormalInfo;
        }

        /// <summary>
        /// Takes the ArcNormalModel returned by GetNormalInfo, as do GetBorderStyle, GetRotate and
        /// GetAngle.
        /// </summary>
        internal static object GetPosition(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcNormalModel) a).Position;
        }

        internal static object OffsetPosition(object a, Vector b)
        {
            return LayoutHelper.Offset(a, b);
        }

        internal static object GetBorderStyle(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcNormalModel) a).BorderStyle;
        }

        internal static int GetColorBits(object a)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice) a).ColorBits;
        }

        internal static bool GetReverseColor(object a)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice) a).ReverseColor;
        }

        internal static object GetRotate(object a)
        {
            return (((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcNormalModel) a)).Rotate;
        }

        /// <summary>
        /// Takes the rotate model returned by GetRotate.
        /// </summary>
        internal static RotatePositionType GetRotatePosition(object a)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsRotateModel) a).RotatePosition;
        }

        internal static object ConvertGraphValue(object a)
        {
            return (ValueConverter2.ConvertValue(a));
        }

        internal static object GetAngle(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcNormalModel) a).Angle;
        }

        /// <summary>
        /// Takes the angle model from GetAngle; GetEndAngle reads the other bound of the same
        /// model.
        /// </summary>
        internal static double GetStartAngle(object a)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsAngleModel) a).StartAngle;
        }

        internal static ushort ToUnsignedAngle(double a)
        {
            return (Convert.ToUInt16(a));
        }

        internal static double GetEndAngle(object a)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsAngleModel) a).EndAngle;
        }

        /// <summary>
        /// Takes the device service from GetDeviceService and asks it for the local device.
        /// </summary>
        internal static FenviDor.Hmi.Device.ILocalDevice ResolveLocalDevice(object a)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService) a).GetLocalDevice();
        }
    }
}
