/*
 * Converts a rectangle shape into the structures the build emits and into parameters for the
 * designer's gallery preview. ToCmpRect gets the service container and local device from the build
 * context. It then fills a nested TCmpRect with bounds, border pen, rotation and, when present, a
 * visibility condition, lamp, dynamic graph, fill brush, shadow and radius flags. Any failure
 * while building is rethrown as a located build exception. ToRectParam and CreateRectGenerator
 * take a different rectangle info type and offset its position into a Win32 rectangle.
 */
namespace Graphics.Build.Conversion
{
    /// <summary>
    /// The methods extend object, so a wrong argument type fails only at run time with a cast
    /// exception.
    /// </summary>
    internal static class GraphicsBuildExtensions
    {
        /// <summary>
        /// Returns a TCmpRect whose optional parts stay at their defaults when the matching model
        /// info is null.
        /// </summary>
        public static FenviDor.Build.Common.Structs.TCmpRect ToCmpRect(this object rectangle, object buildContext, System.Windows.Vector offset, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphState = null)
        {
            // This check and the two casts below sit outside the try, so their exceptions reach
            // the caller unwrapped rather than as a located build exception.
            if (buildContext == null)
                throw new System.ArgumentNullException("buildContext");

            DeviceHosting.StudioServiceContainer services = (DeviceHosting.StudioServiceContainer)((BuildContexts.BuildContext)buildContext).Services;
            FenviDor.Hmi.Device.ILocalDevice device = (FenviDor.Hmi.Device.ILocalDevice)((FenviDor.Hmi.Device.IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();

            try
            {
                FenviDor.Hmi.Models.Components.Graphicses.Rectangle.RectangleModel model = (FenviDor.Hmi.Models.Components.Graphicses.Rectangle.RectangleModel)rectangle;
                FenviDor.Hmi.Models.Components.Graphicses.Rectangle.RectangleNormalModel normalInfo = (FenviDor.Hmi.Models.Components.Graphicses.Rectangle.RectangleNormalModel)model.NormalInfo;
                // Read once so the pen, fill brush and shadow all use the same colour channel
                // order together with the device's ColorBits.
                bool useBgr = FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel();

                // Bounds are the stored position shifted by offset; the pen and later the brush
                // also receive graphState.
                FenviDor.Build.Common.Structs.TCmpRect result = new FenviDor.Build.Common.Structs.TCmpRect {
                    _graph = new FenviDor.Build.Common.Structs.TCloseGraph {
                        _graph = new FenviDor.Build.Common.Structs.TCmpGraph {
                            _rt = (FenviDor.Build.Common.Structs.Rect)RectHelpers.LayoutExtensions.GetBoundsWithOffset(normalInfo.Position, offset),
                            _pen = PenServices.GraphicPenExtensions.BuildBorderPen(normalInfo.BorderStyle, device.ColorBits, useBgr, graphState),
                            _rot = (FenviDor.Build.Common.Structs.TRotate)RotateConversion.RotateConverter.ToRotate(normalInfo.Rotate)
                        }
                    }
                };

                FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel displayInfo = (FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel)model.DisplayInfo;
                if (displayInfo != null)
                {
                    // A VisibilityType of None stores an explicit null condition, while a null
                    // DisplayInfo leaves _dsp untouched.
                    result._graph._graph._dsp = (FenviDor.Build.Common.Structs.CondCtrl)(displayInfo.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.None
                        ? null
                        : App.Visibility.ConditionBuilder.BuildVisibilityCondition(displayInfo.VisibilityInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDeviceChannel(), services.GetTagLibraryUpdater()));
                }

                FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel lampInfo = (FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)model.LampInfo;
                if (lampInfo != null)
                {
                    result._graph._graph._led = (FenviDor.Build.Common.Structs.LedCtrl)LedBuilding.LedBuilder.BuildLedCtrl(lampInfo, buildContext);
                    // A word lamp adds a flag of 256 (bit 8) and builds word items using the data
                    // type of the control word address.
                    if (lampInfo.UseWordAsLamp)
                    {
                        result._graph._graph._flag |= 256u;
                        result._graph._graph._wordLed = LedBuilding.LedBuilder.BuildWordLedItems(lampInfo, buildContext, ((FenviDor.Hmi.Models.Address.AddressModel)lampInfo.ControlWordAddress).DataType);
                    }
                }

                object dynamicGraphInfo = model.DynamicGraphInfo;
                if (dynamicGraphInfo != null)
                {
                    result._graph._graph._dyna = (FenviDor.Build.Common.Structs.DynaGraphCtrl)DynamicGraphBuild.DynamicGraphBuilder.BuildDynamicGraph(dynamicGraphInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDeviceChannel(), services.GetTagLibraryUpdater());
                    // The rotate position and the round-rectangle bit are written into the dynamic
                    // graph's own flag, so they are set only when the builder returned a control.
                    if (result._graph._graph._dyna != null)
                    {
                        RotateBits.RotatePositionWriter.WriteRotatePosition(((FenviDor.Hmi.Models.Components.GraphicsRotateModel)normalInfo.Rotate).RotatePosition, ref result._graph._graph._dyna._flag);
                        // Bit 8 of the dynamic flag is set only for the RoundRectangle type; other
                        // rectangle types leave it as the rotate writer left it.
                        if (normalInfo.RectangleType == FenviDor.Hmi.Components.Graphicses.RectangleType.RoundRectangle)
                        {
                            Torvoto.BitHelper.SetBitOn(ref result._graph._graph._dyna._flag, 8);
                        }
                    }
                }

                // Brush and shadow are built only when fill is used, so an unfilled rectangle
                // keeps their default values even if a shadow is configured.
                if (((FenviDor.Hmi.Models.Components.GraphicsFillModel)normalInfo.Fill).UseFill)
                {
                    result._graph._brh = BrushFactories.BrushFactory.CreateFillBrush(normalInfo.Fill, device.ColorBits, useBgr, graphState);
                    result._graph._shd = (FenviDor.Build.Common.Structs.TShadow)ShadowConversion.ShadowConverter.ToShadow(normalInfo.Shadow, device.ColorBits, useBgr);
                }

                // Radius flags are set for every rectangle, whatever the fill, lamp or dynamic
                // settings.
                result._rtFlg = Numerics.RadiusConverter.GetRadiusFlags(normalInfo.Radius);
                return result;
            }
            catch (System.Exception)
            {
                // Every exception from the builders above is replaced by this one, which carries
                // the component's location frame and a tab item frame.
                BuildErrors.LocatedBuildException error = new BuildErrors.LocatedBuildException();
                error.SetLocationFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)((FenviDor.Hmi.Models.Components.ComponentBaseModel)rectangle).GetLocationFrame());
                error.SetTabItemLocationFrame((FenviDor.Locating.TabItemLocationFrame)FenviDor.Hmi.Models.Components.Graphicses.Line.LineLocationTable.NormalInfo);
                throw error;
            }
        }

        /// <summary>
        /// Only the offset position is filled; this parameter carries no pen, fill or rotation.
        /// </summary>
        public static FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.TRectPrm ToRectParam(this object rectangle, System.Windows.Vector offset)
        {
            return new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.TRectPrm {
                _rt = RectHelpers.LayoutExtensions.GetWin32RectWithOffset(((FenviDor.Components.Graphicses.RectangleNormalInfo)((FenviDor.Components.Graphicses.RectangleInfo)rectangle).NormalInfo).Position, offset)
            };
        }

        /// <summary>
        /// Pairs the GMemRect type with a RectGraphItem, whose draw parameters carry fill, border,
        /// shadow, radius and rotation, along with the line and fill change flags. The same offset
        /// Win32 rectangle as ToRectParam is passed. graphState is cast to GraphStateInfo, so it
        /// must be null or that type.
        /// </summary>
        public static System.Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator> CreateRectGenerator(this object rectangle, System.Windows.Vector offset, object graphState)
        {
            FenviDor.Components.Graphicses.RectangleInfo info = (FenviDor.Components.Graphicses.RectangleInfo)rectangle;
            return new System.Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator>(
                FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType.GMemRect,
                (FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator)new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.RectGraphItem(
                    FenviDor.Build.Shapes.GalleryService.CreateDrawPrm(info.NormalInfo.Fill, info.NormalInfo.BorderStyle, info.NormalInfo.Shadow, info.NormalInfo.Radius, info.NormalInfo.Rotate, null, (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)graphState, ((FenviDor.Components.GraphicsDashStyleBase<FenviDor.Components.GraphicsDashStyle>)info.NormalInfo.BorderStyle).LineCanChanged, info.NormalInfo.Fill.FillCanChanged),
                    RectHelpers.LayoutExtensions.GetWin32RectWithOffset(info.NormalInfo.Position, offset)));
        }
    }
}
