/*
 * Turns a sector (pie) model into two forms: a packed TCmpPie record for the build output, and a
 * designer-side graph item paired with GraphicsType.Pie. BuildPieGraph first resolves the local
 * device from the build context. It then fills the nested TCmpPie, TCloseGraph and TCmpGraph
 * structures from the sector's NormalInfo plus its optional display, lamp and dynamic parts. Pen,
 * brush and shadow colors all depend on the device's ColorBits and the BGR flag from
 * BuildService.Instance. CreateSectorGraphItem reads the same NormalInfo but builds its result
 * through GalleryService, and the two methods share no state.
 */
using System;

using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Build.Shapes;
using System.Windows;

namespace SectorGraphics
{
    static class PieGraphExtensions
    {
        /// <summary>
        /// Returns a fully filled TCmpPie for the sector in model, whose bounds are shifted by
        /// offset. Any failure inside the try block surfaces as a LocatedBuildException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.TCmpPie BuildPieGraph(
            this object model,
            object buildContext,
            System.Windows.Vector offset,
            FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel state = null)
        {
            // 由于 localDevice 只能在 build 时确定，所以需要 build context。
            FenviDor.Hmi.Device.ILocalDevice localDevice;

            // This check and the device lookup sit outside the try block, so a null context or a
            // failed cast here propagates as is instead of becoming a located build error.
            if(buildContext == null)
                throw new System.ArgumentNullException("buildContext");
            else
                localDevice = (FenviDor.Hmi.Device.ILocalDevice)((FenviDor.Hmi.Device.IReadonlyDeviceService)
                    ((DeviceHosting.StudioServiceContainer)((BuildContexts.BuildContext)buildContext).Services)
                    .GetHmiProjectBuilder()).GetLocalDevice();

            // Every exception raised from here on, including a failed cast of model, is caught
            // below and replaced.
            try
            {
                FenviDor.Hmi.Models.Components.Graphicses.Sector.SectorModel sector =
                    (FenviDor.Hmi.Models.Components.Graphicses.Sector.SectorModel)model;
                DeviceHosting.StudioServiceContainer services =
                    (DeviceHosting.StudioServiceContainer)((BuildContexts.BuildContext)buildContext).Services;

                // The pen uses the optional state, so the same sector can yield different border
                // colors per graph state.
                FenviDor.Build.Common.Structs.TCmpPie pie = new FenviDor.Build.Common.Structs.TCmpPie()
                {
                    _graph = new FenviDor.Build.Common.Structs.TCloseGraph()
                    {
                        _graph = new FenviDor.Build.Common.Structs.TCmpGraph()
                        {
                            _rt = (FenviDor.Build.Common.Structs.Rect)RectHelpers.LayoutExtensions.GetBoundsWithOffset(sector.NormalInfo.Position, offset),
                            _pen = PenServices.GraphicPenExtensions
                                      .BuildBorderPen(sector.NormalInfo.BorderStyle, localDevice.ColorBits,
                                      FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel(),
                                      state),
                            _rot = (FenviDor.Build.Common.Structs.TRotate)RotateConversion.RotateConverter.ToRotate(sector.NormalInfo.Rotate)
                        }
                    }
                };

                // _dsp is set only when DisplayInfo exists and its visibility type is not None.
                // Otherwise it keeps its default value.
                if (sector.DisplayInfo != null)
                    if (sector.DisplayInfo.VisibilityType != FenviDor.Hmi.Components.Graphicses.VisibilityType.None)
                        pie._graph._graph._dsp = (FenviDor.Build.Common.Structs.CondCtrl)App.Visibility.ConditionBuilder
                                    .BuildVisibilityCondition(sector.DisplayInfo.VisibilityInfo,
                                    services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                                    services.PPgnCCAGGI(), services.GetTagLibraryUpdater());

                if (sector.LampInfo != null)
                {
                    // The lamp control is built whenever LampInfo exists, and the word-lamp items
                    // below are added on top of it.
                    pie._graph._graph._led = (FenviDor.Build.Common.Structs.LedCtrl)PfPjrIkkS7DunnKi0f8.LedBuilder.BuildLedCtrl(sector.LampInfo, buildContext);

                    if (sector.LampInfo.UseWordAsLamp)
                    {
                        // Sets bit 8 while keeping the other bits, so a flag of 0x3 becomes 0x103.
                        // The word-lamp items are then built for the data type of the control word
                        // address.
                        pie._graph._graph._flag |= 256u;
                        pie._graph._graph._wordLed = PfPjrIkkS7DunnKi0f8.LedBuilder.BuildWordLedItems(
                            sector.LampInfo, buildContext, sector.LampInfo.ControlWordAddress.DataType);
                    }
                }

                if (sector.DynamicGraphInfo != null)
                {
                    pie._graph._graph._dyna = (FenviDor.Build.Common.Structs.DynaGraphCtrl)DynamicGraphBuild.DynamicGraphBuilder.
                        BuildDynamicGraph(sector.DynamicGraphInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                        services.PPgnCCAGGI(), services.GetTagLibraryUpdater());

                    // The rotate position is written into the dynamic flag by reference only when
                    // the builder returned a dynamic control. This step relies on Rotate being a
                    // GraphicsRotateModel.
                    if (pie._graph._graph._dyna != null)
                        RotateBits.RotatePositionWriter.WriteRotatePosition(
                            ((FenviDor.Hmi.Models.Components.GraphicsRotateModel)sector.NormalInfo.Rotate).RotatePosition,
                            ref pie._graph._graph._dyna._flag);
                }

                // The fill brush is always built, but the shadow below is attached only when the
                // fill is in use. An unfilled sector therefore keeps the default _shd.
                pie._graph._brh = BrushFactories.BrushFactory.CreateFillBrush(
                    sector.NormalInfo.Fill, localDevice.ColorBits,
                    FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel(),
                    state);

                if (sector.NormalInfo.Fill.UseFill)
                    pie._graph._shd = (FenviDor.Build.Common.Structs.TShadow)ShadowConversion.ShadowConverter.ToShadow(
                        sector.NormalInfo.Shadow, localDevice.ColorBits,
                        FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel());

                // Convert.ToUInt16 throws OverflowException for values outside 0..65535. In that
                // case the catch block reports the error against the sector's NormalInfo.
                pie._arc._ang1 = System.Convert.ToUInt16(
                    sector.NormalInfo.Angle.StartAngle);

                pie._arc._ang2 = System.Convert.ToUInt16(
                    sector.NormalInfo.Angle.EndAngle);

                // The scale field is always written as zero for pies.
                pie._scale = 0;

                return pie;
            }
            catch (System.Exception)
            {
                // The error carries the component's location frame and the NormalInfo entry, so
                // the error points at the sector's normal settings whatever actually failed.
                BuildErrors.LocatedBuildException e = new BuildErrors.LocatedBuildException();
                e.GcO7JdahHD(((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame());
                e.F147ycQrkZ(FenviDor.Hmi.Models.Components.Graphicses.Sector.SectorLocationTable.NormalInfo);

                // The exception thrown here is a new object, and the caught exception is not
                // attached to it in this code.
                throw e;
            }
        }

        /// <summary>
        /// Builds the designer preview item for a sector. Unlike BuildPieGraph, it has no try
        /// block, so cast or conversion failures reach the caller directly.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateSectorGraphItem(this object sectorInfo, System.Windows.Vector offset, object stateInfo)
        {
            // These angles use Convert.ToInt16, which accepts values from -32768 to 32767. A start
            // angle of -10 converts here, while the ToUInt16 conversion in BuildPieGraph would
            // throw for it.
            FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc arc = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc
            {
                _ang1 = System.Convert.ToInt16(((SectorInfo)sectorInfo).NormalInfo.Angle.StartAngle),
                _ang2 = System.Convert.ToInt16(((SectorInfo)sectorInfo).NormalInfo.Angle.EndAngle)
            };
            
            // The line and fill change flags come from the border style and fill, and the position
            // is offset the same way as in the build path, but as a Win32 rect.
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Pie, new PieGraphItem(
                GalleryService.CreateDrawPrm(
                    ((SectorInfo)sectorInfo).NormalInfo.Fill,
                    ((SectorInfo)sectorInfo).NormalInfo.BorderStyle,
                    ((SectorInfo)sectorInfo).NormalInfo.Shadow,
                    null,
                    ((SectorInfo)sectorInfo).NormalInfo.Rotate,
                    null,
                    (GraphStateInfo)stateInfo,
                    ((FenviDor.Components.GraphicsDashStyleBase<FenviDor.Components.GraphicsDashStyle>)((SectorInfo)sectorInfo).NormalInfo.BorderStyle).LineCanChanged,
                    ((SectorInfo)sectorInfo).NormalInfo.Fill.FillCanChanged),
                RectHelpers.LayoutExtensions.GetWin32RectWithOffset(
                    ((SectorInfo)sectorInfo).NormalInfo.Position, offset),
                arc,
                0));
        }
    }
}
