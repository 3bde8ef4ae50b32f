using System;
using System.Threading.Tasks;
using ProjectPacking;
using AsyncStateMachines;
using Build.Packaging;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Operations;
using FenviDor.Hmi;
using FenviDor.Options;
using FenviDor.Services;
using FenviDor.Utility;
using FenviDor.Workbench;

namespace App.Downloads
{
    /// <summary>
    ///     载入操作类（用于外部接口进行调用）
    /// </summary>
    internal class ProjectDownloadOperation : IDownloadOperation
    {
        private readonly IBuildMessageService buildMessageService;
        private readonly IDependencyResolver dependencyResolver;
        private readonly IAsynchronousWaitDialog asynchronousWaitDialog;
        private readonly IStringParser stringParser;
        private readonly IMessageService messageService;
        private readonly IHmiProductInformation hmiProductInformation;
        private readonly ICultureOptions cultureOptions;
        /// <summary>
        /// Backing flag for IsDownloading. When Download returns early at the build-mode check,
        /// this flag is never touched.
        /// </summary>
        private bool isDownloading;

        public bool IsDownloading
        {
            get
            {
                return this.isDownloading;
            }
            private set
            {
                this.isDownloading = value;
            }
        }

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException naming that
        /// parameter before any field is assigned.
        /// </summary>
        public ProjectDownloadOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IDependencyResolver dependencyResolver, [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService, [NotNull] IHmiProductInformation hmiProductInformation, [NotNull] ICultureOptions cultureOptions)
        {
            if (buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }

            if (dependencyResolver == null)
            {
                throw new ArgumentNullException("dependencyResolver");
            }

            if (asynchronousWaitDialog == null)
            {
                throw new ArgumentNullException("asynchronousWaitDialog");
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }

            if (hmiProductInformation == null)
            {
                throw new ArgumentNullException("hmiProductInformation");
            }

            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }

            this.buildMessageService = buildMessageService;

            this.dependencyResolver = dependencyResolver;

            this.asynchronousWaitDialog = asynchronousWaitDialog;

            this.stringParser = stringParser;

            this.messageService = messageService;

            this.hmiProductInformation = hmiProductInformation;

            this.cultureOptions = cultureOptions;
        }

        /// <summary>
        /// 开始下载应用程序。
        /// </summary>
        /// <param name="projectFileName">项目文件名</param>
        public void Download(FileName projectFileName)
        {
            // This check runs before any build-mode or bin-folder state is changed, so a null name
            // leaves everything untouched.
            if (projectFileName == null)
            {
                throw new ArgumentNullException("projectFileName");
            }

            // For this one OEM name, the build mode state is set to false without a prompt. For
            // any other name, ResolveBuildMode decides, and a false result ends the download
            // before anything else happens.
            if (FenviDor.Services.Fs.ProductInformation.OemName == "307")
            {
                this.dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
            }
            else if (!this.dependencyResolver.Resolve<BuildCacheLoader>().ResolveBuildMode())
            {
                return;
            }

            // This runs on both paths that continue, after the build mode is settled and before
            // the output pad is touched.
            this.dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();

            // This is set before the dialog starts. A failed output pad activation or the completion
            // callback passed to Subscribe below clears it again.
            this.IsDownloading = true;

            // Clear and activate the output pad
            this.buildMessageService.Clear();
            try
            {
                // If activation throws, the user sees a message, the flag is reset, and the wait
                // dialog is never shown.
                ProjectPacker.ActivateOutputPad(this.buildMessageService);
            }
            catch (Exception)
            {
                this.messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                this.IsDownloading = false;
                return;
            }

            this.asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(
                this.stringParser.Parse("${res:Build_DownloadDialogTitle}"),
                progressMonitor =>
                {
                    // This adapts DownloadAsync to the signature CreateObservable expects and
                    // captures projectFileName for the background work.
                    Func<IProgressMonitor, Action<Error>, Task> download =
                        (monitor, errorCallback) => this.DownloadAsync(projectFileName, monitor, errorCallback);

                    // The message service and a completion action that clears IsDownloading are
                    // handed to Subscribe, so the flag is reset only when the observable reaches
                    // the end that Subscribe handles.
                    ReactiveExtensions.Subscribe(
                        ReactiveExtensions.ObserveOnUiThread(
                            ReactiveExtensions.CreateObservable<Error>(download, progressMonitor)),
                        this.messageService,
                        () => this.IsDownloading = false);
                },
                true);
        }

        /// <summary>
        ///   异步执行命令
        /// </summary>
        /// <param name="projectFileName">项目文件名</param>
        /// <param name="progressMonitor">进度条</param>
        /// <param name="errorCallback">错误事件对象</param>
        private async Task DownloadAsync(FileName projectFileName, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback)
        {
            // If the GUI cannot start, no build is attempted. Reporting is left to TryStartGui,
            // which receives errorCallback.
            if (!ProjectPacker.TryStartGui(errorCallback))
            {
                return;
            }

            bool built = await this.dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, progressMonitor.CreateSubTask(0.8), errorCallback);
            if (!built)
            {
                return;
            }

            DirectoryName directoryName = projectFileName.GetParentDirectory();

            bool decompiled = await this.dependencyResolver.Resolve<Decompilation.DecompileService>().DecompileAsync(directoryName, errorCallback, progressMonitor);
            if (!decompiled)
            {
                return;
            }

            PerfLog.StartPerfLog("打开ValneNix", 0);

            if (!this.dependencyResolver.Resolve<PackageInitialization.PackageService>().CreatePackage(directoryName, errorCallback))
            {
                return;
            }

            // Progress is marked complete only after packaging succeeds and before the launch, so
            // a failed launch still leaves the bar full.
            progressMonitor.Progress = 100d;

            this.OpenValneNix(directoryName, errorCallback);

            PerfLog.EndPerfLog("打开ValneNix");
        }

        /// <summary>
        ///   同步执行命令
        /// </summary>
        /// <param name="startDirectory"></param>
        /// <param name="errorCallback"></param>
        private void OpenValneNix(DirectoryName startDirectory, Action<Error> errorCallback)
        {
            PerfLog.StartPerfLog("编译完成，打开ValneNix", 0);

            // The argument string points the launched program at the bin subfolder. For example, a
            // startDirectory of C:\Proj gives -d "C:\Proj\bin".
            Error error = ProjectBuilder.LaunchCompiler(
                string.Format("-d \"{0}\\bin\"", startDirectory),
                this.stringParser,
                this.hmiProductInformation.ValneNixName,
                this.cultureOptions);

            // A null error means the launch succeeded. Either way the perf log entry below is
            // closed.
            if (error != null)
            {
                errorCallback(error);
            }

            PerfLog.EndPerfLog("编译完成，打开ValneNix");
        }
    }
}
