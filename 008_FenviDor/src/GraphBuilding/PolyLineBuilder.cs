/*
 * Turns a polyline's model data into two build outputs: a compiled line record for the device and
 * a polygon gallery item for drawing. Both read the NormalInfo block and shift the shape by the
 * moveToGraph vector. Both also append the points that ComponentUtils.GetPoints derives from the
 * point collection and the shape's position. The compiled path also attaches visibility, lamp and
 * dynamic-graph parts, each only when its model info is present, and reports failures as a
 * LocationFrames exception.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Build;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.Build.Common;
using BuildContexts;
using BuildServices;
using GraphicsArrowHelpers;
using GraphicsLayout;
using PenStyleConversion;
using RotateConverters;
using CondBuilderHub;
using LampControlMapping;
using DynaGraphs;
using LocationState;

namespace GraphBuilding
{
    internal static class PolyLineBuilder
    {
        /// <summary>
        /// Expects model to be a PolyLineModel and buildContext to be an IBuildContext; graphState
        /// reaches only the pen builder and defaults to null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
         public static TCmpLine BuildCompiledLine(this object model, object buildContext,
            Vector moveToGraph, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphState = null)
         {
             //获取构建服务
             if (buildContext == null) { throw new ArgumentNullException("buildContext"); }
             // This cast and the device lookup run before the try, so their failures propagate as
             // they are, not as LocationFrames.
             HmiServiceContainer services = ((IBuildContext)buildContext).Services;
             // The local device supplies ColorBits, which decides how the pen colour is encoded.
             ILocalDevice localDevice = services.HmiProjectService().GetLocalDevice();
             try
             {
                 // If model is not a PolyLineModel, as yields null and this dereference throws,
                 // which the catch turns into LocationFrames.
                 var normalInfo = (model as PolyLineModel).NormalInfo;
                 //构造新的静止图形
                 var cmpLine = new TCmpLine()
                 {
                     _graph = new TCmpGraph()
                     {
                         _flag = ArrowStyleExtensions.GetArrowModelFlags(normalInfo.GraphicsArrow),
                         _rt = PositionExtensions.GetBoundsOffset(normalInfo.Position, moveToGraph),
                         //笔
                         _pen = PenExtensions.BuildBorderPen(normalInfo.BorderStyle, localDevice.ColorBits,
                         BuildService.Instance.UseBgrForCurrentModel(), graphState),
                         _rot = RotateFlagsExtensions.ToRotateStruct(normalInfo.Rotate)
                     }
                 };
                 //添加点集
                 foreach (var p in ComponentUtils.GetPoints((model as PolyLineModel).PointCollect, PositionExtensions.GetPosition(normalInfo.Position)))
                 {
                     // The offset is added per point here, and the sum is narrowed to short with
                     // its fraction cut off, e.g. 10.7 + 5 gives 15; in the default unchecked
                     // context, values beyond the short range wrap.
                     cmpLine.Points.Add(new FenviDor.Build.Common.Structs.Point() { _x = (short)(p.X + moveToGraph.X), _y = (short)(p.Y + moveToGraph.Y) });
                 }
                
                 //如果显示设置不为空并且有可见类型
                 if ((model as PolyLineModel).DisplayInfo != null&&(model as PolyLineModel).DisplayInfo.VisibilityType != VisibilityType.Always)
                 {
                     // Built only when display info exists and the visibility type is not Always;
                     // otherwise _dsp keeps its default value.
                     var visibilityInfo = ConditionControlBuilder.BuildVisibilityCondition((model as PolyLineModel).DisplayInfo.VisibilityInfo
                         , services.RegisterTableService()
                         , services.HmiProjectService()
                         , services.AddressLabelService()
                         , services.DeviceTagLibraryService()
                        , services.SessionCache());
                     cmpLine._graph._dsp = visibilityInfo;//从对象中获取
                 }
                 //如果灯光模型不为空
                 if ((model as PolyLineModel).LampInfo != null)
                 {
                     // Unlike the other builders, the lamp builder takes the whole build context
                     // instead of individual services.
                     cmpLine._graph._led = LampControlBuilder.BuildLampControl((model as PolyLineModel).LampInfo, buildContext);
                 }
                 //如果动态图形信息不为空
                 if ((model as PolyLineModel).DynamicGraphInfo != null)
                 {
                     cmpLine._graph._dyna = DynaGraphBuilder.BuildDynaGraph((model as PolyLineModel).DynamicGraphInfo
                         , services.RegisterTableService()
                         , services.HmiProjectService()
                         , services.AddressLabelService()
                         , services.DeviceTagLibraryService()
                        , services.SessionCache());
                     // The builder can return null, so the rotate position is written only when a
                     // dynamic graph exists.
                     if (cmpLine._graph._dyna != null)
                     {
                         // The flag is passed by ref, so the rotate-position bits are merged into
                         // _dyna._flag in place.
                         RotateBits.RotatePositionWriter.WriteRotatePosition(normalInfo.Rotate.RotatePosition, ref cmpLine._graph._dyna._flag);
                     }
                 }
                 return cmpLine;
             }
             catch (Exception)
             {
                 // The original exception is discarded and replaced by one carrying the
                 // component's location and the NormalInfo tab, so the error can be traced back to
                 // the offending polyline.
                 LocationFrames ex = new LocationFrames();
                 ex.ComponentLocationFrame = ((ComponentBaseModel)model).GetLocationFrame();
                 ex.TabItemLocationFrame = PolyLineLocationTable.NormalInfo;
                 throw ex;
             }
         }


        /// <summary>
        /// 获取Polyline的静止图形信息 
        /// </summary>
        public static Tuple<GraphicsType, IGraphParamGenerator> CreatePolygonGraphParam(this object model, System.Windows.Vector moveToGraph,object graphState)
        {
            // Here model must be a PolyLineInfo. graphState is cast to GraphStateInfo, so any
            // other non-null type throws.
            PolygonGraphItem item = new PolygonGraphItem(GalleryService.CreateDrawPrm(null,
                (model as PolyLineInfo).NormalInfo.BorderStyle,
                null, null,
                (model as PolyLineInfo).NormalInfo.Rotate,
                (model as PolyLineInfo).NormalInfo.GraphicsArrow
                , (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)graphState
                , (model as PolyLineInfo).NormalInfo.BorderStyle.LineCanChanged
                , false)
                , PositionExtensions.GetNativeRectOffset((model as PolyLineInfo).NormalInfo.Position, moveToGraph));

            //由外形的中点偏移到本身的位置
            System.Windows.Point pcp = PositionExtensions.GetPosition((model as PolyLineInfo).NormalInfo.Position);
            // Unlike the compiled path, the base point is shifted before the points are generated,
            // e.g. position (100,50) with move (10,-5) gives (110,45), so every point already lies
            // in graph coordinates.
            pcp.Offset(moveToGraph.X, moveToGraph.Y);
            foreach (System.Windows.Point point in ComponentUtils.GetPoints((model as PolyLineInfo).PointCollect, pcp))
            {
                // Coordinates stay as doubles; there is no narrowing on this path.
                item.Points.Add(new TPoint(point.X, point.Y));
            }
            // The PolyLineOrLine tag tells the caller which kind of graphic the item generator
            // produces.
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.PolyLineOrLine, item);

        }
    }
}
