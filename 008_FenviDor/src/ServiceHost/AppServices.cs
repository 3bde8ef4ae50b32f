/*
 * Exposes a fixed set of application services as read-only properties on a container derived from
 * Torvoto.Services.ServiceContainerBase. Each getter calls the inherited GetRequiredService<T> on
 * every read and stores nothing in this class. The lookup is keyed by the property's declared
 * type, not by the property's name. The constructor passes the new instance to
 * G0oJpttwcIKxLeoTjCP, so that call runs before any caller can read a property. Whether repeated
 * reads return the same object depends on how the base container resolves each type.
 */
namespace ServiceHost
{
    internal partial class AppServices :
        Torvoto.Services.ServiceContainerBase
    {
        /// <summary>
        /// The NotNull annotation tells analyzers that this getter never returns null. Nothing
        /// shown here checks for null, so the guarantee rests on what GetRequiredService returns.
        /// </summary>
        [Torvoto.Annotations.NotNull]
        public WindowBuildResolver
            ArchiveService
        {
            get
            {
                // The lookup uses the type WindowBuildResolver, not the name ArchiveService.
                // Renaming the property leaves the lookup unchanged, while changing the type
                // argument changes which registration callers get.
                return GetRequiredService<WindowBuildResolver>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public StringResolver
            ProjectService
        {
            get
            {
                // Like every getter here, this one does a fresh lookup on each access, so a caller
                // that reads it in a loop repeats the resolution each time.
                return GetRequiredService<StringResolver>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IModelHost
            DeviceService
        {
            get
            {
                return GetRequiredService<IModelHost>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public ITagService
            TagService
        {
            get
            {
                return GetRequiredService<ITagService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IScreenService
            ScreenService
        {
            get
            {
                return GetRequiredService<IScreenService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IChannelService
            ChannelService
        {
            get
            {
                return GetRequiredService<IChannelService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService
            AddressLabelService
        {
            get
            {
                // The fully qualified name in the type argument is the key. An interface with the
                // same simple name in another namespace is a different type and would not match
                // this lookup.
                return
                    GetRequiredService<FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public AudioBuildCatalog
            LibraryService
        {
            get
            {
                return GetRequiredService<AudioBuildCatalog>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FontCodeResolver
            ResourceService
        {
            get
            {
                return GetRequiredService<FontCodeResolver>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService
            DeviceConfigurationService
        {
            get
            {
                return
                    GetRequiredService<FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IConnectionService
            ConnectionService
        {
            get
            {
                return GetRequiredService<IConnectionService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IProfileService
            ProfileService
        {
            get
            {
                return GetRequiredService<IProfileService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IModuleService
            ModuleService
        {
            get
            {
                return GetRequiredService<IModuleService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IViewService
            ViewService
        {
            get
            {
                return GetRequiredService<IViewService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public ITagTableService
            TagTableService
        {
            get
            {
                return GetRequiredService<ITagTableService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public ReCoderService
            ExportService
        {
            get
            {
                // The key here is the concrete class ReCoderService rather than an interface, so
                // the lookup asks for exactly that class under the name ExportService.
                return GetRequiredService<ReCoderService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService
            WatchAddressTableBuildService
        {
            get
            {
                return
                    GetRequiredService<FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Build.Configurations.IExtendedPropertyInfoService
            ExtendedPropertyInfoService
        {
            get
            {
                return
                    GetRequiredService<FenviDor.Build.Configurations.IExtendedPropertyInfoService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public ILicenseService
            LicenseService
        {
            get
            {
                return GetRequiredService<ILicenseService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public IStructTagCatalog
            PrinterService
        {
            get
            {
                // Callers reading PrinterService receive whatever is resolved for
                // IStructTagCatalog, since the declared type alone decides the lookup.
                return GetRequiredService<IStructTagCatalog>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Build.Configurations.IEmailConfigService
            EmailConfigService
        {
            get
            {
                return GetRequiredService<FenviDor.Build.Configurations.IEmailConfigService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Build.Configurations.IUserLevelService
            UserLevelService
        {
            get
            {
                return GetRequiredService<FenviDor.Build.Configurations.IUserLevelService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Build.Configurations.IUserPermissionService
            UserPermissionService
        {
            get
            {
                // The user level, user permission and email configuration services are resolved
                // independently of each other. Obtaining one tells nothing about whether the
                // others can be resolved.
                return
                    GetRequiredService<FenviDor.Build.Configurations.IUserPermissionService>();
            }
        }
        [Torvoto.Annotations.NotNull]
        public FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService
            FontStyleLibraryService
        {
            get
            {
                return
                    GetRequiredService<FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService>();
            }
        }
        /// <summary>
        /// Handing this to G0oJpttwcIKxLeoTjCP as the constructor's only step lets that call see
        /// the object before construction has returned.
        /// </summary>
        public AppServices()
        {
            G0oJpttwcIKxLeoTjCP(this);
        }
    }

}
