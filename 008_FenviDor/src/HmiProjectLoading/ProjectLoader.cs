/*
 * Loads an HMI project from a file and turns the loaded configuration into a registry of
 * configured build services. LoadProjectAsync records the file and its parent directory, then
 * hands the work to FenviDor.TaskExtensions.Run. That work resolves a ProjectBundle, loads the
 * configuration from the directory with progress reporting, and then calls InitializeBuiltin.
 * InitializeBuiltin resolves each service, feeds it its part of the bundle and registers it in the
 * shared BuildServices container under a type key. Dispose later walks that container and disposes
 * every registered service that implements IDisposable.
 */
namespace HmiProjectLoading
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Build;
    using FenviDor.Build.Configurations;
    using FenviDor.Build.WatchAddressTable;
    using FenviDor.Hmi.Services;
    using FontTextCache;
    using HmiConfigurationChecks;
    using MacroServices;

    internal class ProjectLoader : ServiceHost, IDisposable
    {
        /// <summary>
        /// The three collaborators are stored as object and cast back to their interfaces at each
        /// use; the constructor rejects null for each, so the casts always see an instance.
        /// </summary>
        private readonly object _resolver;
        private readonly object _buildMessageService;
        private readonly object _loggingService;
        /// <summary>
        /// The single container that InitializeBuiltin fills and Dispose walks; it exists from
        /// construction, but it stays empty until a load reaches InitializeBuiltin.
        /// </summary>
        private readonly BuildServices _services;
        private FileName _projectFileName;
        private DirectoryName _projectDirectory;
        /// <summary>
        /// Held only for callers: it is stored and returned unchanged, null is accepted, and no
        /// method here reads it.
        /// </summary>
        private int? _pendingIndex;

        public ProjectLoader
            (
                [NotNull] IDependencyResolver resolver,
                [NotNull] IBuildMessageService buildMessageService,
                [NotNull] ILoggingService loggingService
            )
        {
            _services = new BuildServices();

            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            if (buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }

            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            this._resolver = resolver;
            this._buildMessageService = buildMessageService;
            this._loggingService = loggingService;
        }

        public BuildServices Services
        {
            get { return this._services; }
        }

        public FileName GetProjectFileName()
        {
            return this._projectFileName;
        }

        private void SetProjectFileName(FileName projectFileName)
        {
            this._projectFileName = projectFileName;
        }

        public DirectoryName GetProjectDirectory()
        {
            return this._projectDirectory;
        }

        private void SetProjectDirectory(DirectoryName projectDirectory)
        {
            this._projectDirectory = projectDirectory;
        }

        [NotNull]
        public ProjectBundle Project { get; private set; }

        public int? GetPendingIndex()
        {
            return this._pendingIndex;
        }

        public void SetPendingIndex(int? pendingIndex)
        {
            this._pendingIndex = pendingIndex;
        }

        /// <summary>
        /// Forwards the text unchanged to the build message service supplied at construction.
        /// </summary>
        public void AppendBuildMessage(string message)
        {
            ((IBuildMessageService)_buildMessageService).AppendLine(message);
        }

        /// <summary>
        /// Both arguments are checked before any work is handed off, so a null throws straight to
        /// the caller.
        /// </summary>
        public Task LoadProjectAsync([NotNull] FileName projectFileName, [NotNull] IProgressMonitor progressMonitor)
        {
            if (projectFileName == null)
            {
                throw new ArgumentNullException("projectFileName");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            return FenviDor.TaskExtensions.Run(() =>
            {
                // The file name and directory are set first because the configuration load below
                // reads the directory through GetProjectDirectory.
                this.SetProjectFileName(projectFileName);

                // The directory is the file's parent, so a project file at Proj/Main.hmi gives
                // Proj as the directory the configuration is loaded from.
                this.SetProjectDirectory(projectFileName.GetParentDirectory());

                // Project is replaced by whatever the resolver returns on each load, before any
                // configuration has been loaded into it.
                this.Project = ((IDependencyResolver)_resolver).Resolve<ProjectBundle>();

                // Each stage runs inside a LogScope carrying that stage's message; the using block
                // disposes the scope when the stage ends, even if it throws.
                using (var logger = new LogScope((ILoggingService)_loggingService, "Load datas finished."))
                {
                    this.Project.LoadHmiConfiguration(this.GetProjectDirectory(), progressMonitor);
                }

                using (var logger = new LogScope((ILoggingService)_loggingService, "Build services inited."))
                {
                    // This must follow the configuration load, because every service below is
                    // configured from properties of the loaded bundle.
                    this.InitializeBuiltin(this.Project);
                }
            });
        }

        /// <summary>
        /// The steps depend on their order because some services are handed ones built earlier. The
        /// configuration checker goes to ProjectPersistence, the LocalizationKey goes to the text
        /// library configurator, and the DeviceTagLoader goes to the ProjectConfigurator. Each of
        /// these must already exist when it is passed in.
        /// </summary>
        private void InitializeBuiltin(ProjectBundle currentHmiConfig)
        {
            var resolver = (IDependencyResolver)_resolver;

            var sharedResourceService = resolver.Resolve<SharedResourceService>();
            sharedResourceService.Initialize(currentHmiConfig.SharedResources, currentHmiConfig.SplashScreenConfig);
            this.Services.AddService(typeof(SharedResourceService), sharedResourceService);

            var configurationChecker = resolver.Resolve<HmiConfigurationChecker>();
            // The checker receives nine configuration sections at once: global, extended property,
            // alerts and events, PLC control, plan tasks, user levels, user permissions, data
            // sampling and email.
            configurationChecker.Configure(currentHmiConfig.GlobalConfig, currentHmiConfig.ExtendedProperty, currentHmiConfig.AlertAndEventConfig,
                currentHmiConfig.PLCControlConfig, currentHmiConfig.PlanTaskConfig, currentHmiConfig.UserLevelConfigM,
                currentHmiConfig.UserPermissionConfigM, currentHmiConfig.DataSampleConfigM, currentHmiConfig.EmailConfigM);
            this.Services.AddService(typeof(HmiConfigurationChecker), configurationChecker);

            var languageConfigurator = resolver.Resolve<LanguageConfigurator>();
            languageConfigurator.Configure(currentHmiConfig.LanguageConfig);
            this.Services.AddService(typeof(LanguageConfigurator), languageConfigurator);

            // Registered without configuration, but it is kept in a local because the text library
            // configurator needs this same instance.
            var localizationKey = resolver.Resolve<LocalizationKey>();
            this.Services.AddService(typeof(LocalizationKey), localizationKey);

            var textLibraryConfigurator = resolver.Resolve<TextLibraryConfigurator>();
            textLibraryConfigurator.Configure(currentHmiConfig.TextLibConfig, localizationKey);
            this.Services.AddService(typeof(TextLibraryConfigurator), textLibraryConfigurator);

            var deviceTagLoader = resolver.Resolve<DeviceTagLoader>();
            // The tags are loaded before registration, so the ProjectConfigurator handed this
            // loader next sees the tags already loaded.
            deviceTagLoader.Load(currentHmiConfig.DeviceTags);
            this.Services.AddService(typeof(DeviceTagLoader), deviceTagLoader);

            var projectConfigurator = resolver.Resolve<ProjectConfigurator>();
            projectConfigurator.Configure(currentHmiConfig.HmiProject, deviceTagLoader);
            this.Services.AddService(typeof(ProjectConfigurator), projectConfigurator);

            {
                // The extra block only limits the scope of this variable. The service is
                // initialised from the control path, the user password and the admin password
                // taken from the bundle.
                var macroPwService = resolver.Resolve<MacroPasswordService>();
                macroPwService.Initialize(currentHmiConfig.ControlPath, currentHmiConfig.UserPassword, currentHmiConfig.GetAdminPassword());
                this.Services.AddService(typeof(MacroPasswordService), macroPwService);
            }

            var audioLibraryConfigurator = resolver.Resolve<AudioLibraryConfigurator>();
            audioLibraryConfigurator.Configure(currentHmiConfig.AudioLib);
            this.Services.AddService(typeof(AudioLibraryConfigurator), audioLibraryConfigurator);

            var projectPersistence = resolver.Resolve<ProjectPersistence>();
            projectPersistence.Initialize(currentHmiConfig.ProjectSettings, configurationChecker);
            this.Services.AddService(typeof(ProjectPersistence), projectPersistence);

            var dataSampleConfigurator = resolver.Resolve<DataSampleConfigurator>();
            dataSampleConfigurator.Configure(currentHmiConfig.DataSampleConfigM);
            this.Services.AddService(typeof(DataSampleConfigurator), dataSampleConfigurator);

            // These services are registered as resolved, with no configuration step.
            this.Services.AddService(typeof(ProjectTextProvider), resolver.Resolve<ProjectTextProvider>());
            this.Services.AddService(typeof(FontAtlasBuilder), resolver.Resolve<FontAtlasBuilder>());
            this.Services.AddService(typeof(TagServiceProvider), resolver.Resolve<TagServiceProvider>());
            // This entry comes from the static HmiServices property rather than the resolver, and
            // it is keyed by DeviceConfigService.
            this.Services.AddService(typeof(DeviceConfigService), HmiServices.DeviceConfigurationService);
            // The list is built directly from the address labels in the bundle's label libraries
            // rather than resolved.
            this.Services.AddService(typeof(AddressLabelList), new AddressLabelList(currentHmiConfig.AddressLabelLibs.AddressLabels));

            var watchAddressTableService = resolver.Resolve<WatchAddressTableBuildService>();
            watchAddressTableService.Inititalize(currentHmiConfig.WatchAddressTable);
            this.Services.AddService(typeof(WatchAddressTableBuildService), watchAddressTableService);

            var extendedPropertyService = resolver.Resolve<ExtendedPropertyInfoService>();
            // The extended property section also went to the configuration checker above; here it
            // initialises its own dedicated service.
            extendedPropertyService.Inititalize(currentHmiConfig.ExtendedProperty);
            this.Services.AddService(typeof(ExtendedPropertyInfoService), extendedPropertyService);

            var deviceTagConfigurator = resolver.Resolve<DeviceTagConfigurator>();
            deviceTagConfigurator.Configure(currentHmiConfig.DeviceTagLibrary);
            this.Services.AddService(typeof(DeviceTagConfigurator), deviceTagConfigurator);

            this.Services.AddService(typeof(AddressLabelLibrary), resolver.Resolve<AddressLabelLibrary>());

            var emailConfigService = resolver.Resolve<EmailConfigService>();
            emailConfigService.Inititalize(currentHmiConfig.EmailConfigM);
            this.Services.AddService(typeof(EmailConfigService), emailConfigService);

            var userLevelService = resolver.Resolve<UserLevelService>();
            userLevelService.Inititalize(currentHmiConfig.UserLevelConfigM);
            this.Services.AddService(typeof(UserLevelService), userLevelService);

            var userPermissionService = resolver.Resolve<UserPermissionService>();
            userPermissionService.Inititalize(currentHmiConfig.UserPermissionConfigM);
            this.Services.AddService(typeof(UserPermissionService), userPermissionService);

            var fontStyleConfigurator = resolver.Resolve<FontStyleConfigurator>();
            fontStyleConfigurator.Configure(currentHmiConfig.GetFontStyleLibData());
            // This is the only entry keyed by an interface rather than the concrete type, so
            // lookups must ask for IFontStyleService to find the FontStyleConfigurator.
            this.Services.AddService(typeof(IFontStyleService), fontStyleConfigurator);
        }

        /// <summary>
        /// Covers every registered service that implements IDisposable, in the order the container
        /// enumerates them. That includes services resolved from the resolver and the
        /// DeviceConfigService entry taken from HmiServices.
        /// </summary>
        public void Dispose()
        {
            foreach (var disposableItem in Services.AllServices.OfType<IDisposable>())
            {
                disposableItem.Dispose();
            }
        }
    }
}
