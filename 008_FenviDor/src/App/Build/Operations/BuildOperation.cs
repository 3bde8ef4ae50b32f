/*
 * Runs a project build behind a wait dialog and tracks whether a build is in progress. Build
 * clears earlier build messages, shows the output pad and starts a BuildDiagnostic. It then wraps
 * BuildAsync in an observable, which the wait dialog drives with its progress monitor. BuildAsync
 * passes the work to a BuildExecutor obtained from the dependency resolver and forwards each Error
 * to the given callback. Completion is observed on the UI thread, where IsBuilding is cleared, the
 * diagnostic is disposed and, if the build options enable it, the elapsed time is written to the
 * output.
 */
using System;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Operations;
using FenviDor.Workbench;

namespace App.Build.Operations
{
    internal class BuildOperation : IBuildOperation
    {
        private readonly IBuildMessageService mBuildMessageService;
        private readonly IDependencyResolver mDependencyResolver;
        private readonly IAsynchronousWaitDialog mAsynchronousWaitDialog;
        private readonly IStringParser mStringParser;
        private readonly IMessageService mMessageService;
        private readonly ILoggingService mLoggingService;
        private readonly FenviDor.Hmi.Options.IBuildOptions mBuildOptions;

        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException naming
        /// that parameter, so a constructed instance holds no null service.
        /// </summary>
        public BuildOperation([NotNull] IBuildMessageService buildMessageService,
            [NotNull] IDependencyResolver dependencyResolver,
            [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser,
            [NotNull] IMessageService messageService, [NotNull] ILoggingService loggingService,
            [NotNull] FenviDor.Hmi.Options.IBuildOptions buildOptions)
        {
            mBuildMessageService = buildMessageService ??
                                    throw new ArgumentNullException("buildMessageService");
            mDependencyResolver = dependencyResolver ?? throw new ArgumentNullException("dependencyResolver");
            mAsynchronousWaitDialog = asynchronousWaitDialog ??
                                      throw new ArgumentNullException("asynchronousWaitDialog");
            mStringParser = stringParser ?? throw new ArgumentNullException("stringParser");
            mMessageService = messageService ?? throw new ArgumentNullException("messageService");
            mLoggingService = loggingService ?? throw new ArgumentNullException("loggingService");
            mBuildOptions = buildOptions ?? throw new ArgumentNullException("buildOptions");
        }

        /// <summary>
        /// Set true at the start of Build and of BuildAsync; it is reset only when the output pad
        /// fails to activate or in the completion callback that Build subscribes.
        /// </summary>
        public bool IsBuilding { get; private set; }

        public void Build(FileName projectFileName)
        {
            IsBuilding = true;
            // 清空消息
            mBuildMessageService.Clear();

            try
            {
                mBuildMessageService.ActiveOutputPad();
            }
            catch (Exception)
            {
                // If the output pad cannot be shown, the build does not start, and IsBuilding
                // is reset on this path.
                IsBuilding = false;
                mMessageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                return;
            }

            // Created before the wait dialog is shown and disposed in the completion callback, and
            // its ElapsedTime is read only after that Dispose.
            BuildDiagnostic diagnostic = new BuildDiagnostic(mLoggingService, "Build completed.");

            // 编译过程
            mAsynchronousWaitDialog.ShowWaitDialogForAsyncOperation(
                mStringParser.Parse("${res:Build_BuildDialogTitle}"), monitor =>
                {
                    // 运行主体
                    ReactiveExtensions.CreateObservable<Error>(
                        (Func<IProgressMonitor, Action<Error>, Task>)((t, action) =>
                            BuildAsync(projectFileName, t, action)), monitor)
                        .ObserveOnUiThread().Subscribe(mMessageService, () =>
                    {
                        // This callback runs after ObserveOnUiThread, so the flag and the output
                        // pad text are changed on the UI thread and not on the thread running the
                        // build.
                        IsBuilding = false;
                        diagnostic.Dispose();
                        // 输出耗时
                        if (mBuildOptions.EnableBuildDiagnostic)
                        {
                            mBuildMessageService.AppendLine("Elapsed time: " + diagnostic.ElapsedTime);
                        }
                    });
                }, false);
        }

        /// <summary>
        /// Build
        /// </summary>
        public Task<bool> BuildAsync(FileName filename, IProgressMonitor progressMonitor, Action<Error> action)
        {
            // The flag is not cleared here, so a caller that uses BuildAsync directly relies on
            // Build's completion callback or its own code to reset it.
            IsBuilding = true;
            return mDependencyResolver.Resolve<BuildExecutor>().BuildAsync(filename, progressMonitor, action);
        }
    }
}
