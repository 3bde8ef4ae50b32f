/*
 * Converts arc graphics models into the objects used by the build output and by the Win32 gallery.
 * BuildSwitchPartModel resolves the services and the local device from the build context, then
 * fills a SyncMessage with bounds, border style and rotation. It attaches optional display, lamp
 * and dynamic-graph parts and copies the arc's start and end angles. Any failure inside that work
 * is rethrown as a LocationFrameException that points at the model's NormalInfo.
 * CreateArcGraphItem builds an Arc3 gallery item from an ArcInfo's normal info.
 */
using System;
using System.Windows;
using App.Serialization.TitledRecord;
using ApqtIcgTF64DkexwQvi;
using BuildContexts;
using GOwNtNm3apqC4ybCyU4;
using hL5wftYlPnE5FPlcDR7;
using K4md0pl6ckwQwDLfJpN;
using LocationErrors;
using Net.Sync.Messages;
using PositionGeometry;
using QdpSVZJdgToMcdFIGns;
using ServiceHost;
using tktpjXm88NteUZhvWOf;
using XH3lkHmWyhDYGSDvxyw;

namespace GraphicsModelBuilders
{
    internal static class GraphicsModelExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TitledRecord2 BuildSwitchPartModel(this object model, object buildContext, Vector offset, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphState = null)
        {
            // This check sits before the try, so a missing context surfaces as
            // ArgumentNullException rather than as a location error.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            // Service and device lookups are also outside the try, so their cast failures
            // propagate unchanged.
            var services = (AppServices)((ServiceContainer)buildContext).Services;
            var device = (FenviDor.Hmi.Device.ILocalDevice)((FenviDor.Hmi.Device.IReadonlyDeviceService)services.DeviceService).GetLocalDevice();
            try
            {
                // From here on, any exception becomes a LocationFrameException, including a failed
                // cast of model.
                var arc = (FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcModel)model;
                // Key is the position shifted by offset. Title is the border style resolved with
                // the device's ColorBits and ReverseColor plus the optional graphState. Owner
                // comes from the rotation.
                var message = new SyncMessage()
                {
                    Key = PositionExtensions.GetShortBoundsOffset(arc.NormalInfo.Position, offset), Title = CRr1BDmXqHofD9ZS3Ft.ssBvaflzVPwV2v6reR8.Yni7WuPO84(arc.NormalInfo.BorderStyle, device.ColorBits, device.ReverseColor, graphState), Owner = DashStyleConverter.sg57jgR79e(arc.NormalInfo.Rotate)
                };
                var g = new TitledRecord2()
                {
                    Title = message
                };
                // Each optional section stays null on the message when its info is absent.
                if (arc.DisplayInfo != null)
                {
                    // VisibilityType None leaves Primary null, the same rule
                    // CreateVisibleCommunicationModel follows.
                    message.Primary = arc.DisplayInfo.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.None ? null : ModelFactory.UlJ7wAd8OV(arc.DisplayInfo.VisibilityInfo, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
                }
                if (arc.LampInfo != null)
                {
                    message.Secondary = LampStateMerger.PGe3TBST7B(arc.LampInfo, buildContext);
                }
                if (arc.DynamicGraphInfo != null)
                {
                    message.Tertiary = DynamicGraphFactory.Q9lxvI79BK(arc.DynamicGraphInfo, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
                    // The factory may return null. Only a non-null result is cast to RotateState
                    // and gets the arc's rotate position applied to its J7yGX72yak field by
                    // reference.
                    if (message.Tertiary != null)
                    {
                        RotateHelper.vWb67FaTya(arc.NormalInfo.Rotate.RotatePosition, ref ((RotateState)message.Tertiary).J7yGX72yak);
                    }
                }
                ((SwitchPartDisplay)(g.Content)).mUc4DmXbVC = Convert.ToUInt16(arc.NormalInfo.Angle.StartAngle);
                ((SwitchPartDisplay)(g.Content)).JCD4WCTeZM = Convert.ToUInt16(arc.NormalInfo.Angle.EndAngle);
                return g;
            }
            catch (Exception)
            {
                // Reached on any failure in the try, such as Convert.ToUInt16 throwing
                // OverflowException for a negative angle like -10. The original exception is
                // discarded, and only the model's location frame and the NormalInfo table entry
                // are reported.
                LocationFrameException t = new LocationFrameException();
                // This cast runs inside the catch, so a model that is not a ComponentBaseModel
                // throws its own exception instead.
                t.sxM0ruQEyE(((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame());
                t.foT0HKQh07(FenviDor.Hmi.Models.Components.Graphicses.Arc.ArcLocationTable.NormalInfo);
                throw t;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator> CreateArcGraphItem(this object model, Vector offset, object graphState)
        {
            // Unlike BuildSwitchPartModel, this takes an ArcInfo, uses no build context and lets
            // every error propagate.
            var d = ((FenviDor.Components.Graphicses.ArcInfo)model).NormalInfo;
            // Angles go into signed 16-bit fields here, so -10 is accepted, while values outside
            // -32768 to 32767 throw OverflowException.
            FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc e = new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.TArc() { _ang1 = Convert.ToInt16(d.Angle.StartAngle), _ang2 = Convert.ToInt16(d.Angle.EndAngle) };
            // graphState is cast to GraphStateInfo, so any other type throws. The rectangle is the
            // position shifted by offset.
            return new Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator>(FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType.Arc3, new FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.ArcGraphItem(FenviDor.Build.Shapes.GalleryService.QOAsLWDrUu(null, d.BorderStyle, null, null, d.Rotate, null, (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)graphState, d.BorderStyle.LineCanChanged, false), PositionExtensions.GetWin32RectOffset(d.Position, offset), e));
        }
    }
}
