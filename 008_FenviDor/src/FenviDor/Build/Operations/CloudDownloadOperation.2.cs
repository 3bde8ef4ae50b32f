/*
 * Runs a build-then-download workflow for the current project: CloudDownload checks the build
 * mode, clears old output, activates the output pad and then runs CompileProject inside a wait
 * dialog. CompileProject chains GUI start, build, a post-build step and package creation, stopping
 * at the first step that reports failure through the shared error callback. When the observable
 * completes on the UI thread, the downloading flag is cleared and, only if every step succeeded,
 * ShowCloudDownloadDialogAsync gets the user logged in before opening the download dialog. The
 * constructor also loads the hardware index file and picks the entry for the current HMI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using AsyncStateMachines;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Account;
using FenviDor.Asynchronous;
using FenviDor.Build.Common.Operations;
using FenviDor.Build.Views.CloudDownLoad;
using FenviDor.Hmi;
using FenviDor.Hmi.Account;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Hmi.Models.Account;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Options;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.Workbench;

namespace FenviDor.Build.Operations
{
	/// <summary>
	/// Builds the current project and, once it has been built, shows the
	/// cloud download dialog after the user has logged in.
	/// </summary>
	public class CloudDownloadOperation : ICloudDownloadOperation
	{
		#region Variable || Property

		private readonly IBuildMessageService _buildMessageService;
		private readonly IDependencyResolver _dependencyResolver;
		private readonly IAsynchronousWaitDialog _asynchronousWaitDialog;
		private readonly IStringParser _stringParser;
		private readonly IMessageService _messageService;
		private readonly IHmiProductInformation _hmiProductInformation;
		private readonly ICultureOptions _cultureOptions;

		/// <summary>
		/// Root of the hwindex.cfg XML, loaded once in the constructor; GetIndexCfg searches its
		/// HWID children.
		/// </summary>
		private readonly XElement _hwIndexConfigs;
		private readonly string _binDirectory = @"..\Device\HMI\bin";

		/// <summary>
		/// Gets a Boolean value indicating whether a cloud download is in progress.
		/// </summary>
		public bool IsCloudDownloading { get; private set; }

		/// <summary>
		/// Entry of the hardware index whose ID matches the current HMI config; stays null when no
		/// HWID element matches.
		/// </summary>
		private HwIndexConfig _cfg = null;

		#endregion

		#region Public Function

		/// <summary>
		/// Initializes a new instance of the <see cref="CloudDownloadOperation"/>
		/// class.
		/// </summary>
		/// <param name="buildMessageService">
		/// A <see cref="IBuildMessageService"/> instance.
		/// </param>
		/// <param name="dependencyResolver">
		/// A <see cref="IDependencyResolver"/> instance.
		/// </param>
		/// <param name="asynchronousWaitDialog">
		/// A <see cref="IAsynchronousWaitDialog"/> instance.
		/// </param>
		/// <param name="stringParser">
		/// A <see cref="IStringParser"/> instance.
		/// </param>
		public CloudDownloadOperation(
			[NotNull] IBuildMessageService buildMessageService,
			[NotNull] IDependencyResolver dependencyResolver,
			[NotNull] IAsynchronousWaitDialog asynchronousWaitDialog,
			[NotNull] IStringParser stringParser,
			[NotNull] IMessageService messageService,
			[NotNull] IHmiProductInformation hmiProductInformation,
			[NotNull] ICultureOptions cultureOptions)
		{
			_buildMessageService = buildMessageService ??
								throw new ArgumentNullException("buildMessageService");
			_dependencyResolver = dependencyResolver ??
								throw new ArgumentNullException("dependencyResolver");
			_asynchronousWaitDialog = asynchronousWaitDialog ??
									throw new ArgumentNullException("asynchronousWaitDialog");
			_stringParser = stringParser ??
							throw new ArgumentNullException("stringParser");
			_messageService = messageService ??
							throw new ArgumentNullException("messageService");
			_hmiProductInformation = hmiProductInformation ??
									throw new ArgumentNullException("hmiProductInformation");
			_cultureOptions = cultureOptions ??
							throw new ArgumentNullException("cultureOptions");

			// The path is resolved against the application base directory, not the working
			// directory; XElement.Load throws if the file is missing, so construction fails.
			var binPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\bin\hwindex.cfg");
			_hwIndexConfigs = XElement.Load(binPath);

			// Must run after _hwIndexConfigs is loaded, since it reads its elements.
			GetIndexCfg();
		}

		private void GetIndexCfg()
		{
			var indexConfigs = _hwIndexConfigs.Elements("HWID");
			var hmiConfig = FenviDor.Project.FsProjectService.GetCurrentHMIInfo().HMIConfig;
			foreach (var indexCfg in indexConfigs)
			{
				// The loop does not break, so if two elements share the current ID, the later one
				// overwrites _cfg.
				if (HwIndexConfig.GetId(indexCfg) != hmiConfig.ID)
					continue;

				_cfg = (HwIndexConfig)HwIndexConfig.Load(indexCfg);
			}
		}

		/// <summary>
		/// Compiles the project file for the cloud download.
		/// </summary>
		/// <param name="projectFileName">
		/// A <see cref="FileName"/> instance.
		/// </param>
		public void CloudDownload(FileName projectFileName)
		{
			bool result = false;

			if (projectFileName == null)
				throw new ArgumentNullException("projectFileName");

			// For this OEM name the build mode state is set to false and the run goes on;
			// otherwise ResolveBuildMode decides, and false ends the call before any state
			// changes.
			if (Fs.ProductInformation.OemName == "307")
			{
				_dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
			}
			else if (!_dependencyResolver.Resolve<BuildCacheLoader>().ResolveBuildMode())
			{
				return;
			}

			// Runs before IsCloudDownloading is set, so an exception here leaves the flag false.
			_dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();

			// Cleared either in the output pad failure branch or in the completion callback, so it
			// spans the whole build and dialog run.
			IsCloudDownloading = true;
			_buildMessageService.Clear();

			// Ensure the output pad is visible before building so the error message could be shown.
			try
			{
				ProjectPacking.ProjectPacker.ActivateOutputPad(_buildMessageService);
			}
			catch (Exception)
			{
				// Resetting the flag before returning keeps later checks from seeing a download
				// that never started.
				_messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
				IsCloudDownloading = false;

				return;
			}

			_asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(
					_stringParser.Parse("${res:Build_BuildDialogTitle}"),
					progressMonitor =>
					{
						// Errors passed to errorCallback flow into the observable and are shown by
						// Subscribe through _messageService; ObserveOnUiThread makes the
						// completion handler run on the UI thread, where the dialogs open.
						ReactiveExtensions.CreateObservable<Error>(
								async (monitor, errorCallback) =>
								{
									// result is a captured local: this body writes it and the
									// completion handler reads it afterwards, so the dialog opens
									// only after a fully successful compile.
									result = await CompileProject(projectFileName, monitor, errorCallback);
								},
								progressMonitor)
							.ObserveOnUiThread()
							.Subscribe(_messageService, async () =>
							{
								IsCloudDownloading = false;

								if (result)
									await ShowCloudDownloadDialogAsync();
							});
					}, true);
		}

		#endregion

		private async Task<bool> CompileProject(FileName projectFileName, [NotNull] IProgressMonitor progressMonitor,
												 [NotNull] Action<Error> errorCallback)
		{
			// Each step reports its own errors and returns false, and the method stops at the
			// first false, so no later step runs after a failed one.
			if (!ProjectPacking.ProjectPacker.TryStartGui(errorCallback))
				return false;

			// The build gets a subtask weighted 0.8 of the monitor; the next step receives the
			// whole monitor.
			if (!await _dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, progressMonitor.CreateSubTask(0.8), errorCallback))
				return false;

			// Later steps work on the folder holding the project file, not on the file itself.
			var projectDirectory = projectFileName.GetParentDirectory();

			if (!await _dependencyResolver.Resolve<Decompilation.DecompileService>().DecompileAsync(projectDirectory, errorCallback, progressMonitor))
				return false;

			if (!_dependencyResolver.Resolve<PackageInitialization.PackageService>().CreatePackage(projectDirectory, errorCallback))
				return false;

			// Reached only when all four steps succeed.
			progressMonitor.Progress = 100;
			return true;
		}

		private async Task ShowCloudDownloadDialogAsync()
		{
			var windowManager = Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();

			// A missing settings file yields an empty LoginDto, so the refresh token passed on
			// below may be unset.
			var loginDto = File.Exists(LoginData.LoginSettings)
				? DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings)
				: new LoginDto();

			// The login popup is built up front from stored data so it can serve both as the
			// direct login and as the fallback of a failed refresh.
			var loginViewModel = new LoginPopupViewModel();
			((ConductorWithModelBase<object, LoginInfo>)loginViewModel).Model =
				Torvoto.Infrastructure.IoC.Resolve<LoginInfo>().Load(new LoginData(loginDto));

			var cloudDownloadViewModel = new CloudDownloadViewModel();

			// When already logged in, the stored refresh token is tried first; otherwise the
			// download dialog opens only if the login dialog returns true, and a false or null
			// result ends here.
			if (Fs.AccountInformation.HasLoggedIn)
			{
				if (await TryRefreshLoginAsync(loginDto.RefreshToken, windowManager, loginViewModel))
					windowManager.ShowDialog(cloudDownloadViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
			}
			else if (windowManager.ShowDialog(loginViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
			{
				windowManager.ShowDialog(cloudDownloadViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
			}
		}

		private static async Task<bool> TryRefreshLoginAsync(string refreshToken,
															 Caliburn.Micro.IWindowManager windowManager,
															 LoginPopupViewModel loginViewModel)
		{
			try
			{
				// Two chained requests: the refresh token yields a new access token, which then
				// fetches the user whose name is saved with the login state.
				var parameters = new Dictionary<string, string> { { "refreshtoken", refreshToken } };
				var tokenRefresher = await HttpClientHelper.TryGetAsync<TokenRefresher>("/api/firmware/account/refreshtoken", parameters);
				var user = await HttpClientHelper.TryGetAsyncByToken<UserDto>("/api/firmware/account/getuser", tokenRefresher.Access_Token);

				Fs.AccountInformation.SetLoginState(true, tokenRefresher.Access_Token, user.Name);
				return true;
			}
			catch
			{
				// Any exception from either request or from reading their results falls back to
				// the interactive login; true only when that dialog returns true.
				return windowManager.ShowDialog(loginViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true;
			}
		}
	}
}
