/*
 * Loads an HMI project from its project file on a background task and turns the project data into
 * a container of ready-to-use services. LoadProjectAsync records the file and its parent folder,
 * resolves a LabelStorage, reads all project data from that folder with progress reporting, then
 * passes the storage to LoadBuildServicesData. That method resolves each service, feeds it the
 * matching models from the storage and registers it in the shared ServiceContainer under its own
 * type. Callers should await the returned task before reading Services or ProjectContext; Dispose
 * later releases the registered services that implement IDisposable.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BuildIdServices;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Configurations;
using FenviDor.Build.WatchAddressTable;
using FenviDor.Hmi.Services;

namespace HmiStartup
{
	/// <summary>
	/// Serves as the BuildContext for the loaded project and owns the services it registers.
	/// </summary>
	internal class HmiProjectLoader : BuildContext, IDisposable
	{
		/// <summary>
		/// Supplies the LabelStorage and almost every service instance registered during loading.
		/// </summary>
		private readonly IDependencyResolver _resolver;
		private readonly IBuildMessageService _buildMessageService;
		private readonly ILoggingService _loggingService;

		public ServiceContainer Services { get { return _Services; } }
		
		/// <summary>
		/// Filled only by LoadBuildServicesData; it stays empty until the load task reaches that
		/// step.
		/// </summary>
		private readonly ServiceContainer _Services = new ServiceContainer();

		/// <summary>
		/// Set inside the load task, so it is null until that task has started running.
		/// </summary>
		private FileName _ProjectFilename;
		public FileName GetProjectFileName()
		{
			return _ProjectFilename;
		}

		private void SetProjectFileName(FileName value)
		{
			_ProjectFilename = value;
		}

		private DirectoryName _BaseDir;
		public DirectoryName GetProjectDirectory()
		{
			return _BaseDir;
		}

		private void SetProjectDirectory(DirectoryName value)
		{
			_BaseDir = value;
		}

		/// <summary>
		/// Marked NotNull but only assigned inside the load task, so reading it before the task
		/// completes can yield null.
		/// </summary>
		[NotNull]
		public LabelStorage ProjectContext { get; private set; }

		/// <summary>
		/// Forwards a single line of text to the build message service.
		/// </summary>
		public void AppendBuildMessage(string view)
		{
			this._buildMessageService.AppendLine(view);
		}

		/// <summary>
		/// Each dependency is checked eagerly and a null one throws ArgumentNullException naming
		/// it.
		/// </summary>
		public HmiProjectLoader(
			[NotNull] IDependencyResolver resolver,
			[NotNull] IBuildMessageService buildMessageService,
			[NotNull] ILoggingService loggingService)
		{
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
			this._loggingService = loggingService;
			this._buildMessageService = buildMessageService;
		}

		/// <summary>
		/// Arguments are validated before the task is created, so a null argument throws at the
		/// call site rather than faulting the returned task.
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
			// All loading work runs inside this delegate, and the task from Run() is returned to
			// the caller.
			return new Action(delegate
			{
				SetProjectFileName(projectFileName);
				// The project directory is the file's parent, so for a file inside folder D, all
				// data is read from D.
				SetProjectDirectory(projectFileName.GetParentDirectory());
				ProjectContext = _resolver.Resolve<LabelStorage>();
				// Reading and service setup sit in separate timed scopes, each with its own
				// message, so the two phases are logged apart.
				using (new TimedLogScope(_loggingService, "Load datas finished."))
				{
					ProjectContext.ReadAll(GetProjectDirectory(), progressMonitor);
				}
				using (new TimedLogScope(_loggingService, "Build services inited."))
				{
					LoadBuildServicesData(ProjectContext);
				}
			}).Run();
		}

		/// <summary>
		/// Order matters: some services take earlier ones as input, so moving a block above the
		/// service it uses would pass in an unloaded instance.
		/// </summary>
		private void LoadBuildServicesData(LabelStorage provider)
		{
			// 启动窗口
			SplashScreenService splashScreenConfigLoader = _resolver.Resolve<SplashScreenService>();
			splashScreenConfigLoader.LoadSplashScreen(provider.BaseDir, provider.SplashScreenConfigModel);
			Services.AddService(typeof(SplashScreenService), splashScreenConfigLoader);

			// 全局配置
			GlobalConfigService configLoader = _resolver.Resolve<GlobalConfigService>();
			// Loaded this early because DeviceService later receives this instance.
			configLoader.LoadGlobalConfig(provider.GlobalConfigModel, provider.ExtendedPropertyModel, provider.AlertAndEventConfigModel, provider.PLCControlConfigModel, provider.PlanTaskConfigModel, provider.UserLevelModel, provider.UserPermissionConfigModel, provider.DataSampleConfigModel, provider.EmailConfigModel);
			Services.AddService(typeof(GlobalConfigService), configLoader);

			// 语言配置
			LanguageConfigService projectLanguageChangeService = _resolver.Resolve<LanguageConfigService>();
			projectLanguageChangeService.LoadLanguageConfig(provider.LanguageConfigModel);
			Services.AddService(typeof(LanguageConfigService), projectLanguageChangeService);

			// Registered without its own load call; the same instance is handed to the text
			// library loader below.
			ExtendedPropertyService extendedPropertyLoader = _resolver.Resolve<ExtendedPropertyService>();
			Services.AddService(typeof(ExtendedPropertyService), extendedPropertyLoader);

			TextLibService textLibLoader = _resolver.Resolve<TextLibService>();
			textLibLoader.LoadTextLib(provider.TextLibConfigModel, extendedPropertyLoader);
			Services.AddService(typeof(TextLibService), textLibLoader);

			AddressLabelService addressLabelLoader = _resolver.Resolve<AddressLabelService>();
			addressLabelLoader.LoadAddressLabels(provider.DeviceModel);
			Services.AddService(typeof(AddressLabelService), addressLabelLoader);

			HmiProjectService hmiProjectLoader = _resolver.Resolve<HmiProjectService>();
			// Relies on the address labels loaded just above.
			hmiProjectLoader.LoadProject(provider.HmiProjectModel, addressLabelLoader);
			Services.AddService(typeof(HmiProjectService), hmiProjectLoader);

			MacroServices.MacroBuildService macroPasswordLoader = _resolver.Resolve<MacroServices.MacroBuildService>();
			macroPasswordLoader.LoadMacros(provider.Macros, provider.MacroPasswordInfos, provider.GetMacroPasswordBackup());
			Services.AddService(typeof(MacroServices.MacroBuildService), macroPasswordLoader);

			DeviceTagService audioLibLoader = _resolver.Resolve<DeviceTagService>();
			audioLibLoader.LoadAudioLib(provider.AudioLibModel);
			Services.AddService(typeof(DeviceTagService), audioLibLoader);

			DeviceService deviceLoader = _resolver.Resolve<DeviceService>();
			// Takes the global config service loaded earlier as an input.
			deviceLoader.LoadDevices(provider.Devices, configLoader);
			Services.AddService(typeof(DeviceService), deviceLoader);

			// 数据取样
			DataSampleService dataSampleLibraryFileLoader = _resolver.Resolve<DataSampleService>();
			dataSampleLibraryFileLoader.LoadDataSampleConfig(provider.DataSampleConfigModel);
			Services.AddService(typeof(DataSampleService), dataSampleLibraryFileLoader);

			// These services are registered exactly as resolved, with no load step.
			Services.AddService(typeof(PictureBuildIdService), _resolver.Resolve<PictureBuildIdService>());
			Services.AddService(typeof(SecretCodeService), _resolver.Resolve<SecretCodeService>());
			Services.AddService(typeof(IllustrationService), _resolver.Resolve<IllustrationService>());
			// Comes from the static HmiServices rather than from the resolver.
			Services.AddService(typeof(IDeviceConfigurationService), HmiServices.DeviceConfigurationService);
			// A new list is built from the address-label library model and registered directly.
			Services.AddService(typeof(AddressLabelList), new AddressLabelList(provider.AddressLabelLibModel.AddressLabels));

			// 监视地址表
			WatchAddressTableBuildService watchAddressTableLoader = _resolver.Resolve<WatchAddressTableBuildService>();
			watchAddressTableLoader.Inititalize(provider.WatchAddressTableModel);
			Services.AddService(typeof(WatchAddressTableBuildService), watchAddressTableLoader);

			// 扩展属性
			ExtendedPropertyInfoService extendedPropertyInfo = _resolver.Resolve<ExtendedPropertyInfoService>();
			extendedPropertyInfo.Inititalize(provider.ExtendedPropertyModel);
			Services.AddService(typeof(ExtendedPropertyInfoService), extendedPropertyInfo);

			DeviceTagLibraryService deviceTagLibraryLoader = _resolver.Resolve<DeviceTagLibraryService>();
			deviceTagLibraryLoader.LoadDeviceTagLibrary(provider.DeviceTagLibraryData);
			Services.AddService(typeof(DeviceTagLibraryService), deviceTagLibraryLoader);

			// 邮箱配置
			EmailConfigService emailConfigLoader = _resolver.Resolve<EmailConfigService>();
			emailConfigLoader.Inititalize(provider.EmailConfigModel);
			Services.AddService(typeof(EmailConfigService), emailConfigLoader);

			// 用户管理
			UserLevelService userManagementLoader = _resolver.Resolve<UserLevelService>();
			userManagementLoader.Inititalize(provider.UserLevelModel);
			Services.AddService(typeof(UserLevelService), userManagementLoader);

			// 用户权限
			UserPermissionService userPermissionLoader = _resolver.Resolve<UserPermissionService>();
			userPermissionLoader.Inititalize(provider.UserPermissionConfigModel);
			Services.AddService(typeof(UserPermissionService), userPermissionLoader);
		}

		public void Dispose()
		{
			// Disposes every registered service that implements IDisposable, including ones not
			// created by this loader.
			foreach (IDisposable serivce in this.Services.AllServices.OfType<IDisposable>())
			{
				serivce.Dispose();
			}
		}
	}
}
