/*
 * Builds an arc in two forms. BuildArcComponent turns an ArcModel into a TCmpArc: bounds, pen and
 * rotation always, then visibility, lamp and dynamic-graph parts only when the model holds them,
 * and finally the start and end angles. Any failure inside it is rethrown as a LocationFrames
 * pointing at the component and the arc's normal-info tab. CreateArcGraphParam turns an ArcInfo
 * into a gallery drawing item paired with the Arc graphics type.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.Utility;
using System;

using BuildContexts;
using CondBuilderHub;
using DynaGraphs;
using GraphicsLayout;
using LampControlMapping;
using LocationState;
using PenStyleConversion;
using RotateConverters;

namespace ArcGraphicsBuild
{
    static class ArcBuilder
    {
        /// <summary>
        /// context must be an ArcModel and buildContext an IBuildContext. rt_offset shifts the
        /// bounds, and stateModel only reaches the border pen.
        /// </summary>
        public static TCmpArc BuildArcComponent(this object context, object buildContext, System.Windows.Vector rt_offset, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel stateModel = null)
        {
            // The matching end log call is reached only on success; an exception skips it.
            PerfLog.StartPerfLog("元件弧", 0);

            // Checked before the try, so a null build context surfaces as ArgumentNullException
            // rather than as a location error.
            if (buildContext == null) throw new ArgumentNullException("buildContext");

            // Services and the local device are also fetched outside the try, so failures here
            // propagate unchanged.
            var services = ((IBuildContext)buildContext).Services;
            var localDevice = services.HmiProjectService().GetLocalDevice();

            try
            {
                var arcModel = (ArcModel)context;
                var normalInfo = arcModel.NormalInfo;

                var graph = new TCmpArc
                {
                    _graph = new TCmpGraph
                    {
                        _rt = PositionExtensions.GetBoundsOffset(normalInfo.Position, rt_offset),
                        _pen = PenExtensions.BuildBorderPen(normalInfo.BorderStyle, localDevice.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel(), stateModel),
                        _rot = RotateFlagsExtensions.ToRotateStruct(normalInfo.Rotate)
                    }
                };

                if (arcModel.DisplayInfo != null)
                {
                    var displaySettingModel = arcModel.DisplayInfo;
                    var visible = displaySettingModel.VisibilityType;

                    // A visibility type of zero leaves _dsp null; any other value builds a
                    // condition from VisibilityInfo.
                    graph._graph._dsp = visible == 0 ? null :
                       ConditionControlBuilder.BuildVisibilityCondition(displaySettingModel.VisibilityInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
                if (arcModel.LampInfo != null)
                {
                    graph._graph._led = LampControlBuilder.BuildLampControl(arcModel.LampInfo, buildContext);
                }
                if (arcModel.DynamicGraphInfo != null)
                {
                    graph._graph._dyna = DynaGraphBuilder.BuildDynaGraph(arcModel.DynamicGraphInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    // Rotation position bits go into the dynamic graph's flag only when
                    // BuildDynaGraph returned a graph; a null result skips the write.
                    if (graph._graph._dyna != null)
                    {
                        RotateBits.RotatePositionWriter.WriteRotatePosition(normalInfo.Rotate.RotatePosition, ref graph._graph._dyna._flag);
                    }
                }
                // Convert.ToUInt16 throws for values outside 0..65535, so for example a start
                // angle of -30 ends in the catch below.
                graph._arc._ang1 = Convert.ToUInt16(normalInfo.Angle.StartAngle);
                graph._arc._ang2 = Convert.ToUInt16(normalInfo.Angle.EndAngle);
                PerfLog.EndPerfLog("元件弧");

                return graph;
            }
            catch (System.Exception)
            {
                // Every exception in the try, including a failed cast of context, is replaced by
                // this LocationFrames; the original exception is not attached to it.
                var error = new LocationFrames();
                error.ComponentLocationFrame = ((ComponentBaseModel)context).GetLocationFrame();
                error.TabItemLocationFrame = ArcLocationTable.NormalInfo;
                throw error;
            }
        }

        /// <summary>
        /// info must be an ArcInfo, and stateInfo must be a GraphStateInfo or null.
        /// </summary>
        public static System.Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator> CreateArcGraphParam(this object info, System.Windows.Vector offset, object stateInfo)
        {
            var arcInfo = (FenviDor.Components.Graphicses.ArcInfo)info;
            var normalInfo = arcInfo.NormalInfo;

            var _gralist = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc();
            // Here the angles are converted to signed 16-bit values, so the accepted range is
            // -32768..32767, unlike the unsigned conversion in BuildArcComponent.
            _gralist._ang1 = System.Convert.ToInt16(normalInfo.Angle.StartAngle);
            _gralist._ang2 = System.Convert.ToInt16(normalInfo.Angle.EndAngle);

            var lineCanChanged = normalInfo.BorderStyle.LineCanChanged;
            // Only the border style, rotation, state info and line-change setting are passed; the
            // other drawing inputs are null and the last flag is false.
            var drawPrm = FenviDor.Build.Shapes.GalleryService.CreateDrawPrm(null, normalInfo.BorderStyle, null, null, normalInfo.Rotate, null, (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)stateInfo, lineCanChanged, false);
            var item = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.ArcGraphItem(drawPrm, PositionExtensions.GetNativeRectOffset(normalInfo.Position, offset), _gralist);

            return new System.Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator>(FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType.Arc, item);
        }
    }
}
