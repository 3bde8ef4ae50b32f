/*
 * Runs a project build in the background behind a wait dialog and tracks whether one is in
 * progress. Build clears earlier build messages and activates the output pad, giving up if that
 * fails. It then starts a timer and, inside the wait dialog, turns BuildAsync into an observable
 * that is watched on the UI thread. The callback passed to Subscribe clears IsBuilding, disposes
 * the timer and may log the elapsed time. BuildAsync sets IsBuilding itself and resolves a
 * BuildRunner to do the work.
 */
namespace BuildOperations
{
    using System;
    using System.Threading.Tasks;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Build;
    using FenviDor.Build.Operations;
    using FenviDor.Hmi.Options;
    using FenviDor.Workbench;
    using UncompilerBuild;

    // 生成编排
    internal class BuildOperation : IBuildOperation
    {
        private readonly IBuildMessageService _buildMessageService;
        private readonly IDependencyResolver _dependencyResolver;
        private readonly IAsynchronousWaitDialog _asynchronousWaitDialog;
        private readonly IStringParser _stringParser;
        private readonly IMessageService _messageService;
        private readonly ILoggingService _loggingService;
        private readonly IBuildOptions _buildOptions;

        /// <summary>
        /// Every dependency is required, and any null argument throws ArgumentNullException naming
        /// that parameter.
        /// </summary>
        public BuildOperation([NotNull] IBuildMessageService buildMessageService,
            [NotNull] IDependencyResolver dependencyResolver,
            [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser,
            [NotNull] IMessageService messageService, [NotNull] ILoggingService loggingService,
            [NotNull] IBuildOptions buildOptions)
        {
            _buildMessageService = buildMessageService ?? throw new ArgumentNullException(nameof(buildMessageService));
            _dependencyResolver = dependencyResolver ?? throw new ArgumentNullException(nameof(dependencyResolver));
            _asynchronousWaitDialog = asynchronousWaitDialog ??
                                      throw new ArgumentNullException(nameof(asynchronousWaitDialog));
            _stringParser = stringParser ?? throw new ArgumentNullException(nameof(stringParser));
            _messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
            _buildOptions = buildOptions ?? throw new ArgumentNullException(nameof(buildOptions));
        }

        /// <summary>
        /// Build and BuildAsync set this to true. Only Build clears it, either on its early-return
        /// path or in the Subscribe callback.
        /// </summary>
        public bool IsBuilding { get; private set; }

        public void Build(FileName projectFileName)
        {
            IsBuilding = true;
            _buildMessageService.Clear();

            try
            {
                ProjectUncompiler.ActivateOutputPad(_buildMessageService);
            }
            catch (Exception)
            {
                _messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                // Activating the output pad is a precondition of building; on failure the build is
                // abandoned, and IsBuilding is reset.
                IsBuilding = false;
                return;
            }

            // Timing starts only after the pad is active, so the abandoned path has no timer to
            // dispose.
            ElapsedTimer diagnostic = new ElapsedTimer(_loggingService, "Build completed.");

            // The dialog title comes from a resource reference that the string parser resolves.
            _asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(_stringParser.Parse("${res:Build_BuildDialogTitle}"),
                monitor =>
                {
                    // Adapts BuildAsync to the monitor-plus-error-reporter delegate that
                    // CreateObservable takes. BuildAsync's bool result is not read here.
                    Func<IProgressMonitor, Action<Error>, Task> func = (t, action) =>
                    {
                        return BuildAsync(projectFileName, t, action);
                    };
                    // Observing on the UI thread means the callback updates IsBuilding, the timer
                    // and the build output pad from the UI thread.
                    func.CreateObservable<Error>(monitor).ObserveOnUiThread().Subscribe(_messageService, () =>
                    {
                        IsBuilding = false;
                        diagnostic.Dispose();
                        // Elapsed time goes to the build output only when the build diagnostic
                        // option is on. Otherwise the timer is just disposed.
                        if (_buildOptions.EnableBuildDiagnostic)
                        {
                            _buildMessageService.AppendLine("Elapsed time: " + diagnostic.GetElapsed().ToString());
                        }
                    });
                }, false);
        }

        /// <summary>
        /// Resolves a BuildRunner through the dependency resolver on each call. Nothing here clears
        /// IsBuilding, so after a direct call the flag stays true when the task ends.
        /// </summary>
        public Task<bool> BuildAsync(FileName projectFileName, IProgressMonitor monitor,
            Action<Error> reportActiveExceptionAction)
        {
            IsBuilding = true;
            return _dependencyResolver
                .Resolve<BuildRunner>().ExecuteAsync(projectFileName, monitor, reportActiveExceptionAction);
        }
    }

}
