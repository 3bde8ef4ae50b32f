/*
 * Runs a project build behind a wait dialog. Build first updates the build cache state, clears
 * earlier build messages, raises IsBuilding and activates the output pad; if activation throws, a
 * message is shown and the build is abandoned. Otherwise it starts an elapsed-time timer and gives
 * the dialog an action that wraps BuildAsync as an observable, observed on the UI thread. The
 * completion handler lowers IsBuilding, optionally writes the elapsed time to the build messages,
 * and disposes the timer. BuildAsync hands the real work to a BuildCacheLoader resolved from the
 * dependency resolver.
 */
namespace BuildOperations
{
    using System;
    using System.Threading.Tasks;
    using AsyncStateMachines;
    using ElapsedTiming;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Build;
    using FenviDor.Build.Operations;
    using FenviDor.Workbench;
    using ProjectPacking;

    using Asynchronous = FenviDor.Asynchronous;
    using Hmi = FenviDor.Hmi;
    using IDependencyResolver = Torvoto.Infrastructure.IDependencyResolver;

    /// <summary>
    /// Defines a HMI project build operation.
    /// </summary>
    internal class BuildOperation : IBuildOperation
    {
        /// <summary>
        /// Collaborators injected through the constructor, each rejected there if null, so the
        /// methods below use them without further checks.
        /// </summary>
        private readonly IBuildMessageService buildMessageService;
        private readonly IDependencyResolver dependencyResolver;
        private readonly IAsynchronousWaitDialog asynchronousWaitDialog;
        private readonly IStringParser stringParser;
        private readonly IMessageService messageService;
        private readonly ILoggingService loggingService;
        private readonly Hmi.Options.IBuildOptions buildOptions;

        public BuildOperation(
            [NotNull] IBuildMessageService buildMessageService,
            [NotNull] IDependencyResolver dependencyResolver,
            [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog,
            [NotNull] IStringParser stringParser,
            [NotNull] IMessageService messageService,
            [NotNull] ILoggingService loggingService,
            [NotNull] Hmi.Options.IBuildOptions buildOptions)
        {
            this.buildMessageService = buildMessageService ?? throw new ArgumentNullException(nameof(buildMessageService));
            this.dependencyResolver = dependencyResolver ?? throw new ArgumentNullException(nameof(dependencyResolver));
            this.asynchronousWaitDialog = asynchronousWaitDialog ?? throw new ArgumentNullException(nameof(asynchronousWaitDialog));
            this.stringParser = stringParser ?? throw new ArgumentNullException(nameof(stringParser));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            this.loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
            this.buildOptions = buildOptions ?? throw new ArgumentNullException(nameof(buildOptions));
        }

        /// <summary>
        /// Raised by Build and by BuildAsync; lowered on a failed pad activation or in Build's
        /// completion handler.
        /// </summary>
        public bool IsBuilding { get; private set; }

        public void Build(FileName projectFileName)
        {
            // Cache housekeeping runs before pad activation, so it happens even when activation
            // later fails and the build is abandoned.
            this.dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();
            this.dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);

            this.buildMessageService.Clear();

            // IsBuilding is raised before the output pad is activated. If activation fails, it is
            // reset before the early return.
            this.IsBuilding = true;

            // Declared before the try so the local completion function below can capture it; it is
            // assigned only once the pad is active.
            ElapsedTimer diagnostic = null;

            try
            {
                // 激活输出面板
                ProjectPacker.ActivateOutputPad(this.buildMessageService);
            }
            catch (Exception)
            {
                // Shows the notice and lowers IsBuilding, so the flag does not stay raised after
                // the abandoned build.
                this.messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                this.IsBuilding = false;
                return;
            }

            // Timing starts after pad activation, so the measured duration covers the
            // dialog-driven build rather than the setup steps.
            diagnostic = new ElapsedTimer(
                this.loggingService,
                "Build completed.");

            // The dialog passes in its progress monitor; CreateObservable calls the function with
            // a monitor and an Error action, which are forwarded to BuildAsync together with the
            // captured project file name.
            Action<Asynchronous.IProgressMonitor> showWaitDialogAction = (break_monitor) => {
                Func<Asynchronous.IProgressMonitor, Action<Asynchronous.Error>, Task> createObservableFunc = (monitor, action) => this.BuildAsync(projectFileName, monitor, action);

                createObservableFunc.CreateObservable(break_monitor)
                    .ObserveOnUiThread()
                    .Subscribe(this.messageService, showWaitDialogAction_Completed);
            };

            this.asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(
                this.stringParser.Parse("${res:Build_BuildDialogTitle}"),
                showWaitDialogAction,
                true);

            // A local function may be referenced before its declaration; it reads the captured
            // timer, which the early return above guarantees is set before the dialog starts.
            void showWaitDialogAction_Completed()
            {
                this.IsBuilding = false;

                if (this.buildOptions.EnableBuildDiagnostic)
                {
                    // Duration is read here, before the timer is disposed on the next step.
                    this.buildMessageService.AppendLine("Elapsed time: " + diagnostic.Duration());
                }

                diagnostic.Dispose();
            }
        }

        /// <summary>
        /// Builds the project asynchronously.
        /// </summary>
        /// <param name="projectFileName">The project file name.</param>
        /// <param name="monitor">The progress monitor.</param>
        /// <param name="action">The completed action.</param>
        /// <returns>The task object.</returns>
        public Task<bool> BuildAsync(FileName projectFileName, Asynchronous.IProgressMonitor monitor, Action<Asynchronous.Error> action)
        {
            // Also raised here so that callers invoking BuildAsync directly still see the flag;
            // only Build's completion handler lowers it again.
            this.IsBuilding = true;

            // The task and its bool result come straight from BuildCacheLoader.BuildProjectAsync.
            return this.dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, monitor, action);
        }
    }
}
