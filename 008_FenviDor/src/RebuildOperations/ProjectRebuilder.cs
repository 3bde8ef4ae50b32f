/*
 * Rebuilds one project behind a wait dialog, tracking progress through the IsReBuilding flag.
 * ReBuild clears build messages, calls OutputPadActivator.hZSfEBflW1 and then starts an observable
 * that wraps RebuildAsync. The observable is observed on the UI thread and subscribed with the
 * message service. RebuildAsync first calls ProjectBuilder.zJTu41DWZ6 on the project's parent
 * directory and then awaits IYS90ge7s on a RebuildService resolved from the dependency resolver.
 */
namespace RebuildOperations
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Build;
    using FenviDor.Build.Operations;
    using FenviDor.Workbench;
    using LlCW7kneqxx6qqaGy0;
    using NhXgWnOFUeBLIC1ftJ;
    using vrpjpAD5UFAS53KReWO;

    internal class ProjectRebuilder : IRebuildOperation
    {
        private readonly IBuildMessageService buildMessageService;
        private readonly IDependencyResolver dependencyResolver;
        private readonly IAsynchronousWaitDialog asynchronousWaitDialog;
        private readonly IStringParser stringParser;
        private readonly IMessageService messageService;
        private readonly IFileSystem fileSystem;
        /// <summary>
        /// Backs IsReBuilding; it is set true at the start of ReBuild and reset to false either on
        /// the activation failure path or by the action handed to Subscribe.
        /// </summary>
        private bool isReBuilding;

        /// <summary>
        /// Checks the dependencies in parameter order; the first null one throws
        /// ArgumentNullException naming it, before any field is assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProjectRebuilder([NotNull] IBuildMessageService buildMessageService, [NotNull] IDependencyResolver dependencyResolver, [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService, [NotNull] IFileSystem fileSystem)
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

            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            this.buildMessageService = buildMessageService;
            this.dependencyResolver = dependencyResolver;
            this.asynchronousWaitDialog = asynchronousWaitDialog;
            this.stringParser = stringParser;
            this.messageService = messageService;
            this.fileSystem = fileSystem;
        }

        /// <summary>
        /// Readable by callers, but only this class changes it.
        /// </summary>
        public bool IsReBuilding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.isReBuilding;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.isReBuilding = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReBuild(FileName projectFileName)
        {
            if (projectFileName == null)
            {
                throw new ArgumentNullException("projectFileName");
            }

            // The flag is raised before any work, so every early exit after this point must lower
            // it again, as the catch block below does.
            this.IsReBuilding = true;
            this.buildMessageService.Clear();
            try
            {
                // Any exception type here is caught; the user sees a message, the flag is lowered
                // and no wait dialog is opened.
                OutputPadActivator.hZSfEBflW1(this.buildMessageService);
            }
            catch (Exception)
            {
                this.messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                this.IsReBuilding = false;
                return;
            }

            // The dialog title comes from a resource reference expanded by stringParser; the
            // lambda receives the dialog's monitor.
            this.asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(
                this.stringParser.Parse("${res:Build_ReBuildDialogTitle}"),
                monitor =>
                {
                    // CreateObservable supplies its own progress monitor and error callback to
                    // RebuildAsync; the action passed to Subscribe lowers IsReBuilding.
                    ReactiveExtensions.CreateObservable<Error>(
                            (progressMonitor, errorCallback) => this.RebuildAsync(projectFileName, progressMonitor, errorCallback),
                            monitor)
                        .ObserveOnUiThread()
                        .Subscribe(this.messageService, () => this.IsReBuilding = false);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        private async Task RebuildAsync([NotNull] FileName projectFileName, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback)
        {
            try
            {
                // Only IOException is caught here; any other exception leaves the returned task
                // faulted.
                ProjectBuilder.zJTu41DWZ6(projectFileName.GetParentDirectory(), this.stringParser, this.buildMessageService, this.fileSystem);
            }
            catch (IOException e)
            {
                // The failure is reported through the callback with a null first argument, and
                // returning skips the RebuildService call.
                errorCallback(new Error(null, e));
                return;
            }

            // RebuildService is resolved anew on every rebuild rather than held in a field.
            await this.dependencyResolver.Resolve<RebuildService>().IYS90ge7s(projectFileName, progressMonitor, errorCallback);
        }
    }
}
