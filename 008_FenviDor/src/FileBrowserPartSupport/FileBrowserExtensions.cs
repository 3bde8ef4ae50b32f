/*
 * Turns a file browser model into a built record for display. BuildFileBrowserPart checks its
 * inputs, takes its layout from BuildFileBrowserLayout and adds details from the normal info. When
 * the normal info has an output address, it also sets bit 0 of a flag field and attaches an
 * address binding as Extras. BuildFileBrowserLayout offsets the model's position by the given
 * vector and shrinks two extents by the configured scroll bar width. It then adds a border,
 * helper-derived owner, title and contents, and a style whose two colors are white. Any exception
 * inside the part builder is replaced by a location-framed exception.
 */
using App.Serialization.RevisionRecord;
using Net.Sync.Collections;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using PartStyles;
using BuildContexts;
using ColorFactories;
using BorderFactories;
using HostedContents;
using PositionGeometry;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using LocationErrors;
using FileBrowserNormalModels;
namespace FileBrowserPartSupport
{
    static class FileBrowserExtensions
    {
        /// <exception cref="ArgumentNullException"><c>obj</c> == <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><c>buildContext</c> == <see langword="null"/></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static RevisionRecord2 BuildFileBrowserPart([NotNull] this FileBrowserModel obj, [NotNull] ServiceContainer buildContext, Vector a)
        {
            // These checks sit outside the try block, so a null argument surfaces as
            // ArgumentNullException rather than being turned into the location exception below.
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            try
            {
                // The flag field starts at 0 and is changed only in the output-address branch, so
                // bit 0 is on exactly when Extras was assigned here.
                var record = new RevisionRecord2
                {
                    Owner = BuildFileBrowserLayout(obj, buildContext, a),
                    Details = FileBrowserNormalHelper.wBQxkVDGV1((FileBrowserNormalModel)obj.NormalInfo),
                    t6PvDtrawW = 0
                };
                // This cast throws InvalidCastException when NormalInfo is another type; the catch
                // below reports that with the model's location.
                var normalInfo = (FileBrowserNormalModel)obj.NormalInfo;
                if (normalInfo.IsOutputAddress)
                {
                    Torvoto.BitHelper.SetBitOn(ref record.t6PvDtrawW, 0);
                    var services = buildContext.Services;
                    record.Extras = BindingFactory.hdM8vF0KLk(normalInfo.OutputAddress, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
                }
                return record;
            }
            catch (Exception)
            {
                // The original exception is dropped, not kept as an inner exception. The new
                // exception gets the model's location frame and the NormalInfo entry of
                // FileBrowserLocationTable.
                var exception = new LocationFrameException();
                exception.sxM0ruQEyE(obj.GetLocationFrame());
                exception.foT0HKQh07(FileBrowserLocationTable.NormalInfo);
                throw exception;
            }
        }

        /// <exception cref="ArgumentNullException"><c>obj</c> == <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><c>buildContext</c> == <see langword="null"/></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static CollectionSyncMessage BuildFileBrowserLayout([NotNull] this FileBrowserModel obj, [NotNull] ServiceContainer buildContext, Vector a)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            var services = buildContext.Services;
            ILocalDevice device = services.DeviceService.GetLocalDevice();

            var layout = new CollectionSyncMessage();
            // The OR sets bit 4 (value 16) and leaves any other bits as they were.
            layout.nasve6APSJ |= 16;
            layout.Collection = PositionExtensions.GetShortBoundsOffset(obj.DisplaySettings.Position, a);

            // Both casts throw if the context or its config has another type, and nothing here
            // catches that. A null ScrollBarWidth gives a margin of 0, which leaves both extents
            // unchanged.
            int? scrollBarWidth = ((GlobalConfigModel)((IHostedContent)buildContext).mNoDxBqeI9.zasBtcv9i).ScrollBarWidth;
            int margin = scrollBarWidth.GetValueOrDefault();

            // The extent shrinks by the margin but never goes below zero. For example, 100 with
            // margin 17 becomes 83, while 10 or exactly 17 becomes 0 because the test is strict.
            if (layout.Collection.z3MbnJSOfP > margin)
                layout.Collection.z3MbnJSOfP -= (short)margin;
            else
                layout.Collection.z3MbnJSOfP = 0;

            if (layout.Collection.Osbbmkwafp > margin)
                layout.Collection.Osbbmkwafp -= (short)margin;
            else
                layout.Collection.Osbbmkwafp = 0;

            layout.UplvS8TSqv = BorderFactory.Q1gxSNiX42(obj.DisplaySettings.Settings, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);

            var normalInfo = (FileBrowserNormalModel)obj.NormalInfo;
            FileBrowserNormalHelper.RqRxcOu0rY(normalInfo, layout, buildContext);
            layout.Owner = FileBrowserNormalHelper.SOUxLBthfn(normalInfo, buildContext);
            layout.Title = FileBrowserNormalHelper.aCBxrjKqL3(normalInfo);

            var style = new PartStyle();
            style.jQIjEs8x3B.SxyAfSWK5O = 1;
            // Both colors are converted for the local device's color depth and reverse-color
            // setting, so the stored value depends on the device.
            style.jQIjEs8x3B.j1kAdZyoG7 = ColorHelper.ToColor("White", device.ColorBits, device.ReverseColor);
            style.jQIjEs8x3B.k4yA2sUh5Q = ColorHelper.ToColor("White", device.ColorBits, device.ReverseColor);
            layout.Key = style;

            // BuildFileBrowserPart stores this result as the record's Owner.
            return layout;
        }
    }
}
