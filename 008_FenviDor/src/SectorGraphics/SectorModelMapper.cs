/*
 * Turns sector data into two graphic forms: a runtime GraphicDescriptor and a pie gallery item
 * paired with GraphicsType.Sector. GetGraphInfoRunInfo gets the services and local device from the
 * build context. It fills rectangle graphics data from the sector's normal, display, lamp and
 * dynamic-graph info, sets fill, shadow and start/end angles, and turns any failure into a
 * BuildErrorInfo. ToPieGraphic reads the same normal info into gallery fill info, a TArc and a
 * point.
 */
using System;
using System.Windows;
using BuildContexts;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using VisibilityInfoFactories;

namespace SectorGraphics
{
    internal static class SectorModelMapper
    {
        /// <summary>
        /// 获得可运行信息
        /// </summary>
        public static GraphicDescriptor GetGraphInfoRunInfo(this object sectorInfo, object buildContext, Vector switchPartLocation, GraphStateModel graphStateModel = null)
        {
            // The casts of buildContext and sectorInfo sit outside the try, so a wrongly typed
            // argument throws an InvalidCastException rather than a BuildErrorInfo.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var services = (ServiceContainer)((IBuildContext)buildContext).Services;
            var device = (ILocalDevice)((IReadonlyDeviceService)services.DeviceService).GetLocalDevice();

            var sectorModel = (SectorModel)sectorInfo;
            try
            {
                var normalInfo = sectorModel.NormalInfo;
                var data = new RectangleGraphicsData
                {
                    Position = GeometryHelper.Offset(normalInfo.Position, switchPartLocation),
                    Border = BorderParamHelper.ToBorderData(normalInfo.BorderStyle, device.ColorBits, device.ReverseColor, graphStateModel),
                    Rotate = RotateConverter.Convert(normalInfo.Rotate)
                };
                var viewModel = new RectangleViewModel { Data = data };
                var descriptor = new GraphicDescriptor { Graphic = viewModel };

                // Visibility stays unset without DisplayInfo and is set to null when the type is
                // the enum default. Only a non-default type builds visibility info from the
                // services.
                if (sectorModel.DisplayInfo != null)
                {
                    data.Visibility = sectorModel.DisplayInfo.VisibilityType == default(VisibilityType)
                        ? null
                        : VisibilityInfoBuilder.BuildVisibilityInfo(sectorModel.DisplayInfo.VisibilityInfo, services.VariableService, services.DeviceService, services.AddressService, services.ResourceService);
                }

                var lampInfo = sectorModel.LampInfo;
                if (lampInfo != null)
                {
                    // The lamp value is set whenever LampInfo exists. The extra flag bit and the
                    // lamp display are added only when a word is used as the lamp.
                    data.LampValue = LampHelper.GetLampValue(lampInfo, buildContext);
                    if (lampInfo.UseWordAsLamp)
                    {
                        data.Flags |= 256u;
                        data.LampDisplay = LampHelper.GetLampDisplay(lampInfo, buildContext);
                    }
                }

                if (sectorModel.DynamicGraphInfo != null)
                {
                    data.DynamicGraph = DynamicGraphHelper.Build(sectorModel.DynamicGraphInfo, services.VariableService, services.DeviceService, services.AddressService, services.ResourceService);
                    // The rotate position is written into the dynamic graph's bit field only when
                    // Build returned a graph, since the cast and ref would fail on null.
                    if (data.DynamicGraph != null)
                    {
                        RotationHelper.ApplyRotatePosition(normalInfo.Rotate.RotatePosition, ref ((BitFieldHolder)data.DynamicGraph).Bits);
                    }
                }

                viewModel.Fill = ParamHelper.ToFillData(normalInfo.Fill, device.ColorBits, device.ReverseColor, graphStateModel);
                // Fill is always set, but a shadow is created only when fill is used.
                if (normalInfo.Fill.UseFill)
                {
                    viewModel.Shadow = BorderFactory.CreateShadow(normalInfo.Shadow, device.ColorBits, device.ReverseColor);
                }

                // Convert.ToUInt16 throws OverflowException for angles outside 0..65535; for
                // example, a start angle of -30 fails here and is reported by the catch below.
                var angles = (SectorAngles)descriptor.Angles;
                angles.StartAngle = Convert.ToUInt16(normalInfo.Angle.StartAngle);
                angles.EndAngle = Convert.ToUInt16(normalInfo.Angle.EndAngle);
                descriptor.Reserved = 0;
                return descriptor;
            }
            catch (Exception)
            {
                BuildErrorInfo infoException = new BuildErrorInfo();
                infoException.AddLocationFrame(sectorModel.GetLocationFrame());
                infoException.Add(SectorLocationTable.NormalInfo);
                throw infoException;
            }
        }

        public static Tuple<GraphicsType, IGraphParamGenerator> ToPieGraphic(this object sectorInfo, Vector switchPartLocation, object graphState)
        {
            SectorInfo info = (SectorInfo)sectorInfo;
            TArc tarc = new TArc();
            // Unlike the runtime descriptor, these angles are signed 16-bit values, so negative
            // angles pass. Values beyond -32768..32767 throw, and this method does not catch them.
            tarc._ang1 = Convert.ToInt16(info.NormalInfo.Angle.StartAngle);
            tarc._ang2 = Convert.ToInt16(info.NormalInfo.Angle.EndAngle);
            // The shadow, border and fill come from normal info, and the line and fill "can
            // change" flags go into the gallery fill info. The position is turned into a point
            // offset by the switch part location.
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Sector,
                new PieGraphItem(GalleryService.GetGraphicsFillInfo(info.NormalInfo.Fill,
                    info.NormalInfo.BorderStyle,
                    info.NormalInfo.Shadow,
                    null,
                    info.NormalInfo.Rotate, null,
                    (GraphStateInfo)graphState,
                    info.NormalInfo.BorderStyle.LineCanChanged,
                    info.NormalInfo.Fill.FillCanChanged),
                GeometryHelper.ToPoint(info.NormalInfo.Position, switchPartLocation),
                tarc,
                0));
        }
    }
}
