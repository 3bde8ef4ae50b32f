/*
 * Converts arc models into two forms: a runtime TCmpArc control block and a designer drawing item
 * paired with GraphicsType.Arc. The control block carries the pen, rotation and optional
 * visibility, lamp and dynamic-graph parts. Both forms place the arc by adding the given offset to
 * the model position, and both copy its start and end angles. The runtime path gets every service
 * through the build context, and any failure there is rethrown as a located build error that
 * points at the normal-info tab.
 */
using System;
using System.Windows;
using FenviDor.Build;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Build.Common.Structs;
using FenviDor.Utility;
using FenviDor.Build.Shapes;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Win32;

namespace ArcComponents
{
    internal static class ArcComponentFactory
    {
        public static TCmpArc CreateArcComponent(this ArcModel model,
            BuildContexts.BuildContext buildContext, Vector offset, GraphStateModel graphState = null)
        {
            PerfLog.StartPerfLog("元件弧", 0);
            if (buildContext == null) throw new ArgumentNullException("buildContext");

            // The local device supplies the colour bit depth used when the border pen is encoded.
            ILocalDevice local = (ILocalDevice)buildContext.Services.GetHmiProjectBuilder().GetLocalDevice();

            try
            {
                TCmpArc item = new TCmpArc
                {
                    _graph = new TCmpGraph
                    {
                        _rt = (FenviDor.Build.Common.Structs.Rect)RectHelpers.LayoutExtensions.GetBoundsWithOffset(model.NormalInfo.Position, offset),
                        _pen = PenServices.GraphicPenExtensions.BuildBorderPen(model.NormalInfo.BorderStyle, local.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), graphState),
                        _rot = (TRotate)RotateConversion.RotateConverter.ToRotate(model.NormalInfo.Rotate)
                    }
                };

                if (model.DisplayInfo != null)
                {
                    // A visibility type of None leaves _dsp null, so no display condition is
                    // emitted even when VisibilityInfo is filled in.
                    item._graph._dsp = model.DisplayInfo.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.None ? null : (CondCtrl)global::App.Visibility.ConditionBuilder.BuildVisibilityCondition(model.DisplayInfo.VisibilityInfo, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetInternalAddressConversionService(), buildContext.Services.GetTagLibraryUpdater());
                }
                if (model.LampInfo != null)
                {
                    item._graph._led = (LedCtrl)LampControls.LampControlConverter.ToLedControl(model.LampInfo, buildContext);
                }
                if (model.DynamicGraphInfo != null)
                {
                    item._graph._dyna = (DynaGraphCtrl)DynamicGraphBuild.DynamicGraphBuilder.BuildDynamicGraph(model.DynamicGraphInfo, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetInternalAddressConversionService(), buildContext.Services.GetTagLibraryUpdater());
                    // Rotation-position bits are stored in the dynamic graph's flag, so they are
                    // written only when the builder actually produced a dynamic graph.
                    if (item._graph._dyna != null)
                    {
                        RotateBits.RotatePositionWriter.WriteRotatePosition(model.NormalInfo.Rotate.RotatePosition, ref item._graph._dyna._flag);
                    }
                }

                // Convert.ToUInt16 throws OverflowException for angles outside 0 to 65535, and the
                // catch below turns that into a located build error.
                item._arc._ang1 = Convert.ToUInt16(model.NormalInfo.Angle.StartAngle);
                item._arc._ang2 = Convert.ToUInt16(model.NormalInfo.Angle.EndAngle);
                PerfLog.EndPerfLog("元件弧");
                return item;
            }
            catch (Exception)
            {
                BuildErrors.LocatedBuildException exception = new BuildErrors.LocatedBuildException();
                exception.SetComponentLocation(model.GetLocationFrame());
                exception.AddTabItemLocation(ArcLocationTable.NormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// Unlike the runtime path, angles are converted to signed Int16 here, so values above
        /// 32767 fail while negative values are accepted.
        /// </summary>
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateArcGraphItem(this ArcInfo arc, Vector offset, object graphState)
        {
            var info = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc 
            {  _ang1 = Convert.ToInt16(arc.NormalInfo.Angle.StartAngle), _ang2 = Convert.ToInt16(arc.NormalInfo.Angle.EndAngle) };
            // The border style must derive from GraphicsDashStyleBase<GraphicsDashStyle> and
            // graphState must be a GraphStateInfo, or the casts throw. LineCanChanged is read from
            // that border style.
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Arc,
                new ArcGraphItem(GalleryService.CreateDrawPrm(
                    null, arc.NormalInfo.BorderStyle, null, null, arc.NormalInfo.Rotate, null, (GraphStateInfo)graphState, ((GraphicsDashStyleBase<GraphicsDashStyle>)arc.NormalInfo.BorderStyle).LineCanChanged, false), RectHelpers.LayoutExtensions.GetWin32RectWithOffset(arc.NormalInfo.Position, offset), info));
        }
    }
}
