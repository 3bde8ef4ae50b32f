/*
 * Converts rectangle models into native drawing structures, with every position offset by a world
 * origin. CreateRectangleGraph reads a RectangleModel and nests a TCmpGraph inside a TCloseGraph
 * inside a TCmpRect. It takes the device colour depth and lookup services from the build context
 * passed as model, and adds display, lamp, dynamic and fill parts only when the model has them.
 * CreateRectParam and CreateRectGraphItem instead read a RectangleInfo, giving a bare rectangle
 * parameter or a (GraphicsType, generator) pair built through GalleryService.
 */
using System;
using System.Windows;
using BuildContexts;
using BuildServices;
using Torvoto;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using LocationState;

namespace GraphicsConversion
{
    /// <summary>
    /// Each method extends object and casts the receiver to the model type it expects, so a
    /// receiver of another type throws InvalidCastException.
    /// </summary>
    internal static class GraphicsConversionExtensions
    {
        /// <summary>
        /// The model argument must be an IBuildContext, and graphStateInfo is passed unchanged to
        /// the pen and brush builders.
        /// </summary>
        public static TCmpRect CreateRectangleGraph(this object aRect, object model, Vector worldOrigin, GraphStateModel graphStateInfo = null)
        {
            ILocalDevice hmiRscDevice;
            HmiServiceContainer services;

            // This null check runs before any cast, while a non-null model that is not an
            // IBuildContext fails at the cast below, outside the try block.
            if (model == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            services = ((IBuildContext)model).Services;
            // The device is fetched once, and its ColorBits are reused for the pen, brush and
            // shadow.
            hmiRscDevice = services.HmiProjectService().GetLocalDevice();

            try
            {
                // TCmpGraph holds bounds, pen, rotation and the optional parts, TCloseGraph adds
                // brush and shadow, and TCmpRect adds the radius flags.
                var result = new TCmpRect()
                {
                    _graph =
                                new TCloseGraph()
                                {
                                    _graph =
                                        new TCmpGraph()
                                        {
                                            _rt = GraphicsLayout.PositionExtensions.GetBoundsOffset(((RectangleModel)aRect).NormalInfo.Position, worldOrigin),
                                            _pen = PenStyleConversion.PenExtensions.BuildBorderPen(((RectangleModel)aRect).NormalInfo.BorderStyle, hmiRscDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), graphStateInfo),
                                            _rot = RotateConverters.RotateFlagsExtensions.ToRotateStruct(((RectangleModel)aRect).NormalInfo.Rotate)
                                        },
                                }
                };

                if (((RectangleModel)aRect).DisplayInfo != null)
                {
                    // Always visibility leaves _dsp null so no condition is built, and any other
                    // type builds one from VisibilityInfo with the five context services.
                    result._graph._graph._dsp = ((RectangleModel)aRect).DisplayInfo.VisibilityType == VisibilityType.Always ? null
                                                : CondBuilderHub.ConditionControlBuilder.BuildVisibilityCondition(((RectangleModel)aRect).DisplayInfo.VisibilityInfo,
                                                               services.RegisterTableService(),
                                                               services.HmiProjectService(),
                                                               services.AddressLabelService(),
                                                               services.DeviceTagLibraryService(),
                                                               services.SessionCache());
                }
                if (((RectangleModel)aRect).LampInfo != null)
                {
                    result._graph._graph._led = LampDrawing.LampDrawingHelper.BuildLedCtrl(((RectangleModel)aRect).LampInfo, model);
                }
                // Word-lamp mode keeps the _led built above, sets 0x100 (bit 8) in the graph flag,
                // and builds word-led items typed by the control word address.
                if (((RectangleModel)aRect).LampInfo != null && ((RectangleModel)aRect).LampInfo.UseWordAsLamp)
                {
                    result._graph._graph._flag |= 0x100u;
                    result._graph._graph._wordLed = LampDrawing.LampDrawingHelper.BuildWordLedItems(((RectangleModel)aRect).LampInfo, model, ((RectangleModel)aRect).LampInfo.ControlWordAddress.DataType);
                }
                if (((RectangleModel)aRect).DynamicGraphInfo != null)
                {
                    result._graph._graph._dyna = DynaGraphs.DynaGraphBuilder.BuildDynaGraph(
                        ((RectangleModel)aRect).DynamicGraphInfo,
                        services.RegisterTableService(),
                        services.HmiProjectService(),
                        services.AddressLabelService(),
                        services.DeviceTagLibraryService(),
                        services.SessionCache()
                    );
                    // Rotate position and the dash-line bit go into the dyna flags only when the
                    // builder returned a graph, so a null result skips both.
                    if (result._graph._graph._dyna != null)
                    {
                        RotateBits.RotatePositionWriter.WriteRotatePosition(((RectangleModel)aRect).NormalInfo.Rotate.RotatePosition, ref result._graph._graph._dyna._flag);
                        if (((RectangleModel)aRect).NormalInfo.RectangleType == RectangleType.DashLine)
                        {
                            // Bit 8 of the dyna flag is set only for DashLine rectangles.
                            BitHelper.SetBitOn(ref result._graph._graph._dyna._flag, 8);
                        }
                    }
                }
                // Brush and shadow are both built only when fill is used, so an unfilled rectangle
                // gets no shadow either.
                if (((RectangleModel)aRect).NormalInfo.Fill.UseFill)
                {
                    result._graph._brh = GraphicsFillBrushes.BrushConverter.CreateBuildBrush(((RectangleModel)aRect).NormalInfo.Fill, hmiRscDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), graphStateInfo);
                    result._graph._shd = ShadowFactories.ShadowExtensions.ToShadowStruct(((RectangleModel)aRect).NormalInfo.Shadow, hmiRscDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }

                // Radius flags are set whether or not the rectangle is filled.
                result._rtFlg = Numerics.RadiusConverter.GetRadiusFlags(((RectangleModel)aRect).NormalInfo.Radius);

                return result;
            }
            catch (Exception ex)
            {
                // An exception from any conversion step is rethrown as a LocationFrames holding
                // the component's location frame and the NormalInfo tab frame.
                var winEx = new LocationFrames();
                winEx.ComponentLocationFrame = ((ComponentBaseModel)aRect).GetLocationFrame();
                winEx.TabItemLocationFrame = LineLocationTable.NormalInfo;
                throw winEx;
            }
        }
        /// <summary>
        /// This method reads a RectangleInfo rather than a RectangleModel, and offsets with
        /// GetNativeRectOffset rather than GetBoundsOffset.
        /// </summary>
        public static TRectPrm CreateRectParam(this object aRect,Vector worldOrigin)
        {
            var prm =  new TRectPrm()
            {
                _rt = GraphicsLayout.PositionExtensions.GetNativeRectOffset(((RectangleInfo)aRect).NormalInfo.Position, worldOrigin)
            };
            return prm;
        }       
        /// <summary>
        /// defaultStyleInfo must be a GraphStateInfo, and the line and fill change flags go into
        /// the draw parameters alongside the styles.
        /// </summary>
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateRectGraphItem(this object aRect, Vector worldOrigin,object defaultStyleInfo)
        {
            var rect = (RectangleInfo)aRect;
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Rectangle,
                                new RectGraphItem(GalleryService.CreateDrawPrm(rect.NormalInfo.Fill, rect.NormalInfo.BorderStyle, rect.NormalInfo.Shadow, rect.NormalInfo.Radius, rect.NormalInfo.Rotate, null,
                                (GraphStateInfo)defaultStyleInfo, rect.NormalInfo.BorderStyle.LineCanChanged, rect.NormalInfo.Fill.FillCanChanged),
                             GraphicsLayout.PositionExtensions.GetNativeRectOffset(rect.NormalInfo.Position, worldOrigin)));
        }       
    }
}
