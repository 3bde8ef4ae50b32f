/*
 * Turns an arc component into two build outputs through extension methods. BuildArcGraph reads the
 * services and the local device from the build context. It then fills a GroupSerializer with the
 * arc's position, dash style and rotation, adds optional visibility, lamp and dynamic-graph parts,
 * and stores the angles. CreateArcGraphItem pairs the arc graphics type with a gallery item built
 * from an ArcInfo.
 */
namespace ArcGraphMapping
{
    using App.Serialization.Groups;
    using DynamicGraphBuilding;
    using FenviDor.Build.Shapes;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.Arc;
    using System;
    using System.Windows;

    internal static class ArcModelMapper
    {
        /// <summary>
        /// Casts a to ArcModel and b to Options.BuildContext; e is passed only to the dash-style
        /// factory.
        /// </summary>
        public static ArcGraphResult BuildArcGraph(this object a, object b, Vector c, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel e = null)
        {
            if (b == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // These two lines run outside the try, so a b that is not a BuildContext fails with
            // its own exception rather than a ComponentLocationError.
            var services = ((Options.BuildContext)b).Services;
            var x = ((IReadonlyDeviceService)services.DeviceService).GetLocalDevice();

            try
            {
                var f = new ArcGraphResult()
                {
                    Group = new GroupSerializer()
                    {
                        FirstItem = ArcPositionService.Translate(((ArcModel)a).NormalInfo.Position, c),
                        SecondItem = DashStyleFactory.CreateDashStyle(((ArcModel)a).NormalInfo.BorderStyle, x.ColorBits, x.ReverseColor, e),
                        ThirdItem = RotationConverter.Convert(((ArcModel)a).NormalInfo.Rotate),
                    },
                };

                var group = (GroupSerializer)f.Group;
                // The angle writes at the end of the try go through this reference to the result's
                // details.
                var details = (ArcGraphDetails)f.Details;

                if (((ArcModel)a).DisplayInfo != null)
                {
                    // A VisibilityType of None stores null here; a null DisplayInfo leaves
                    // FourthItem unset.
                    group.FourthItem = ((ArcModel)a).DisplayInfo.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.None
                        ? null
                        : GraphStateFactory.Create(((ArcModel)a).DisplayInfo.VisibilityInfo, services.DataSource, services.DeviceService, services.ResourceStore, services.ColorPalette);
                }

                if (((ArcModel)a).LampInfo != null)
                {
                    // The lamp binding receives the whole build context rather than the unpacked
                    // services.
                    group.FifthItem = DataBindingService.Build(((ArcModel)a).LampInfo, b);
                }

                if (((ArcModel)a).DynamicGraphInfo != null)
                {
                    group.SixthItem = DynamicGraphBuilder.BuildDynamicGraph(((ArcModel)a).DynamicGraphInfo, services.DataSource, services.DeviceService, services.ResourceStore, services.ColorPalette);

                    // The rotation position is written into the dynamic graph's Marker only when
                    // the builder returned a graph.
                    if (group.SixthItem != null)
                    {
                        PointListWriter.Write(((ArcModel)a).NormalInfo.Rotate.RotatePosition, ref ((ObjectWriter)group.SixthItem).Marker);
                    }
                }

                // Convert.ToUInt16 throws OverflowException for values outside 0..65535; a start
                // angle of -30 fails here and is reported through the catch below.
                details.StartAngle = Convert.ToUInt16(((ArcModel)a).NormalInfo.Angle.StartAngle);
                details.EndAngle = Convert.ToUInt16(((ArcModel)a).NormalInfo.Angle.EndAngle);

                return f;
            }
            catch (Exception)
            {
                // The original exception is dropped, and every failure is reported against the
                // NormalInfo tab, whichever step threw.
                var buildException = new ComponentLocationError();
                buildException.AddLocationFrame(((ComponentBaseModel)a).GetLocationFrame());
                buildException.AddTabItemLocation(ArcLocationTable.NormalInfo);
                throw buildException;
            }
        }

        /// <summary>
        /// Has no try block, so cast and conversion errors reach the caller unwrapped.
        /// </summary>
        public static Tuple<GraphicsType, IGraphParamGenerator> CreateArcGraphItem(this object a, Vector b, object c)
        {
            // Unlike BuildArcGraph, signed 16-bit conversion accepts -30; values outside
            // -32768..32767 throw OverflowException.
            var param = new TArc()
            {
                _ang1 = System.Convert.ToInt16(((FenviDor.Components.Graphicses.ArcInfo)a).NormalInfo.Angle.StartAngle),
                _ang2 = System.Convert.ToInt16(((FenviDor.Components.Graphicses.ArcInfo)a).NormalInfo.Angle.EndAngle)
            };

            // The gallery shows an arc as the arc graphics type.
            return new Tuple<GraphicsType, IGraphParamGenerator>(GraphicsType.Arc, new ArcGraphItem(GalleryService.ConvertGraphicsDashStyle(null, ((FenviDor.Components.Graphicses.ArcInfo)a).NormalInfo.BorderStyle, null, null, ((FenviDor.Components.Graphicses.ArcInfo)a).NormalInfo.Rotate, null, (FenviDor.Components.Parts.SwitchPart.GraphStateInfo)c, ((FenviDor.Components.GraphicsDashStyleBase<FenviDor.Components.GraphicsDashStyle>)((FenviDor.Components.Graphicses.ArcInfo)a).NormalInfo.BorderStyle).LineCanChanged, false), ArcPositionService.TranslateInfo(((FenviDor.Components.Graphicses.ArcInfo)a).NormalInfo.Position, b), param));
        }
    }
}
