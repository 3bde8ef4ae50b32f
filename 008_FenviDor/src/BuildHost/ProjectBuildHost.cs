/*
 * Loads an HMI project for a build and registers the services the build needs. LoadProjectAsync
 * runs a task that records the project file and its folder, resolves a ProjectContext, initialises
 * it from that folder, and then calls InitServices. InitServices resolves each service from the
 * dependency resolver, feeds it its slice of the loaded context, and adds it to the Services
 * container keyed by its type. The loading steps must finish before the project paths,
 * ProjectContext or Services hold data. Dispose releases every registered service that implements
 * IDisposable.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BuildContexts;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Configurations;
using FenviDor.Build.WatchAddressTable;
using FenviDor.Hmi.Services;
using GraphLibrary.Services;

namespace BuildHost
{
    internal partial class ProjectBuildHost : IBuildContext, IDisposable
    {
        private readonly IDependencyResolver resolver;
        private readonly IBuildMessageService buildMessageService;
        private readonly ILoggingService loggingService;
        /// <summary>
        /// Assigned only inside the LoadProjectAsync task, so it stays null until a load has run
        /// that far.
        /// </summary>
        private FileName projectFileName;
        /// <summary>
        /// Derived from the project file's parent folder, and passed to ProjectContext.InitAsync as
        /// the folder to load from.
        /// </summary>
        private DirectoryName projectDirectory;

        /// <summary>
        /// Created with the host and filled only by InitServices, so it is empty until a load
        /// completes.
        /// </summary>
        public ServiceContainer Services { get; } = new ServiceContainer();

        public FileName GetProjectFileName()
        {
            return projectFileName;
        }

        private void SetProjectFileName(FileName value)
        {
            projectFileName = value;
        }

        public DirectoryName GetProjectDirectory()
        {
            return projectDirectory;
        }

        private void SetProjectDirectory(DirectoryName value)
        {
            projectDirectory = value;
        }

        [NotNull]
        public ProjectContext ProjectContext { get; private set; }

        /// <summary>
        /// Writes one line of build output through the message service given to the constructor.
        /// </summary>
        public void LogMessage(string str)
        {
            ((IBuildMessageService)buildMessageService).AppendLine(str);
        }

        public ProjectBuildHost(
            [NotNull] IDependencyResolver resolver,
            [NotNull] IBuildMessageService buildMessageService,
            [NotNull] ILoggingService loggingService)
        {
            // Each dependency is checked up front, so a null fails at construction rather than
            // later inside the load task.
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

            this.resolver = resolver;
            this.buildMessageService = buildMessageService;
            this.loggingService = loggingService;
        }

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

            // Returns the task from FenviDor.TaskExtensions.Run, so the argument checks above
            // throw at once to the caller while load failures surface through the returned task.
            return FenviDor.TaskExtensions.Run(
                delegate
                     {
                         SetProjectFileName(projectFileName);
                         // The directory must be set before InitAsync below, which reads it back
                         // through GetProjectDirectory.
                         SetProjectDirectory(projectFileName.GetParentDirectory());
                         ProjectContext = resolver.Resolve<ProjectContext>();
                         using (new LogMessage(loggingService, "Load datas finished."))
                         {
                             // Blocks inside the task body until the context has loaded; GetResult
                             // rethrows the original exception, not an AggregateException. Each
                             // phase runs inside a using scope with a LogMessage object carrying
                             // its message.
                             ProjectContext.InitAsync(GetProjectDirectory(), progressMonitor).GetAwaiter().GetResult();
                         }
                         using (new LogMessage(loggingService, "Build services inited."))
                         {
                             // Runs only after InitAsync, because every service below is fed data
                             // that InitAsync loads into the context.
                             InitServices(ProjectContext);
                         }
                     });
        }

        /// <summary>
        /// Registers each service under its concrete type. Some services are passed others that are
        /// resolved earlier, so reordering can hand a service an object that is not yet set up.
        /// </summary>
        private void InitServices(ProjectContext context)
        {
            var splashScreenService = resolver.Resolve<SplashScreenService>();
            splashScreenService.SetSplashScreenConfig(context.ProjectDirectory, context.SplashScreenConfig);
            Services.AddService(typeof(SplashScreenService), splashScreenService);

            var globalConfigService = resolver.Resolve<GlobalConfigService>();
            globalConfigService.Initialize(
                context.GlobalConfig,
                context.ExtendedProperty,
                context.AlertAndEventConfig,
                context.PlcControlConfig,
                context.PlanTaskConfig,
                context.UserLevelConfig,
                context.UserPermissionConfig,
                context.DataSampleConfig,
                context.EmailConfig);
            Services.AddService(typeof(GlobalConfigService), globalConfigService);

            var languageConfigService = resolver.Resolve<LanguageConfigService>();
            languageConfigService.SetLanguageConfig(context.LanguageConfig);
            Services.AddService(typeof(LanguageConfigService), languageConfigService);

            // Resolved and registered without extra setup, because TextLibService needs it next.
            var conversionOptions = resolver.Resolve<ConversionOptions>();
            Services.AddService(typeof(ConversionOptions), conversionOptions);

            var textLibService = resolver.Resolve<TextLibService>();
            textLibService.Initialize(context.TextLibConfig, conversionOptions);
            Services.AddService(typeof(TextLibService), textLibService);

            var userPermissionService = resolver.Resolve<UserPermissionService>();
            userPermissionService.SetUserPasswordConfigModel(context.UserPasswordConfigModel);
            Services.AddService(typeof(UserPermissionService), userPermissionService);

            var userLevelService = resolver.Resolve<UserLevelService>();
            // Takes the permission service initialised just above, so that service must come
            // first.
            userLevelService.Initialize(context.HmiProjectModel, userPermissionService);
            Services.AddService(typeof(UserLevelService), userLevelService);

            var macroService = resolver.Resolve<MacroService>();
            macroService.Initialize(context.ObjectInfosMsg, context.MacroPasswordInfo);
            Services.AddService(typeof(MacroService), macroService);

            var dataSampleService = resolver.Resolve<DataSampleService>();
            dataSampleService.LoadAudioLib(context.AudioLib);
            Services.AddService(typeof(DataSampleService), dataSampleService);

            var graphLibraryService = resolver.Resolve<GraphLibraryService>();
            // Takes the global config service initialised earlier in this method.
            graphLibraryService.Load(context.GraphLibraries, globalConfigService);
            Services.AddService(typeof(GraphLibraryService), graphLibraryService);

            var dataSampleBinding = resolver.Resolve<DataSampleBinding>();
            dataSampleBinding.SetDataSampleConfig(context.DataSampleConfig);
            Services.AddService(typeof(DataSampleBinding), dataSampleBinding);

            // These three are registered as resolved, with no data from the context.
            Services.AddService(typeof(PlanTaskService), resolver.Resolve<PlanTaskService>());
            Services.AddService(typeof(DeviceConfigService), resolver.Resolve<DeviceConfigService>());
            Services.AddService(typeof(EmailConfigService2), resolver.Resolve<EmailConfigService2>());
            // Uses the shared instance from HmiServices rather than the resolver.
            Services.AddService(typeof(DeviceConfigurationService), HmiServices.DeviceConfigurationService);
            // Built directly from the address label list in the context instead of being resolved.
            Services.AddService(typeof(AddressLabelLibService), new AddressLabelLibService(context.AddressLabelLib.AddressLabels));

            var watchAddressTableBuildService = resolver.Resolve<WatchAddressTableBuildService>();
            watchAddressTableBuildService.Inititalize(context.WatchAddressTable);
            Services.AddService(typeof(WatchAddressTableBuildService), watchAddressTableBuildService);

            var extendedPropertyInfoService = resolver.Resolve<ExtendedPropertyInfoService>();
            extendedPropertyInfoService.Inititalize(context.ExtendedProperty);
            Services.AddService(typeof(ExtendedPropertyInfoService), extendedPropertyInfoService);

            var deviceTagLibraryService = resolver.Resolve<DeviceTagLibraryService>();
            deviceTagLibraryService.SetDeviceTagLibrary(context.DeviceTagLibrary);
            Services.AddService(typeof(DeviceTagLibraryService), deviceTagLibraryService);

            var emailConfigService = resolver.Resolve<EmailConfigService>();
            emailConfigService.Inititalize(context.EmailConfig);
            Services.AddService(typeof(EmailConfigService), emailConfigService);
        }

        public void Dispose()
        {
            // Disposes every registered instance that implements IDisposable, including the shared
            // one taken from HmiServices, in the container's enumeration order.
            foreach (IDisposable disposable in Services.AllServices.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
        }
    }
}
