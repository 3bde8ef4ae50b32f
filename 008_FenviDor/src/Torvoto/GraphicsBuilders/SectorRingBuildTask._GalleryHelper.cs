/*
 * Turns a sector ring model into two kinds of runtime graphic description, both written as
 * extension methods on object that cast their inputs to the expected model types.
 * CreatePieGraphItem builds a PIE item from a SectorRingInfo: it combines the gallery background
 * image, the position moved by the offset, the arc angles and the scale. BuildSectorRingGraphic
 * reads the local device's colour settings through the build context's services. It fills a
 * SectorRingGraphic in stages: the base setup first, then the optional visibility, lamp and
 * dynamic graph parts, and last the fill, shadow, angles and scale.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.Build.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using FenviDor.Locating;
using SectorRingInfo = FenviDor.Components.Graphicses.SectorRingInfo;
using VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType;

namespace Torvoto.GraphicsBuilders
{
    internal static class SectorRingBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<GraphicsType, IGraphParamGenerator> CreatePieGraphItem(this object sectorRing, Vector offset, object stateInfo)
        {
            // Convert.ToInt16 throws OverflowException for an angle outside the Int16 range, and
            // this method has no handler for it.
            TArc st = new TArc
            {
                _ang1 = Convert.ToInt16(((SectorRingInfo)sectorRing).NormalInfo.Angle.StartAngle),
                _ang2 = Convert.ToInt16(((SectorRingInfo)sectorRing).NormalInfo.Angle.EndAngle)
            };

            // The PieGraphItem receives the background image, the moved position, the arc and the
            // scale, in that order.
            return new Tuple<GraphicsType, IGraphParamGenerator>(
                GraphicsType.PIE,
                new PieGraphItem(GalleryService.GraphBackImage(
                    ((SectorRingInfo)sectorRing).NormalInfo.Fill,
                    ((SectorRingInfo)sectorRing).NormalInfo.BorderStyle,
                    ((SectorRingInfo)sectorRing).NormalInfo.Shadow,
                    null,
                    ((SectorRingInfo)sectorRing).NormalInfo.Rotate,
                    null,
                    (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)stateInfo,
                    ((FenviDor.Components.GraphicsDashStyleBase<FenviDor.Components.GraphicsDashStyle>)((SectorRingInfo)sectorRing).NormalInfo.BorderStyle).LineCanChanged,
                    ((SectorRingInfo)sectorRing).NormalInfo.Fill.FillCanChanged), LayoutHelper.MoveLocation(((SectorRingInfo)sectorRing).NormalInfo.Position, offset), st, ((SectorRingInfo)sectorRing).NormalInfo.Scale));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SectorRingGraphic BuildSectorRingGraphic(this object model, object buildContext, Vector offset,
            FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphState = null)
        {
            // Only buildContext is checked here. A null model fails later, inside the try, and
            // comes out as a BuildFailure.
            if (buildContext == null) throw new ArgumentNullException("buildContext");

            // These two lines are outside the try, so a cast or device lookup failure here is
            // thrown as-is and is not wrapped in a BuildFailure.
            var services = (BuildServices)((ServiceHost)buildContext).Services;
            var locaDevice = (ILocalDevice)((IReadonlyDeviceService)services.DeviceService).GetLocalDevice();

            try
            {
                var sectorRing = (SectorRingModel)model;
                var normalInfo = (SectorRingNormalModel)sectorRing.NormalInfo;

                SectorRingGraphic graphic = new SectorRingGraphic
                {
                    Layout = new ComponentLayout
                    {
                        Setup = new ArcGraphSetup
                        {
                            Position = LayoutHelper.MovePosition(normalInfo.Position, offset),
                            BorderState = ColorConverter.CreateBorderState(normalInfo.BorderStyle, locaDevice.ColorBits, locaDevice.ReverseColor, graphState),
                            Rotate = ValueConverter2.ConvertRotate(normalInfo.Rotate)
                        }
                    }
                };

                // The layout and setup are read back from the new graphic so that the later
                // optional steps can write into the same objects.
                var layout = (ComponentLayout)graphic.Layout;
                var setup = (ArcGraphSetup)layout.Setup;

                var displayInfo = (DisplaySettingModel)sectorRing.DisplayInfo;
                if (displayInfo != null)
                {
                    // With VisibilityType.None the visibility stays null. When DisplayInfo itself
                    // is null, the Visibility property is never assigned.
                    setup.Visibility = displayInfo.VisibilityType == VisibilityType.None
                        ? null
                        : DisplayValueFactory.CreateVisibility(displayInfo.VisibilityInfo, services.AddressService, services.DeviceService, services.TagService, services.NameTableService);
                }

                var lampInfo = (LampForClosedGraphModel)sectorRing.LampInfo;
                if (lampInfo != null)
                {
                    // The lamp address is set whenever lamp info exists. The data type is set only
                    // in word mode.
                    setup.LampAddress = LampAddressResolver.ResolveAddress(lampInfo, buildContext);
                    if (lampInfo.UseWordAsLamp)
                    {
                        // The OR sets bit 8 (value 256) and keeps any flags already set.
                        setup.Flags |= 256u;
                        setup.LampDataType = LampAddressResolver.GetDataTypeCode(lampInfo, buildContext, ((AddressModel)lampInfo.ControlWordAddress).DataType);
                    }
                }

                if (sectorRing.DynamicGraphInfo != null)
                {
                    setup.DynamicGraph = DynamicGraphFactory.Create(sectorRing.DynamicGraphInfo, services.AddressService, services.DeviceService, services.TagService, services.NameTableService);
                    if (setup.DynamicGraph != null)
                    {
                        // Rotation is passed by ref, so the updater writes the rotate position
                        // straight into the dynamic graph's state. This step is skipped when the
                        // factory returns null.
                        RotationUpdater.Apply(((GraphicsRotateModel)normalInfo.Rotate).RotatePosition, ref ((DynamicGraphState)setup.DynamicGraph).Rotation);
                    }
                }

                var fill = (GraphicsFillModel)normalInfo.Fill;
                // The fill state is always built. The shadow depends on UseFill, so with UseFill
                // false the Shadow is left unassigned.
                layout.FillState = FillStateHelpers.FillStateFactory.CreateFillState(fill, locaDevice.ColorBits, locaDevice.ReverseColor, graphState);

                if (fill.UseFill)
                {
                    layout.Shadow = ShadowStateFactory.Create(normalInfo.Shadow, locaDevice.ColorBits, locaDevice.ReverseColor);
                }

                // Convert.ToUInt16 throws OverflowException for a negative angle, for example -10.
                // The catch below turns that into a BuildFailure.
                var angle = (GraphicsAngleModel)normalInfo.Angle;
                ((AngleSettings)graphic.Angle).StartAngle = Convert.ToUInt16(angle.StartAngle);
                ((AngleSettings)graphic.Angle).EndAngle = Convert.ToUInt16(angle.EndAngle);

                // The scale is copied unchanged from the normal info.
                graphic.Scale = normalInfo.Scale;

                return graphic;
            }
            catch (Exception)
            {
                // The original exception is dropped. The BuildFailure carries only the model's
                // location frame and the NormalInfo tab location, which point to the settings
                // being built.
                var buildEx = new BuildFailure();
                buildEx.SetLocationFrame(((ComponentBaseModel)model).GetLocationFrame());
                buildEx.SetTabItemLocation((TabItemLocationFrame)SectorRingLocationTable.NormalInfo);
                throw buildEx;
            }
        }
    }
}
