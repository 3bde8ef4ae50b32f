using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Caliburn.Micro;
using AsyncStateMachines;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using Torvoto.Services;
using FenviDor.Account;
using FenviDor.Asynchronous;
using FenviDor.Build.Views.CloudDownLoad;
using FenviDor.Hmi;
using FenviDor.Hmi.Account;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Hmi.Models.Account;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Options;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.Workbench;
using PackageInitialization;
using ProjectDecompiling;
using ProjectPacking;

namespace FenviDor.Build.Operations
{
    public class CloudDownloadOperation : ICloudDownloadOperation
    {
        /// <summary>
        /// Set to true just before the output pad is shown. It is cleared either when that fails or
        /// in the completion callback.
        /// </summary>
        public bool IsCloudDownloading { get; private set; } = false;

        private readonly IBuildMessageService buildMessageService;
        private readonly IDependencyResolver dependencyResolver;
        private readonly IAsynchronousWaitDialog asynchronousWaitDialog;
        private readonly IStringParser stringParser;
        private readonly IMessageService messageService;
        private readonly IHmiProductInformation hmiProductInformation;
        private readonly ICultureOptions cultureOptions;
        private readonly XElement hwindexXml;
        private readonly string hmibinPath;

        /// <summary>
        /// Stays null when no HWID element in hwindex.cfg matches the current HMI ID.
        /// </summary>
        private HwIndexConfig GetProjectHwIndexConfig { get; set; }

        public CloudDownloadOperation([NotNull]IBuildMessageService buildMessageService,
            [NotNull]IDependencyResolver dependencyResolver,
            [NotNull]IAsynchronousWaitDialog asynchronousWaitDialog,
            [NotNull]IStringParser stringParser,
            [NotNull]IMessageService messageService,
            [NotNull]IHmiProductInformation hmiProductInformation,
            [NotNull]ICultureOptions cultureOptions
            )
        {
            this.buildMessageService = buildMessageService ?? throw new ArgumentNullException("buildMessageService");
            this.dependencyResolver = dependencyResolver ?? throw new ArgumentNullException("dependencyResolver");
            this.asynchronousWaitDialog = asynchronousWaitDialog ?? throw new ArgumentNullException("asynchronousWaitDialog");
            this.stringParser = stringParser ?? throw new ArgumentNullException("stringParser");
            this.messageService = messageService ?? throw new ArgumentNullException("messageService");
            this.hmiProductInformation = hmiProductInformation ?? throw new ArgumentNullException("hmiProductInformation");
            this.cultureOptions = cultureOptions ?? throw new ArgumentNullException("cultureOptions");

            // The path is resolved against the application base directory and read synchronously.
            // A missing or malformed file makes XElement.Load throw, so construction fails. It
            // must run before ParseHwIndexCfg, which reads hwindexXml.
            hwindexXml = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\Device\\HMI\\bin\\hwindex.cfg"));
            hmibinPath = "..\\Device\\HMI\\bin";
            ParseHwIndexCfg();
        }

        /// <summary>
        /// 云下载执行函数
        /// </summary>
        public void CloudDownload(FileName projectFileName)
        {
            if (projectFileName == null)
            {
                throw new ArgumentNullException("projectFileName");
            }

            // For OEM name "307" build mode is switched off without asking. Otherwise a false
            // ResolveBuildMode aborts before any state or messages change.
            if (FenviDor.Services.Fs.ProductInformation.OemName == "307")
            {
                dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
            }
            else
            {
                if (!dependencyResolver.Resolve<BuildCacheLoader>().ResolveBuildMode())
                {
                    return;
                }
            }

            dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();
            IsCloudDownloading = true;
            buildMessageService.Clear();

            // If the output pad cannot be shown, the download is abandoned and IsCloudDownloading
            // is reset there, because the completion callback never runs.
            try
            {
                ProjectPacker.ActivateOutputPad(buildMessageService);
            }
            catch (Exception)
            {
                messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                IsCloudDownloading = false;
                return;
            }

            // Both lambdas capture this local. The func writes it once the whole build chain has
            // finished, and completed reads it to decide whether the login flow runs.
            bool result = false;

            Func<IProgressMonitor, Action<Error>, Task> func = async (t, action) =>
                 {
                     result = await CloudDownlodAsync(projectFileName, t, action);
                 };

            // The busy flag is cleared before the login flow is awaited. The flag is therefore
            // already false while login or cloud download dialogs are open, and whether login
            // succeeds has no effect on it.
            Action completed = async () =>
            {
                IsCloudDownloading = false;
                if (result)
                {
                    await EnsureLoogedIn();
                }
            };

            // The observable wraps func with the dialog's progress monitor and delivers on the UI
            // thread. Errors are routed to messageService and completed is run at the end.
            asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(stringParser.Parse("${res:Build_BuildDialogTitle}"),
                t => ReactiveExtensions.Subscribe(ReactiveExtensions.ObserveOnUiThread(ReactiveExtensions.CreateObservable<Error>(func, t)), messageService, completed),
                true);
        }

        private async Task<bool> CloudDownlodAsync(FileName sourceFileName, [NotNull]IProgressMonitor progressMonitor, [NotNull]Action<Error> errorCallback)
        {
            if (!ProjectPacker.TryStartGui(errorCallback))
            {
                return false;
            }

            bool built = await dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(sourceFileName, progressMonitor.CreateSubTask(0.8), errorCallback);
            if (!built)
            {
                return false;
            }

            DirectoryName directoryName = sourceFileName.GetParentDirectory();

            Task<bool> decompileTask = dependencyResolver.Resolve<DecompileService>().DecompileAsync(directoryName, errorCallback, progressMonitor);
            await decompileTask;
            if (!decompileTask.Result)
            {
                return false;
            }

            if (!dependencyResolver.Resolve<PackageService>().CreatePackage(directoryName, errorCallback))
            {
                return false;
            }

            progressMonitor.Progress = 100;
            return true;
        }

        /// <summary>
        /// The loop does not stop at a match, so when several HWID elements share the current ID,
        /// the last one wins.
        /// </summary>
        private void ParseHwIndexCfg()
        {
            var hwIdElements = hwindexXml.Elements("HWID");
            // Relies on the current project's HMI info being available when the operation is
            // constructed.
            HMIConfig hmiConfig = FsProjectService.GetCurrentHMIInfo().HMIConfig;
            foreach (var element in hwIdElements)
            {
                if (HwIndexConfig.GetId(element) == hmiConfig.ID)
                {
                    GetProjectHwIndexConfig = HwIndexConfig.Load(element);
                }
            }
        }

        #region 云下载登陆
        /// <summary>
        /// 确保已经登陆
        /// </summary>
        /// <returns></returns>
        private async Task EnsureLoogedIn()
        {
            // Saved login settings are used when the file exists; otherwise an empty LoginDto
            // seeds the login popup. The cloud download dialog opens only after a successful
            // silent refresh or a login dialog returning true.
            var wm = IoC.Resolve<IWindowManager>();

            LoginDto loginDto;
            if (File.Exists(LoginData.LoginSettings))
            {
                loginDto = DataContractSerializerHelper.LoadDto<LoginDto>(LoginData.LoginSettings);
            }
            else
            {
                loginDto = new LoginDto();
            }

            var vm = new LoginPopupViewModel { Model = IoC.Resolve<LoginInfo>().Load(new LoginData(loginDto)) };
            var cloudDownloadViewModel = new CloudDownloadViewModel();

            // When the account already counts as logged in, the stored refresh token is exchanged
            // first. The login popup appears only if that exchange fails.
            if (FenviDor.Services.Fs.AccountInformation.HasLoggedIn)
            {
                if (await ReLoginAsync(loginDto.RefreshToken, wm, vm))
                {
                    wm.ShowDialog(cloudDownloadViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                }
            }
            else
            {
                var rlt = wm.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
                // ShowDialog returns a nullable bool, so a closed or cancelled dialog (null or
                // false) skips the cloud download dialog.
                if (rlt == true)
                {
                    wm.ShowDialog(cloudDownloadViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                }
            }
        }

        /// <summary>
        /// 云下载再次登陆
        /// </summary>
        /// <returns></returns>
        private static async Task<bool> ReLoginAsync(string refreshToken, IWindowManager windowManager, LoginPopupViewModel loginViewModel)
        {
            // Any exception thrown by either request, or while reading their results, lands in the
            // catch. The login popup then decides the outcome.
            try
            {
                var dic = new Dictionary<string, string>()
                {
                    {"refreshtoken", refreshToken}
                };
                // The refresh token is sent as a query parameter. The access token it yields
                // authorizes the user lookup on the next line.
                var tokenRefresher = await HttpClientHelper.TryGetAsync<TokenRefresher>("/api/firmware/account/refreshtoken", dic);
                var user = await HttpClientHelper.TryGetAsyncByToken<UserDto>("/api/firmware/account/getuser", tokenRefresher.Access_Token);

                // Login state is updated only after both calls succeed, storing the new access
                // token and the returned user name.
                FenviDor.Services.Fs.AccountInformation.SetLoginState(true, tokenRefresher.Access_Token, user.Name);
                return true;
            }
            catch
            {
                var rlt = windowManager.ShowDialog(loginViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                // Only an explicit true from the dialog counts as a successful login.
                return rlt == true;
            }
        }

        #endregion
    }
}
