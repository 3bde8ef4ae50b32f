/*
 * Builds snapshots of a scale component. CaptureSnapshot casts the model to ScaleModel and reads
 * its NormalInfo. It asks HlyaXSYd5JcR3w5DP3S.ScaleLocationService for four location values and
 * adds the keyed SyncMessage that CaptureNormalScale builds from the normal info's position and an
 * offset. Model and context arrive as object and are cast inside, so callers must pass a
 * ScaleModel and a BuildContexts.ServiceContainer. A static constructor runs
 * StartupServices.Bootstrap.Run2 before any member is used. The internal helpers each expose one
 * of those casts or calls on its own.
 */
namespace ScaleSnapshots
{
    using System;
    using NwahcKo3Hr5GZOEi1w6;
    using Net.Sync.Messages;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.Scale;
    using FenviDor.Locating;

    internal static class ScaleSnapshotFactory
    {
        /// <summary>
        /// Every method here carries NoInlining, so the JIT keeps each one a separate call instead
        /// of folding it into its caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ScaleSnapshotFactory()
        {
            // The runtime runs this once, before the first access to the class, so Run2 happens
            // ahead of any capture; if it throws, the type stays uninitialized and later calls
            // raise TypeInitializationException.
            InitializeDefaults();
        }

        /// <summary>
        /// Declared as an extension on any object, but the body casts model to ScaleModel and
        /// context is passed on to CaptureNormalScale, which casts it to ServiceContainer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ScaleSnapshot CaptureSnapshot(this object model, object context, System.Windows.Vector offset)
        {
            try
            {
                // Initializers run in written order: NormalScale first, which builds a whole
                // SyncMessage, then four ScaleLocationService calls that each cast model and read
                // NormalInfo again; a failure in any step abandons the whole snapshot.
                return new ScaleSnapshot
                {
                    NormalScale = ResolveNormalScale(model, context, offset),
                    LocationProperty = HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetLocationProperty(((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).NormalInfo, context),
                    LocationOffset = HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetLocationOffset(((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).NormalInfo, context),
                    DisplayBounds = HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetDisplayBounds(((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).NormalInfo),
                    ScaleLocation = HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetScaleLocation(((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).NormalInfo, context)
                };
            }
            catch (Exception)
            {
                // Every exception from the try block lands here, including an InvalidCastException
                // when model is not a ScaleModel; the caught exception is not attached, so callers
                // get only the two frames set below.
                var exception = new LocationErrors.LocationFrameException();
                // The frame comes from model cast to ComponentBaseModel, so building the error
                // also needs model to be of that type.
                exception.SetLocationFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame());
                // The tab item location is the static ScaleLocationTable.NormalInfo, the same for
                // every model, cast to TabItemLocationFrame.
                exception.SetTabItemLocation((FenviDor.Locating.TabItemLocationFrame)FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleLocationTable.NormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// Produces the value CaptureSnapshot stores as NormalScale; there is no catch here, so
        /// cast and service errors leave this method unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SyncMessage CaptureNormalScale(this object model, object context, System.Windows.Vector offset)
        {
            var position = ((FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal.ScaleNormalModel)((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).NormalInfo).Position;
            // The offset only affects Key; Title, Owner and Primary are built without it.
            var key = PositionGeometry.PositionExtensions.GetShortBoundsOffset(position, offset);
            // Title and Owner are new default instances on each call, while Primary is built from
            // the model's display setting and four services read from the context's Services.
            var message = new SyncMessage
            {
                Key = key,
                Title = new Vq4BgTBinT2TM8LJM6v.ColorValue(),
                Owner = new rigdxMBnujHXEgKceaa.CountRecord(),
                Primary = ComposeSnapshot(((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).DisplaySetting, ((BuildContexts.ServiceContainer)context).Services.ChannelService, ((BuildContexts.ServiceContainer)context).Services.DeviceService, ((BuildContexts.ServiceContainer)context).Services.AddressLabelService, ((BuildContexts.ServiceContainer)context).Services.LicenseService)
            };

            return message;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveNormalScale(object model, object context, System.Windows.Vector offset)
        {
            // Passes straight through to CaptureNormalScale and returns the SyncMessage as object
            // for the NormalScale initializer.
            return CaptureNormalScale(model, context, offset);
        }

        /// <summary>
        /// Each helper from here down wraps one cast or call that CaptureSnapshot or
        /// CaptureNormalScale performs inline, with the same type requirements on its arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNormalInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).NormalInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocationProperty(object normalInfo, object context)
        {
            return HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetLocationProperty(normalInfo, context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocationOffset(object normalInfo, object context)
        {
            return HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetLocationOffset(normalInfo, context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplayBounds(object normalInfo)
        {
            return HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetDisplayBounds(normalInfo);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScaleLocation(object normalInfo, object context)
        {
            return HlyaXSYd5JcR3w5DP3S.ScaleLocationService.GetScaleLocation(normalInfo, context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComponentLocationFrame(object model)
        {
            return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame();
        }

        /// <summary>
        /// Fills an exception the way the catch in CaptureSnapshot does; exception must be a
        /// LocationFrameException and frame a ComponentLocationFrame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocationFrame(object exception, object frame)
        {
            ((LocationErrors.LocationFrameException)exception).SetLocationFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)frame);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabItemLocation(object exception, object frame)
        {
            ((LocationErrors.LocationFrameException)exception).SetTabItemLocation((FenviDor.Locating.TabItemLocationFrame)frame);
        }

        /// <summary>
        /// NormalInfo must be a ScaleNormalModel for this cast, the same requirement
        /// CaptureNormalScale has.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNormalPosition(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal.ScaleNormalModel)normalInfo).Position;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OffsetPosition(object position, System.Windows.Vector offset)
        {
            return PositionGeometry.PositionExtensions.GetShortBoundsOffset(position, offset);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplaySetting(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel)model).DisplaySetting;
        }

        /// <summary>
        /// Services is cast back to ServiceHost.AppServices by the four getters below: primary is
        /// the channel service, secondary the device service, tertiary the address label service
        /// and quaternary the license service.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.ServiceContainer)context).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrimaryElement(object services)
        {
            return ((ServiceHost.AppServices)services).ChannelService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSecondaryElement(object services)
        {
            return ((ServiceHost.AppServices)services).DeviceService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTertiaryElement(object services)
        {
            return ((ServiceHost.AppServices)services).AddressLabelService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetQuaternaryElement(object services)
        {
            return ((ServiceHost.AppServices)services).LicenseService;
        }

        /// <summary>
        /// Parameter order matters: BorderFactory.Create receives the display setting, then the
        /// channel, device, address label and license services, the order CaptureNormalScale passes
        /// them in.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ComposeSnapshot(object displaySetting, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            return BorderFactories.BorderFactory.Create(displaySetting, channelService, deviceService, addressLabelService, licenseService);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeDefaults()
        {
            // Reached from the static constructor, so through that path Run2 runs once, before the
            // first snapshot is taken.
            StartupServices.Bootstrap.Run2();
        }
    }
}
