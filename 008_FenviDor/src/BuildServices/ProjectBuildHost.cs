/*
 * Loads a project from disk and sets up the build services that later build steps look up.
 * BuildProjectAsync records the project file and its directory, resolves a ProjectModel and loads
 * it. It then calls InitServices, which resolves each service from the dependency resolver,
 * initializes it with slices of the loaded model and registers it in the host's ServiceContainer
 * under its type. Dispose disposes whatever registered services implement IDisposable, so the host
 * owns the lifetime of everything it registered.
 */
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
using BindingSourceModels;
using BuildContextModels;
using FontAtlas;
using TextLibraryServices;
using bJyFgcnmSU2vYKVZhF;
using ftsLqTAmYUs8yy5GPtA;
using ooOLeUHsjNlVX1K1ty;
using kW7Hfgt6gfXoVY0EOJ;
using xMLES1KhmiiUQpmI2tQ;
using hIPOWuKpKIapHr6SGqe;
using GiD0tb6jVxF0MkovXBR;
using Xm0EJ4ijn6q2i2Om0Nr;
using u7A578ntHykBd1ruxHm;
using gw5Gf0swvJ26hWjlcNR;
using patlsa6SRsRtxZ7tWb8;
using nwU4VBKQGGsm9OlYvwe;
using Yp9tHCAwDpjpSgb6h1J;
using gYcSpWAZFbsGPZI7Kx3;
using Tbkjp53CCmrT485YmUa;
using hZKKV3sbVQyjiPaE3hi;
using a2VRiusAs9exjMhuq2j;
using agVN4OiNha9yUugW55A;

namespace BuildServices
{
	/// <summary>
	/// Acts as the build context for one project build, holding the loaded model and the services
	/// registered for it.
	/// </summary>
	internal class ProjectBuildHost : BuildContext, IDisposable
	{
		/// <summary>
		/// Source of the project model and of most service instances created during InitServices.
		/// </summary>
		[NotNull]
		private readonly IDependencyResolver resolver;
		[NotNull]
		private readonly IBuildMessageService buildMessageService;
		[NotNull]
		private readonly ILoggingService loggingService;
		/// <summary>
		/// The service container.
		/// </summary>
		public ServiceContainer Services { get { return services; } }
		/// <summary>
		/// Filled only by InitServices; each service type is registered under one key.
		/// </summary>
		[NotNull]
		private readonly ServiceContainer services = new ServiceContainer();
		/// <summary>
		/// Gets the file of the project being built.
		/// </summary>
		public FileName ProjectFileName { get; private set; }
		/// <summary>
		/// Gets the directory of the project being built.
		/// </summary>
		public DirectoryName ProjectDirectory { get; private set; }
		[NotNull]
		public ProjectModel ProjectModel { get; private set; }
		/// <summary>
		/// The host only stores this value; it does not read it anywhere else.
		/// </summary>
		private int? activeBuildId;
		public int? ActiveBuildId { get { return activeBuildId; } set { activeBuildId = value; } }
		/// <summary>
		/// All three dependencies are required, and a null argument fails fast here rather than
		/// later inside the build task.
		/// </summary>
		public ProjectBuildHost([NotNull] IDependencyResolver resolver, [NotNull] IBuildMessageService buildMessageService, [NotNull] ILoggingService loggingService)
		{
			if (resolver == null)
				throw new ArgumentNullException("resolver");
			if (buildMessageService == null)
				throw new ArgumentNullException("buildMessageService");
			if (loggingService == null)
				throw new ArgumentNullException("loggingService");
			this.resolver = resolver;
			this.buildMessageService = buildMessageService;
			this.loggingService = loggingService;
		}
		/// <summary>
		/// Forwards the text as one line to the build message service.
		/// </summary>
		public void AppendBuildMessage(string text)
		{
			buildMessageService.AppendLine(text);
		}
		/// <summary>
		/// Arguments are checked before the task is created, so a null argument throws to the
		/// caller at once instead of surfacing as a faulted task.
		/// </summary>
		public Task BuildProjectAsync([NotNull] FileName projectFileName, [NotNull] IProgressMonitor progressMonitor)
		{
			if (projectFileName == null)
				throw new ArgumentNullException("projectFileName");
			if (progressMonitor == null)
				throw new ArgumentNullException("progressMonitor");
			// ProjectFileName, ProjectDirectory and ProjectModel are assigned inside this
			// delegate, so callers should await the returned task before reading them or using
			// Services.
			return FenviDor.TaskExtensions.Run(() =>
			{
				ProjectFileName = projectFileName;
				// The project directory is the parent of the project file. For example, a project
				// file at C:\Work\Demo\Demo.proj gives C:\Work\Demo as the directory that is
				// loaded.
				ProjectDirectory = projectFileName.GetParentDirectory();
				ProjectModel = resolver.Resolve<ProjectModel>();
				// The timer is scoped by using, so its disposal marks the end of the timed load
				// step and takes the message as its label.
				using (new ElapsedTimer(loggingService, "Load datas finished."))
				{
					ProjectModel.Load(ProjectDirectory, progressMonitor);
				}
				// Services are set up only after Load has returned, because each one is
				// initialized from data on the loaded model.
				using (new ElapsedTimer(loggingService, "Build services inited."))
				{
					InitServices(ProjectModel);
				}
			});
		}
		/// <summary>
		/// The order of steps matters where one service is passed to another's Initialize. The text
		/// recorder is registered before TextLibraryService uses it, the directed graph service is
		/// set up before EventExecutionService and AlertAndEventBuildService before
		/// ScreenBuildService.
		/// </summary>
		private void InitServices([NotNull] ProjectModel project)
		{
			SplashScreenConfigService splashScreenConfigService = resolver.Resolve<SplashScreenConfigService>();
			splashScreenConfigService.Initialize(project.Windows, project.SplashScreenConfig);
			services.AddService(typeof(SplashScreenConfigService), splashScreenConfigService);
			AlertAndEventBuildService alertAndEventBuildService = resolver.Resolve<AlertAndEventBuildService>();
			// The alert and event service gets many parts of the model at once, including the
			// global, PLC, user, sampling and email configuration.
			alertAndEventBuildService.Inititalize(project.GlobalConfig, project.ExtendedPropertyModel, project.AlertAndEventConfigModel, project.PLCControlConfigModel, project.PlanTaskConfigModel, project.UserLevelConfigModel, project.UserPermissionConfigModel, project.DataSampleConfigModel, project.EmailConfigModel);
			services.AddService(typeof(AlertAndEventBuildService), alertAndEventBuildService);
			LanguageLibConfigService languageLibConfigService = resolver.Resolve<LanguageLibConfigService>();
			languageLibConfigService.Initialize(project.LanguageConfigModel);
			services.AddService(typeof(LanguageLibConfigService), languageLibConfigService);
			// The text recorder is resolved and registered without its own initialization step,
			// then handed to the text library service.
			ITextRecoderService textRecoderService = resolver.Resolve<ITextRecoderService>();
			services.AddService(typeof(ITextRecoderService), textRecoderService);
			TextLibraryService textLibraryService = resolver.Resolve<TextLibraryService>();
			textLibraryService.Initialize(project.TextLibConfig, textRecoderService);
			services.AddService(typeof(TextLibraryService), textLibraryService);
			DirectedGraphBuildService directedGraphBuildService = resolver.Resolve<DirectedGraphBuildService>();
			directedGraphBuildService.Initialize(project.DirectedGraph);
			services.AddService(typeof(DirectedGraphBuildService), directedGraphBuildService);
			EventExecutionService eventExecutionService = resolver.Resolve<EventExecutionService>();
			// EventExecutionService receives the already initialized graph service instance, not a
			// fresh one from the resolver.
			eventExecutionService.Initialize(project.HMIProject, directedGraphBuildService);
			services.AddService(typeof(EventExecutionService), eventExecutionService);
			MacroPasswordService macroPasswordService = resolver.Resolve<MacroPasswordService>();
			macroPasswordService.Inititalize(project.Macro, project.SecurityPasswordModel, project.CalibratePasswordModel);
			services.AddService(typeof(MacroPasswordService), macroPasswordService);
			AudioLibService audioLibService = resolver.Resolve<AudioLibService>();
			audioLibService.Inititalize(project.AudioLibModel);
			services.AddService(typeof(AudioLibService), audioLibService);
			ScreenBuildService screenBuildService = resolver.Resolve<ScreenBuildService>();
			// Screens are built against the same alert and event service registered above.
			screenBuildService.Initialize(project.Screens, alertAndEventBuildService);
			services.AddService(typeof(ScreenBuildService), screenBuildService);
			DataSampleConfigurationService dataSampleConfigurationService = resolver.Resolve<DataSampleConfigurationService>();
			dataSampleConfigurationService.Inititalize(project.DataSampleConfigModel);
			services.AddService(typeof(DataSampleConfigurationService), dataSampleConfigurationService);
			// These services are registered as resolved, with no initialization from the project
			// model.
			services.AddService(typeof(ImageLibService), resolver.Resolve<ImageLibService>());
			services.AddService(typeof(FontAtlasBuilder), resolver.Resolve<FontAtlasBuilder>());
			services.AddService(typeof(FontGlyphService), resolver.Resolve<FontGlyphService>());
			// This instance comes from the static HmiServices rather than the resolver, so it is
			// shared beyond this host, yet Dispose will still dispose it if it implements
			// IDisposable.
			services.AddService(typeof(DeviceConfigurationService), HmiServices.DeviceConfigurationService);
			// AddressLabelService is constructed directly from the project's address label list
			// instead of being resolved.
			services.AddService(typeof(AddressLabelService), new AddressLabelService(project.AddressLabel.AddressLabels));
			WatchAddressTableBuildService watchAddressTableBuildService = resolver.Resolve<WatchAddressTableBuildService>();
			watchAddressTableBuildService.Inititalize(project.WatchAddressTableModel);
			services.AddService(typeof(WatchAddressTableBuildService), watchAddressTableBuildService);
			ExtendedPropertyInfoService extendedPropertyInfoService = resolver.Resolve<ExtendedPropertyInfoService>();
			extendedPropertyInfoService.Inititalize(project.ExtendedPropertyModel);
			services.AddService(typeof(ExtendedPropertyInfoService), extendedPropertyInfoService);
			DeviceTagLibConfigService deviceTagLibConfigService = resolver.Resolve<DeviceTagLibConfigService>();
			deviceTagLibConfigService.Inititalize(project.DeviceTagLibraryData);
			services.AddService(typeof(DeviceTagLibConfigService), deviceTagLibConfigService);
			services.AddService(typeof(AddressMemoryService), resolver.Resolve<AddressMemoryService>());
			EmailConfigService emailConfigService = resolver.Resolve<EmailConfigService>();
			emailConfigService.Inititalize(project.EmailConfigModel);
			services.AddService(typeof(EmailConfigService), emailConfigService);
			UserLevelService userLevelService = resolver.Resolve<UserLevelService>();
			userLevelService.Inititalize(project.UserLevelConfigModel);
			services.AddService(typeof(UserLevelService), userLevelService);
			UserPermissionService userPermissionService = resolver.Resolve<UserPermissionService>();
			userPermissionService.Inititalize(project.UserPermissionConfigModel);
			services.AddService(typeof(UserPermissionService), userPermissionService);
			FontLibConfigService fontLibConfigService = resolver.Resolve<FontLibConfigService>();
			fontLibConfigService.Inititalize(project.FontStyleLibraryData);
			services.AddService(typeof(FontLibConfigService), fontLibConfigService);
		}
		/// <summary>
		/// Disposal covers only the registered services; the resolver and the message and logging
		/// services are not disposed here.
		/// </summary>
		public void Dispose()
		{
			// OfType skips every registered service that does not implement IDisposable.
			foreach (IDisposable allService in services.AllServices.OfType<IDisposable>())
			{
				allService.Dispose();
			}
		}
	}
}
