/*
 * Turns a sector-ring component into the structures used at runtime and in the gallery preview.
 * CreatePieStruct builds a TCmpPie from a SectorRingModel. It fills the shared graph fields first
 * (bounds, pen and rotation), then adds the optional visibility, lamp and dynamic parts, and
 * finally the brush, shadow, arc angles and scale. Any failure inside the build is rethrown as a
 * LocationFrames error that points at the component and its NormalInfo tab. CreatePieGalleryItem
 * builds the same shape from a SectorRingInfo for preview drawing. There the angles are stored as
 * signed rather than unsigned 16-bit values.
 */
using System;
using BuildContexts;
using CondBuilderHub;
using DynaGraphs;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicsFillBrushes;
using GraphicsLayout;
using LampDrawing;
using LocationState;
using PenStyleConversion;
using RotateConverters;
using ShadowFactories;
using GraphicsType = FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType;
using TArc = FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc;
using Vector = System.Windows.Vector;
using VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType;

namespace PieBuilders
{
    /// <summary>
    /// 扇环的BIN文本编译器
    /// </summary>
    internal static class PieGraphBuilder
    {
        /// <summary>
        /// 编译图形运行参数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpPie CreatePieStruct(this object component, object buildContext, Vector vector, GraphStateModel graphState = null)
        {
            // This check sits outside the try block, so a null context surfaces as
            // ArgumentNullException and is not turned into a LocationFrames error.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // These lookups also sit outside the try, so their failures propagate unchanged.
            // ColorBits from the local device is reused by the pen, the brush and the shadow.
            var services = ((IBuildContext)buildContext).Services;
            var localDevice = services.HmiProjectService().GetLocalDevice();
            try
            {
                // A component of the wrong type throws InvalidCastException here, which the catch
                // below converts into a LocationFrames error.
                var model = (SectorRingModel)component;
                // Layout of the result: result._graph is a TCloseGraph, and its own _graph is the
                // TCmpGraph holding the common fields. The bounds are shifted by the vector passed
                // in.
                var result = new TCmpPie
                {
                    _graph = new TCloseGraph
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt = PositionExtensions.GetBoundsOffset(model.NormalInfo.Position, vector),
                            _pen = PenExtensions.BuildBorderPen(model.NormalInfo.BorderStyle, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), graphState),
                            _rot = RotateFlagsExtensions.ToRotateStruct(model.NormalInfo.Rotate)
                        }
                    }
                };

                // When DisplayInfo is null, _dsp keeps its default value. Visibility type Always
                // stores null, so no condition is built.
                if (model.DisplayInfo != null)
                {
                    result._graph._graph._dsp = model.DisplayInfo.VisibilityType == VisibilityType.Always ? null :
                        ConditionControlBuilder.BuildVisibilityCondition(model.DisplayInfo.VisibilityInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }

                if (model.LampInfo != null)
                {
                    // The LED control is built whenever LampInfo exists, whether or not a control
                    // word is used.
                    result._graph._graph._led = LampDrawingHelper.BuildLedCtrl(model.LampInfo, buildContext);
                    if (model.LampInfo.UseWordAsLamp)
                    {
                        // For word lamps, the bit with value 256 is ORed into _flag. Any other
                        // flag bits stay set.
                        result._graph._graph._flag |= 256u;
                        // The word lamp items are built using the data type of the control word
                        // address.
                        result._graph._graph._wordLed = LampDrawingHelper.BuildWordLedItems(
                            model.LampInfo, buildContext,
                            model.LampInfo.ControlWordAddress.DataType);
                    }
                }

                if (model.DynamicGraphInfo != null)
                {
                    result._graph._graph._dyna = DynaGraphBuilder.BuildDynaGraph(model.DynamicGraphInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    // The rotate position is written into the dynamic graph's _flag by reference,
                    // and only when the builder returned an object.
                    if (result._graph._graph._dyna != null)
                    {
                        RotateBits.RotatePositionWriter.WriteRotatePosition(model.NormalInfo.Rotate.RotatePosition, ref result._graph._graph._dyna._flag);
                    }
                }

                // The brush is always built. The shadow is added only when fill is enabled;
                // otherwise _shd keeps its default.
                result._graph._brh = BrushConverter.CreateBuildBrush(model.NormalInfo.Fill, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), graphState);
                if (model.NormalInfo.Fill.UseFill)
                {
                    result._graph._shd = ShadowExtensions.ToShadowStruct(model.NormalInfo.Shadow, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }

                // Convert.ToUInt16 throws OverflowException for negative angles or values above
                // 65535. For example, -30 throws and ends up as a LocationFrames error.
                result._arc._ang1 = Convert.ToUInt16(model.NormalInfo.Angle.StartAngle);
                result._arc._ang2 = Convert.ToUInt16(model.NormalInfo.Angle.EndAngle);
                result._scale = model.NormalInfo.Scale;
                return result;
            }
            catch (Exception)
            {
                // The original exception is discarded. The error only records where the problem
                // is: the component's location frame and the NormalInfo tab.
                var error = new LocationFrames();
                error.ComponentLocationFrame = ((ComponentBaseModel)component).GetLocationFrame();
                error.TabItemLocationFrame = SectorRingLocationTable.NormalInfo;
                throw error;
            }
        }

        /// <summary>
        /// GraphicsType和参数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Tuple<GraphicsType, IGraphParamGenerator> CreatePieGalleryItem(this object info, Vector vector, object graphState)
        {
            // Unlike CreatePieStruct, the gallery arc uses Int16, so an angle such as -30 is
            // accepted here. Values outside -32768..32767 still throw. An info object that is not
            // a SectorRingInfo throws InvalidCastException, which is not caught here.
            var arc = new TArc
            {
                _ang1 = Convert.ToInt16(((SectorRingInfo)info).NormalInfo.Angle.StartAngle),
                _ang2 = Convert.ToInt16(((SectorRingInfo)info).NormalInfo.Angle.EndAngle)
            };

            // SectorOrSectorRing selects the pie drawing routine, and the line and fill "can change" flags
            // are passed so the preview follows the same style options.
            return new Tuple<GraphicsType, IGraphParamGenerator>(
                GraphicsType.SectorOrSectorRing,
                new PieGraphItem(
                    GalleryService.CreateDrawPrm(((SectorRingInfo)info).NormalInfo.Fill, ((SectorRingInfo)info).NormalInfo.BorderStyle,
                        ((SectorRingInfo)info).NormalInfo.Shadow, null,
                        ((SectorRingInfo)info).NormalInfo.Rotate, null,
                        (GraphStateInfo)graphState,
                        ((SectorRingInfo)info).NormalInfo.BorderStyle.LineCanChanged,
                        ((SectorRingInfo)info).NormalInfo.Fill.FillCanChanged),
                    PositionExtensions.GetNativeRectOffset(((SectorRingInfo)info).NormalInfo.Position, vector),
                    arc,
                    ((SectorRingInfo)info).NormalInfo.Scale));
        }
    }
}
