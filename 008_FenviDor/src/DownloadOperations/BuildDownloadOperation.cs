using System;
using System.Threading.Tasks;
using AsyncStateMachines;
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
using PackageInitialization;
using ProjectDecompiling;
using ProjectPackaging;
using ProjectPacking;

namespace DownloadOperations
{
    internal class BuildDownloadOperation : IDownloadOperation
    {
        private readonly object buildMessageService;
        private readonly object dependencyResolver;
        private readonly object asynchronousWaitDialog;
        private readonly object stringParser;
        private readonly object messageService;
        private readonly object hmiProductInformation;
        private readonly object cultureOptions;
        /// <summary>
        /// Backing field for IsDownloading; it is written only through the property's private
        /// setter.
        /// </summary>
        private bool isDownloading;

        public BuildDownloadOperation(
            [NotNull] IBuildMessageService buildMessageService,
            [NotNull] IDependencyResolver dependencyResolver,
            [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog,
            [NotNull] IStringParser stringParser,
            [NotNull] IMessageService messageService,
            [NotNull] IHmiProductInformation hmiProductInformation,
            [NotNull] ICultureOptions cultureOptions)
        {
            // Each argument is checked before any field is assigned, so a null argument throws
            // ArgumentNullException naming that parameter and no instance is produced.
            if (buildMessageService == null)
                throw new ArgumentNullException("buildMessageService");
            if (dependencyResolver == null)
                throw new ArgumentNullException("dependencyResolver");
            if (asynchronousWaitDialog == null)
                throw new ArgumentNullException("asynchronousWaitDialog");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (messageService == null)
                throw new ArgumentNullException("messageService");
            if (hmiProductInformation == null)
                throw new ArgumentNullException("hmiProductInformation");
            if (cultureOptions == null)
                throw new ArgumentNullException("cultureOptions");

            this.buildMessageService = buildMessageService;
            this.dependencyResolver = dependencyResolver;
            this.asynchronousWaitDialog = asynchronousWaitDialog;
            this.stringParser = stringParser;
            this.messageService = messageService;
            this.hmiProductInformation = hmiProductInformation;
            this.cultureOptions = cultureOptions;
        }

        public bool IsDownloading
        {
            get { return isDownloading; }
            private set { isDownloading = value; }
        }

        /// <summary>
        /// The final call shows a wait dialog titled from the parsed
        /// "${res:Build_DownloadDialogTitle}" resource. Its factory wraps DownloadAsync in an
        /// observable of Error, moves notifications to the UI thread, and subscribes with
        /// messageService and an action that resets IsDownloading.
        /// </summary>
        public void Download(FileName projectFileName)
        {
            if (projectFileName == null)
                throw new ArgumentNullException("projectFileName");

            // When OemName equals "307", the build mode state is forced off and the download goes
            // ahead. For any other value, ResolveBuildMode must return true, or Download returns
            // before IsDownloading or the message pane is touched.
            if (FenviDor.Fs.ProductInformation.OemName == "307")
            {
                ((IDependencyResolver)dependencyResolver).Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
            }
            else if (!((IDependencyResolver)dependencyResolver).Resolve<BuildCacheLoader>().ResolveBuildMode())
            {
                return;
            }

            ((IDependencyResolver)dependencyResolver).Resolve<BuildCacheLoader>().ClearBinOnModelChange();

            // IsDownloading is set before the pane is prepared; if activating the output pad fails
            // and the method returns, it is reset there; otherwise only the subscription's completion
            // action resets it.
            IsDownloading = true;
            ((IBuildMessageService)buildMessageService).Clear();
            try
            {
                ProjectPacker.ActivateOutputPad((IBuildMessageService)buildMessageService);
            }
            catch (Exception)
            {
                ((IMessageService)messageService).ShowMessage("激活输出Pad失败，请重新尝试。", null);
                IsDownloading = false;
                return;
            }

            ((IAsynchronousWaitDialog)asynchronousWaitDialog).ShowWaitDialogForAsyncOperation(
                ((IStringParser)stringParser).Parse("${res:Build_DownloadDialogTitle}"),
                t => ReactiveExtensions.CreateObservable<Error>((monitor, callback) => DownloadAsync(projectFileName, monitor, callback), t)
                                       .ObserveOnUiThread()
                                       .Subscribe((IMessageService)messageService, () => IsDownloading = false),
                true);
        }

        private async Task DownloadAsync(
            FileName projectFileName,
            [NotNull] IProgressMonitor progressMonitor,
            [NotNull] Action<Error> errorCallback)
        {
            if (!ProjectPacker.TryStartGui(errorCallback))
                return;

            DirectoryName buildDirectory = projectFileName.GetParentDirectory();
            IProgressMonitor progressMonitorFor8Part = progressMonitor.CreateSubTask(0.8);
            if (!await ((IDependencyResolver)dependencyResolver).Resolve<BuildCacheLoader>()
                                                                 .BuildProjectAsync(projectFileName, progressMonitorFor8Part, errorCallback))
                return;

            var task = ((IDependencyResolver)dependencyResolver).Resolve<DecompileService>()
                                                                 .DecompileAsync(buildDirectory, errorCallback, progressMonitor);
            // The task is awaited before Result is read, so reading Result does not block.
            await task;
            if (task.Result)
            {
                // The perf log entry started here is ended only inside the success branch, so it
                // stays open when CreatePackage returns false.
                PerfLog.StartPerfLog("打开ValneNix", 0);
                if (((IDependencyResolver)dependencyResolver).Resolve<PackageService>().CreatePackage(buildDirectory, errorCallback))
                {
                    // Progress reaches 100 only once packaging has succeeded, and this happens
                    // before the tool compilation runs.
                    progressMonitor.Progress = 100;
                    LaunchValneNix(buildDirectory, errorCallback);
                    PerfLog.EndPerfLog("打开ValneNix");
                }
            }
        }

        private void LaunchValneNix(DirectoryName valneNixDirectory, Action<Error> errorCallback)
        {
            PerfLog.StartPerfLog("编译完成，打开ValneNix", 0);
            // The argument names the bin folder under the given directory. For example, a
            // directory of C:\proj becomes -d "C:\proj\bin", with the quotes kept so paths
            // containing spaces stay one argument.
            Error error = ProjectPackager.CompileTools(String.Format(@"-d ""{0}\bin""", valneNixDirectory), (IStringParser)stringParser,
                                                       ((IHmiProductInformation)hmiProductInformation).ValneNixName,
                                                       (ICultureOptions)cultureOptions);
            // A non-null Error is passed to the callback. It is not thrown, so the perf log entry
            // below is still ended.
            if (error != null)
            {
                errorCallback(error);
            }
            PerfLog.EndPerfLog("编译完成，打开ValneNix");
        }
    }
}
