/*
 * Static shortcuts to application-wide services and option objects held in the IoC container.
 * Every property resolves again on each access through GetRequiredService, so nothing is cached in
 * this class.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Project;

namespace FenviDor.Hmi.Services
{
    public static class HmiServices
    {
        /// <summary>
        /// Hmi工程Service
        /// </summary>
        [NotNull]
        public static IHmiProjectService ProjectService
        {
            get { return GetRequiredService<IHmiProjectService>(); }
        }

        [NotNull]
        public static IDeviceConfigurationService DeviceConfigurationService
        {
            get { return GetRequiredService<IDeviceConfigurationService>(); }
        }

        /// <summary>
        /// Requested by its class type, unlike the interface-typed option objects that follow.
        /// </summary>
        [NotNull]
        public static ObraFenerOptions DesignerOptions
        {
            get { return GetRequiredService<ObraFenerOptions>(); }
        }

        [NotNull]
        public static IWindowDesignerOptions WindowDesignerOptions
        {
            get { return GetRequiredService<IWindowDesignerOptions>(); }
        }

        [NotNull]
        public static IGraphicsLibraryOptions GraphicsLibraryOptions
        {
            get { return GetRequiredService<IGraphicsLibraryOptions>(); }
        }

        [NotNull]
        public static IProjectOptions ProjectOptions
        {
            get { return GetRequiredService<IProjectOptions>(); }
        }

        [NotNull]
        public static IBuildOptions BuildOptions
        {
            get { return GetRequiredService<IBuildOptions>(); }
        }

        [NotNull]
        public static IDebugOptions DebugOptions
        {
            get { return GetRequiredService<IDebugOptions>(); }
        }

        /// <summary>
        /// Checks IsRegistered before calling Resolve, so an unregistered type always surfaces as a
        /// ServiceNotFoundException that names the requested type.
        /// </summary>
        private static T GetRequiredService<T>() where T : class
        {
            if (!IoC.IsRegistered<T>())
            {
                throw new ServiceNotFoundException(typeof(T));
            }
            return IoC.Resolve<T>();
        }
    }
}
