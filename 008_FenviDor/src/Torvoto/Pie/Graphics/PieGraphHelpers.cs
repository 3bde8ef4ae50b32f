/*
 * Turns a sector model into two forms: a nested runtime structure (TCmpPie holding a TCloseGraph
 * holding a TCmpGraph) and a gallery item that pairs a graphics type with a drawing-parameter
 * generator. BuildPieGraph reads services and the local device's color bits from the build
 * context. It fills the structure from the model's normal info and then adds the optional display,
 * lamp and dynamic-graph sections when they are present. Any exception raised while building is
 * replaced by a LocationFrames exception that points at the component's normal-info tab.
 * CreatePieGraphItem uses only the normal info and stores the angles as signed values, where
 * BuildPieGraph stores them unsigned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using BuildContexts;
using BuildServices;
using CondBuilderHub;
using DynaGraphs;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicsFillBrushes;
using GraphicsLayout;
using LampDrawing;
using LocationState;
using PenStyleConversion;
using RotateConverters;
using ShadowFactories;

namespace Torvoto.Pie.Graphics
{
    internal static class PieGraphHelpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpPie BuildPieGraph(this object a, object b, Vector c, GraphStateModel f = null)
        {
            // This check runs before the try block because b's Services are read there, so a
            // failure at this point is not turned into a location frame.
            if (b == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            HmiServiceContainer services = ((IBuildContext)b).Services;
            // The device's color bits feed the pen, brush and shadow conversions below.
            ILocalDevice g = services.HmiProjectService().GetLocalDevice();
            try
            {
                // This cast sits inside the try, so an a that is not a SectorModel ends in the
                // catch, which itself casts a to ComponentBaseModel.
                SectorModel sector = (SectorModel)a;
                SectorNormalModel normal = sector.NormalInfo;
                TCmpPie i = new TCmpPie
                {
                    _graph = new TCloseGraph
                    {
                        _graph = new TCmpGraph
                        {
                            _rt = PositionExtensions.GetBoundsOffset(normal.Position, c),
                            _pen = PenExtensions.BuildBorderPen(normal.BorderStyle, g.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), f),
                            _rot = RotateFlagsExtensions.ToRotateStruct(normal.Rotate)
                        }
                    }
                };
                if (sector.DisplayInfo != null)
                {
                    DisplaySettingModel display = sector.DisplayInfo;
                    // An Always visibility type stores a null condition; any other type gets a
                    // condition built from the visibility info and five project services.
                    i._graph._graph._dsp = display.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.Always
                        ? null
                        : ConditionControlBuilder.BuildVisibilityCondition(display.VisibilityInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
                if (sector.LampInfo != null)
                {
                    // The LED control is built whenever lamp info exists; a word lamp also sets a
                    // flag bit and builds word items typed by the control word's data type.
                    i._graph._graph._led = LampDrawingHelper.BuildLedCtrl(sector.LampInfo, b);
                    LampForClosedGraphModel lamp = sector.LampInfo;
                    if (lamp.UseWordAsLamp)
                    {
                        // The OR keeps any bits already set in _flag.
                        i._graph._graph._flag |= 256u;
                        i._graph._graph._wordLed = LampDrawingHelper.BuildWordLedItems(sector.LampInfo, b, lamp.ControlWordAddress.DataType);
                    }
                }
                if (sector.DynamicGraphInfo != null)
                {
                    i._graph._graph._dyna = DynaGraphBuilder.BuildDynaGraph(sector.DynamicGraphInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    // BuildDynaGraph can return null, so the rotate position is written only into
                    // a non-null result, and its flag is passed by ref so the writer changes it in
                    // place.
                    if (i._graph._graph._dyna != null)
                    {
                        RotateBits.RotatePositionWriter.WriteRotatePosition(normal.Rotate.RotatePosition, ref i._graph._graph._dyna._flag);
                    }
                }
                // A brush is always set, but a shadow is set only when fill is used; otherwise
                // _shd keeps its default value.
                i._graph._brh = BrushConverter.CreateBuildBrush(normal.Fill, g.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), f);
                if (normal.Fill.UseFill)
                {
                    i._graph._shd = ShadowExtensions.ToShadowStruct(normal.Shadow, g.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }
                // Convert.ToUInt16 throws for values outside 0..65535, for example -10, and the
                // catch below reports this as a location frame; 90 is stored as 90.
                i._arc._ang1 = Convert.ToUInt16(normal.Angle.StartAngle);
                i._arc._ang2 = Convert.ToUInt16(normal.Angle.EndAngle);
                i._scale = 0;
                return i;
            }
            catch (Exception)
            {
                // The original exception is dropped, so the caller sees only which component and
                // tab failed.
                LocationFrames xe = new LocationFrames();
                xe.ComponentLocationFrame = ((ComponentBaseModel)a).GetLocationFrame();
                xe.TabItemLocationFrame = SectorLocationTable.NormalInfo;
                throw xe;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<GraphicsType, IGraphParamGenerator> CreatePieGraphItem(this object a, Vector b, object c)
        {
            // Signed conversion here accepts -32768..32767, so 40000 throws an OverflowException,
            // and this method has no catch to wrap it.
            FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc f = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc
            {
                _ang1 = Convert.ToInt16(((SectorInfo)a).NormalInfo.Angle.StartAngle), _ang2 = Convert.ToInt16(((SectorInfo)a).NormalInfo.Angle.EndAngle)
            };
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.SectorOrSectorRing,
                new PieGraphItem(GalleryService.CreateDrawPrm(((SectorInfo)a).NormalInfo.Fill, ((SectorInfo)a).NormalInfo.BorderStyle, ((SectorInfo)a).NormalInfo.Shadow, null,
                    ((SectorInfo)a).NormalInfo.Rotate, null, (GraphStateInfo)c, ((SectorInfo)a).NormalInfo.BorderStyle.LineCanChanged, ((SectorInfo)a).NormalInfo.Fill.FillCanChanged), PositionExtensions.GetNativeRectOffset(((SectorInfo)a).NormalInfo.Position, b), f, 0));
        }
    }
}
