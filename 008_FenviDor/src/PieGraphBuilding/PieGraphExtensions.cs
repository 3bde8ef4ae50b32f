/*
 * Turns a sector-ring (pie) component into two build outputs: a gallery generator for the Win32
 * designer and a TCmpPie record. ToGenerator reads the normal appearance from a SectorRingInfo. It
 * packs the start and end angles into a TArc and wraps draw parameters, the offset rectangle and
 * the scale in a PieGraphItem tagged GraphicsType.Pie. BuildPie reads a SectorRingModel and fills
 * nested layers in order: bounds, pen and rotation; then the optional visibility, lamp and dynamic
 * parts; then brush and shadow; then angles and scale. Exceptions raised inside its try block come
 * back as a LocatedBuildException.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using App.Visibility;
using BrushFactories;
using DeviceHosting;
using DynamicGraphBuild;
using PenServices;
using RotateBits;
using RotateConversion;
using ShadowConversion;
using caR1EbWDF6htxYOejuh;
using fxnZ9eAILPhbLI7tRGU;
using PfPjrIkkS7DunnKi0f8;
using UsVn6QZlsHx0GNyXWq;


namespace PieGraphBuilding
{
    /// <summary>
    /// Both methods take object and cast with as, so callers must pass a SectorRingInfo to
    /// ToGenerator and a SectorRingModel to BuildPie.
    /// </summary>
    internal static class PieGraphExtensions
    {
        //扇环
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<GraphicsType, IGraphParamGenerator> ToGenerator(this object parameter, Vector offset, object info)
        {

            // Convert.ToInt16 throws OverflowException outside -32768..32767. If an angle is
            // fractional it rounds half to even, so 45.5 becomes 46 and 44.5 becomes 44.
            FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc arc = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc()
            {
                _ang1 = Convert.ToInt16((parameter as SectorRingInfo).NormalInfo.Angle.StartAngle),
                _ang2 = Convert.ToInt16((parameter as SectorRingInfo).NormalInfo.Angle.EndAngle)
            };

            // The two null slots are left empty for this shape. The last two flags tell the draw
            // parameters whether line and fill may change at runtime. The position is shifted by
            // offset before it becomes a Win32 rectangle.
            return Tuple.Create(GraphicsType.Pie,
                (IGraphParamGenerator)new PieGraphItem(
                    GalleryService.CreateDrawPrm((parameter as SectorRingInfo).NormalInfo.Fill, (parameter as SectorRingInfo).NormalInfo.BorderStyle, (parameter as SectorRingInfo).NormalInfo.Shadow, null,
                    (parameter as SectorRingInfo).NormalInfo.Rotate, null, (info as GraphStateInfo), (parameter as SectorRingInfo).NormalInfo.BorderStyle.LineCanChanged,
                    (parameter as SectorRingInfo).NormalInfo.Fill.FillCanChanged), LayoutExtensions.GetWin32RectWithOffset((parameter as SectorRingInfo).NormalInfo.Position, offset), arc,
                    (parameter as SectorRingInfo).NormalInfo.Scale));
        }


        /// <summary>
        /// info is optional and only reaches the pen and brush builders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpPie BuildPie(this object model, object buildContext, Vector offset, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel info = null)
        {
            // This check and the service lookups sit before the try block, so failures here
            // propagate unwrapped rather than as a LocatedBuildException.
            if (buildContext == null) throw new ArgumentNullException("buildContext");
            var services = (buildContext as BuildContext).Services;
            // The device's ColorBits sets how pen, brush and shadow colours are encoded, together
            // with the BGR choice for the current model.
            var localDevice = services.GetHmiProjectBuilder().GetLocalDevice();
            try
            {

                // Bounds, pen and rotation belong to the innermost TCmpGraph. Brush and shadow go
                // on the TCloseGraph wrapper further down.
                TCmpPie pie = new TCmpPie()
                {
                    _graph = new TCloseGraph()
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt = LayoutExtensions.GetBoundsWithOffset((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Position, offset),
                            _pen = GraphicPenExtensions.BuildBorderPen((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.BorderStyle, localDevice.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel(), info),
                            _rot = RotateConverter.ToRotate((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Rotate)
                        }
                    }
                };


                // A visibility condition is built only when DisplayInfo exists and its type is not
                // Always. Otherwise _dsp keeps its default.
                if ((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).DisplayInfo != null
                    && (model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).DisplayInfo.VisibilityType != FenviDor.Hmi.Components.Graphicses.VisibilityType.Always)
                    pie._graph._graph._dsp = ConditionBuilder.BuildVisibilityCondition((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).DisplayInfo.VisibilityInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetProjectService(), services.GetTagLibraryUpdater());

                if ((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).LampInfo != null)
                {
                    pie._graph._graph._led = LedBuilder.BuildLedCtrl((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).LampInfo, buildContext);

                    if ((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).LampInfo.UseWordAsLamp)
                    {
                        // Bit 0x100 marks the lamp as word-driven. It is ORed in so other bits in
                        // _flag survive. The word items are built using the data type of the
                        // control word address.
                        pie._graph._graph._flag |= 0x100;
                        pie._graph._graph._wordLed = LedBuilder.BuildWordLedItems((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).LampInfo, buildContext, (model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).LampInfo.ControlWordAddress.DataType);
                    }
                }

                if ((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).DynamicGraphInfo != null)
                {
                    pie._graph._graph._dyna =
                        DynamicGraphBuilder.BuildDynamicGraph((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).DynamicGraphInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetProjectService(), services.GetTagLibraryUpdater());

                    // The rotate position is written only when the builder returned a dynamic
                    // graph. It is passed by ref so the writer updates that graph's _flag in
                    // place.
                    if (pie._graph._graph._dyna != null)
                        RotatePositionWriter.WriteRotatePosition((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Rotate.RotatePosition, ref pie._graph._graph._dyna._flag);
                }

                // The brush is built even when fill is off. The shadow below is added only when
                // UseFill is true.
                pie._graph._brh = BrushFactory.CreateFillBrush((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Fill, localDevice.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel(), info);

                if ((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Fill.UseFill == true)
                {
                    pie._graph._shd = ShadowConverter.ToShadow((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Shadow, localDevice.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel());
                }

                // Unlike ToGenerator, this uses the unsigned Convert.ToUInt16. A negative angle
                // such as -30 throws OverflowException, which the catch below turns into a located
                // error.
                pie._arc._ang1 = Convert.ToUInt16((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Angle.StartAngle);
                pie._arc._ang2 = Convert.ToUInt16((model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Angle.EndAngle);
                pie._scale = (model as FenviDor.Hmi.Models.Components.Graphicses.SectorRing.SectorRingModel).NormalInfo.Scale;
                return pie;

            }
            catch (Exception)
            {
                // The original exception is dropped. The new one records the component's location
                // frame and the NormalInfo tab instead.
                var ex = new LocatedBuildException();
                ex.SetComponentFrame((model as FenviDor.Hmi.Models.Components.ComponentBaseModel).GetLocationFrame());
                ex.SetTabItemFrame(SectorRingLocationTable.NormalInfo);
                throw ex;

            }
        }



    }
}
