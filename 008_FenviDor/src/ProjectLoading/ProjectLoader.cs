/*
 * Loads a project from its file and builds the set of services that later code reads from it. The
 * constructor takes a resolver, a build message sink and a logger, and creates an empty
 * ServiceLocator. LoadProjectAsync records the file and its parent folder, resolves a
 * GlobalConfigHolder and loads it from that folder. InitializeServices then resolves each service,
 * feeds it a part of the loaded configuration and registers it in the locator. Dispose releases
 * every registered service that implements IDisposable, and Configuration and the project paths
 * stay unset until a load has run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Services;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.GraphBuilds;
using FenviDor.Build;
using FenviDor.Build.Configurations;
using FenviDor.Build.WatchAddressTable;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Services;
using GraphLibrary;
using ServiceAccess;

namespace ProjectLoading
{
    class ProjectLoader : BuildContext, IDisposable
    {
        /// <summary>
        /// Held as object and cast back to IDependencyResolver at each use; the constructor only
        /// accepts that type, so the casts match.
        /// </summary>
        readonly object resolver;
        /// <summary>
        /// Held as object and cast back to IBuildMessageService when a build message is written.
        /// </summary>
        readonly object messageWriter;
        /// <summary>
        /// Cast back to ILoggingService and used only to open ProgressLogEntry scopes around the
        /// load steps.
        /// </summary>
        readonly object loggingService;
        /// <summary>
        /// Created once in the constructor and never replaced; InitializeServices fills it and
        /// Dispose walks it.
        /// </summary>
        readonly ServiceLocator serviceContainer;
        /// <summary>
        /// Set inside the load task; null until the work of LoadProjectAsync has run.
        /// </summary>
        FileName projectFileName;
        /// <summary>
        /// Always the parent folder of projectFileName, and the folder the configuration is loaded
        /// from.
        /// </summary>
        DirectoryName projectDirectoryName;

        /// <summary>
        /// Exposes the same locator the loader fills, so readers find services in it only after a
        /// load has completed.
        /// </summary>
        public ServiceLocator Services {
            get {
                return serviceContainer;
            }
        }

        public FileName GetProjectFileName() {
            return this.projectFileName;
        }

        void SetProjectFileName(FileName a) {
            this.projectFileName = a;
        }

        public DirectoryName GetProjectDirectory() {
            return this.projectDirectoryName;
        }
        void SetProjectDirectory(DirectoryName a) {
            this.projectDirectoryName = a;
        }

        /// <summary>
        /// Backing field for Configuration; a fresh GlobalConfigHolder is resolved on each load, so
        /// a second load replaces it.
        /// </summary>
        GlobalConfigHolder configuration;

        /// <summary>
        /// Marked NotNull, yet reads return null before the first load has set it.
        /// </summary>
        [NotNull]
        public  GlobalConfigHolder Configuration {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.configuration;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set {
                this.configuration = value;
            }
        }
        /// <summary>
        /// Holds no value until SetRetryCount is called.
        /// </summary>
        Nullable<Int32> retryCount;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public   Nullable<Int32> GetRetryCount() {
            return this.retryCount;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public   void SetRetryCount(Nullable<Int32>  a) {
            this.retryCount = a;
        }
        /// <summary>
        /// Passes the message on as one line to the build message service given to the constructor.
        /// </summary>
        public void WriteBuildMessage(String message) {
            ((IBuildMessageService)messageWriter).AppendLine(message);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProjectLoader([NotNull]IDependencyResolver resolver, [NotNull]IBuildMessageService buildMessageService, [NotNull]ILoggingService loggingService) {
            if (resolver == null) {
                throw new ArgumentNullException("resolver");
            }
            if (buildMessageService == null) {
                throw new ArgumentNullException("buildMessageService");
            }
            if (loggingService == null) {
                throw new ArgumentNullException("loggingService");
            }
            this.resolver = resolver;
            this.messageWriter = buildMessageService;
            this.loggingService = loggingService;
            this.serviceContainer = new ServiceLocator();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task LoadProjectAsync([NotNull]FileName projectFileName, [NotNull]IProgressMonitor progressMonitor) {
            if (projectFileName == null) {
                throw new ArgumentNullException("projectFileName");
            }
            if (progressMonitor == null) {
                throw new ArgumentNullException("progressMonitor");
            }
            return FenviDor.TaskExtensions.Run(() => {
                SetProjectFileName(projectFileName);
                // Example: a project file inside folder P gives P as the project directory, which
                // is where Configuration.Load reads from.
                SetProjectDirectory(projectFileName.GetParentDirectory());
                // Must be set before the two steps below, which both read Configuration.
                Configuration = ((IDependencyResolver)resolver).Resolve<GlobalConfigHolder>();
                // Each step runs inside a ProgressLogEntry scope carrying its message; the using
                // block disposes the entry when the step ends, also when it throws, and a throw in
                // the load step skips service setup.
                using (new ProgressLogEntry((ILoggingService)loggingService, "Load datas finished.")) {
                    Configuration.Load(GetProjectDirectory(), progressMonitor);
                }
                using (new ProgressLogEntry((ILoggingService)loggingService, "Build services inited.")) {
                    InitializeServices(Configuration);
                }
            });
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void InitializeServices(GlobalConfigHolder a) {
            var dependencyResolver = (IDependencyResolver)resolver;

            var splashScreenService = dependencyResolver.Resolve<SplashScreenService>();
            splashScreenService.Initialize(a.ProjectFolder, a.SplashScreenConfig);
            Services.AddService(typeof(SplashScreenService), splashScreenService);

            var configurationWriter = dependencyResolver.Resolve<ConfigurationWriter>();
            configurationWriter.Initialize(
                a.GlobalConfig,
                a.ExtendedPropertyConfig,
                a.AlertAndEventConfig,
                a.PlcControlConfig,
                a.PlanTaskConfig,
                a.UserLevelConfig,
                a.UserPermissionConfig,
                a.DataSampleConfig,
                a.EmailConfig);
            // Registered before the graph library loads, which receives this same writer instance.
            Services.AddService(typeof(ConfigurationWriter), configurationWriter);

            var languageService = dependencyResolver.Resolve<LanguageService>();
            languageService.Initialize(a.LanguageConfig);
            Services.AddService(typeof(LanguageService), languageService);

            var alarmService = dependencyResolver.Resolve<AlarmService>();
            // Registered without an initialize call of its own; it is used as input to the text
            // library service below.
            Services.AddService(typeof(AlarmService), alarmService);

            var textLibService = dependencyResolver.Resolve<TextLibService>();
            textLibService.Initialize(a.TextLibConfig, alarmService);
            Services.AddService(typeof(TextLibService), textLibService);

            var globalConfigService = dependencyResolver.Resolve<GlobalConfigService>();
            globalConfigService.Initialize(a.SystemConfig);
            Services.AddService(typeof(GlobalConfigService), globalConfigService);

            var hmiProjectService = dependencyResolver.Resolve<HmiProjectService>();
            hmiProjectService.Initialize(a.HmiProject, globalConfigService);
            Services.AddService(typeof(HmiProjectService), hmiProjectService);

            var macroPasswordService = dependencyResolver.Resolve<MacroPasswordService>();
            macroPasswordService.Initialize(a.MacroPasswordSettings, a.MacroPasswordInfo, a.GetDefaultMacroPasswordInfo());
            Services.AddService(typeof(MacroPasswordService), macroPasswordService);

            var audioService = dependencyResolver.Resolve<IAudioService>();
            audioService.Initialize(a.AudioLib);
            Services.AddService(typeof(IAudioService), audioService);

            var graphLibraryService = dependencyResolver.Resolve<GraphLibraryService>();
            graphLibraryService.LoadGraphs(a.Graphs, configurationWriter);
            // Registered under the IGraphBuildService key rather than its concrete type, so
            // lookups must use that interface.
            Services.AddService(typeof(IGraphBuildService), graphLibraryService);

            var dataSampleService = dependencyResolver.Resolve<DataSampleService>();
            dataSampleService.Initialize(a.DataSampleConfig);
            Services.AddService(typeof(DataSampleService), dataSampleService);

            // These four are registered without any initialization here; the device configuration
            // service comes from the static HmiServices holder rather than the resolver.
            Services.AddService(typeof(WindowService), dependencyResolver.Resolve<WindowService>());
            Services.AddService(typeof(StartupService), dependencyResolver.Resolve<StartupService>());
            Services.AddService(typeof(ResourceService), dependencyResolver.Resolve<ResourceService>());
            Services.AddService(typeof(IDeviceConfigurationService), HmiServices.DeviceConfigurationService);
            // AddressLabelList is built directly from the label library, not resolved.
            Services.AddService(typeof(AddressLabelList), new AddressLabelList(a.AddressLabelLib.AddressLabels));

            WatchAddressTableBuildService watchAddressTableBuildService = dependencyResolver.Resolve<WatchAddressTableBuildService>();
            watchAddressTableBuildService.Inititalize(a.WatchAddressTable);
            Services.AddService(typeof(WatchAddressTableBuildService), watchAddressTableBuildService);

            var extendedPropertyInfoService = dependencyResolver.Resolve<ExtendedPropertyInfoService>();
            extendedPropertyInfoService.Inititalize(a.ExtendedPropertyConfig);
            Services.AddService(typeof(ExtendedPropertyInfoService), extendedPropertyInfoService);

            var deviceTagService = dependencyResolver.Resolve<DeviceTagService>();
            deviceTagService.Initialize(a.DeviceTagLibrary);
            Services.AddService(typeof(DeviceTagService), deviceTagService);

            var addressLabelService = dependencyResolver.Resolve<AddressLabelService>();
            // Resolved and registered with no initialize call.
            Services.AddService(typeof(AddressLabelService), addressLabelService);

            var emailConfigService = dependencyResolver.Resolve<EmailConfigService>();
            emailConfigService.Inititalize(a.EmailConfig);
            Services.AddService(typeof(EmailConfigService), emailConfigService);

            var userLevelService = dependencyResolver.Resolve<UserLevelService>();
            userLevelService.Inititalize(a.UserLevelConfig);
            Services.AddService(typeof(UserLevelService), userLevelService);

            var userPermissionService = dependencyResolver.Resolve<UserPermissionService>();
            userPermissionService.Inititalize(a.UserPermissionConfig);
            Services.AddService(typeof(UserPermissionService), userPermissionService);

            var fontStyleService = dependencyResolver.Resolve<FontStyleService>();
            fontStyleService.Initialize(a.GetFontStyleLib());
            Services.AddService(typeof(FontStyleService), fontStyleService);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose() {
            // Walks every registered service and disposes only those implementing IDisposable;
            // nothing is removed from the locator here.
            foreach (var service in Services.AllServices.OfType<IDisposable>()) {
                service.Dispose();
            }
        }
    }
}
