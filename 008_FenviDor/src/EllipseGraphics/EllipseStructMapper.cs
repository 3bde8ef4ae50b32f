/*
 * Turns an ellipse model into the TCmpEllipse build struct, and builds a gallery preview entry
 * from ellipse info. ToEllipseStruct first fills the nested graph with bounds, border pen and
 * rotation. It then adds visibility, lamp, dynamic-graph, fill brush and shadow parts according to
 * what the model sets. Failures inside its try block are rethrown as a located build error.
 * CreateGalleryItem pairs the ellipse graphics type with a rect item drawn from the same fill,
 * border, shadow and rotation settings.
 */
using System;
using System.Windows;
using App.Visibility;
using BrushFactories;
using BuildContexts;
using BuildErrors;
using DeviceHosting;
using DynamicGraphBuild;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using Leds;
using PenServices;
using RectHelpers;
using RotateBits;
using RotateConversion;
using ShadowConversion;
using EllipseInfo = FenviDor.Components.Graphicses.EllipseInfo;

namespace EllipseGraphics
{
    internal static class EllipseStructMapper
    {
        /// <summary>
        /// Param must be a BuildContext and model an EllipseModel. Both casts and the device lookup
        /// run before the try block, so a wrong type fails there and is not turned into a located
        /// error. stateModel is passed through only to the pen and brush builders.
        /// </summary>
        public static TCmpEllipse ToEllipseStruct(this object model, object Param, Vector repositionVector, GraphStateModel stateModel = null)
        {
            // 参数null检查
            if (Param == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            EllipseModel eModel = (EllipseModel)model;
            var services = ((BuildContext)Param).Services;
            // The local device's ColorBits drives colour conversion for the pen, brush and shadow
            // below.
            var localDevice = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();

            try
            {
                TCmpEllipse tCmp = new TCmpEllipse()
                {
                    _graph = new TCloseGraph()
                    {
                        _graph = new TCmpGraph() // 基础图形配置
                        {
                            _rt = (FenviDor.Build.Common.Structs.Rect)LayoutExtensions.GetBoundsWithOffset(eModel.NormalInfo.Position, repositionVector), // 相对定位
                            _pen = GraphicPenExtensions.BuildBorderPen(eModel.NormalInfo.BorderStyle, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), stateModel), // 线型转换
                            _rot = (TRotate)RotateConverter.ToRotate(eModel.NormalInfo.Rotate) // 旋转参数
                        }
                    }
                };

                if (eModel.DisplaySetting != null)
                {
                    // Show needs no condition, so _dsp is null. Any other visibility type builds a
                    // condition from the project services. A null DisplaySetting leaves _dsp
                    // unset.
                    tCmp._graph._graph._dsp = eModel.DisplaySetting.VisibilityType == VisibilityType.Show
                        ? null
                        : (CondCtrl)ConditionBuilder.BuildVisibilityCondition(eModel.DisplaySetting.VisibilityInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDeviceCondition(), services.GetTagLibraryUpdater());
                }

                if (eModel.LampInfo != null)
                {
                    tCmp._graph._graph._led = (LedCtrl)LedBuilder.BuildLedCtrl(eModel.LampInfo, Param);
                    if (eModel.LampInfo.UseWordAsLamp)
                    {
                        // Bit 256 (0x100) on the graph flag goes with the word-lamp items, which
                        // are built using the control word address's data type.
                        tCmp._graph._graph._flag |= 256u;
                        tCmp._graph._graph._wordLed = LedBuilder.BuildWordLedItems(eModel.LampInfo, Param, eModel.LampInfo.ControlWordAddress.DataType);
                    }
                }

                if (eModel.DynamicGraph != null)
                {
                    tCmp._graph._graph._dyna = (DynaGraphCtrl)DynamicGraphBuilder.BuildDynamicGraph(eModel.DynamicGraph, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDeviceCondition(), services.GetTagLibraryUpdater());
                    // Rotation-position bits are written only when the dynamic graph builder
                    // returned a control. A circle also sets bit 256 in that control's flag, which
                    // is separate from the graph flag used for the word lamp.
                    if (tCmp._graph._graph._dyna != null)
                    {
                        RotatePositionWriter.WriteRotatePosition(eModel.NormalInfo.Rotate.RotatePosition, ref tCmp._graph._graph._dyna._flag);
                        if (eModel.NormalInfo.EllipseType == EllipseType.Circle)
                        {
                            tCmp._graph._graph._dyna._flag |= 256u;
                        }
                    }
                }

                // A fill brush is always built, even when UseFill is false. The shadow is added
                // only when fill is used.
                tCmp._graph._brh = BrushFactory.CreateFillBrush(eModel.NormalInfo.Fill, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), stateModel);

                if (eModel.NormalInfo.Fill.UseFill)
                {
                    tCmp._graph._shd = (TShadow)ShadowConverter.ToShadow(eModel.NormalInfo.Shadow, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                }
                return tCmp;
            }
            catch (Exception)
            {
                // Any exception in the try block becomes a LocatedBuildException that points at
                // this element and at the NormalInfo tab of PolygonLocationTable.
                LocatedBuildException error = new LocatedBuildException();
                error.AddLocationFrame(eModel.GetLocationFrame());
                error.AddTabItemLocation(PolygonLocationTable.NormalInfo);
                throw error;
            }
        }

        public static Tuple<GraphicsType, IGraphParamGenerator> CreateGalleryItem(this object a, Vector Vector, object item)
        {
            EllipseInfo info = (EllipseInfo)a;
            // item must be a GraphStateInfo. BorderStyle is cast to read LineCanChanged, and the
            // Win32 rect is the position shifted by Vector.
            Tuple<GraphicsType, IGraphParamGenerator> result = new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Ctrl_Ellipse, new RectGraphItem(GalleryService.CreateDrawPrm(info.NormalInfo.Fill, info.NormalInfo.BorderStyle, info.NormalInfo.Shadow, null, info.NormalInfo.Rotate, null, (GraphStateInfo)item, ((GraphicsDashStyleBase<GraphicsDashStyle>)info.NormalInfo.BorderStyle).LineCanChanged, info.NormalInfo.Fill.FillCanChanged), LayoutExtensions.GetWin32RectWithOffset(info.NormalInfo.Position, Vector)));
            return result;
        }
    }
}
