/*
 * Runs a project build from the workbench. Build first prepares the resolved BuildCacheLoader,
 * sets IsBuilding, clears old build messages and activates the output pad, then starts a timer and
 * opens a wait dialog. Inside the dialog, BuildAsync feeds errors into an observable that is
 * watched on the UI thread. The final callback resets IsBuilding and may append the elapsed time.
 * The static helpers cast their object arguments back to the service interfaces before calling
 * them.
 */
using System;
using System.Threading.Tasks;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;

using FenviDor.Build;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Options;
using FenviDor.Workbench;

using Torvoto.Infrastructure;
using FenviDor.Asynchronous;

namespace BuildOperations
{
    internal class ProjectBuildOperation : IBuildOperation
    {
        /// <summary>
        /// The services are stored as object, so every use casts them back to their interface.
        /// </summary>
        private readonly object buildMessageService;

        private readonly object dependencyResolver;

        private readonly object asynchronousWaitDialog;

        private readonly object stringParser;

        private readonly object messageService;

        private readonly object loggingService;

        private readonly object buildOptions;

        private bool isBuilding;

        /// <summary>
        /// A null argument throws ArgumentNullException naming that argument, so no field is ever
        /// null after construction.
        /// </summary>
        public ProjectBuildOperation([NotNull]IBuildMessageService buildMessageService, [NotNull]IDependencyResolver dependencyResolver, [NotNull]IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull]IStringParser stringParser, [NotNull]IMessageService messageService, [NotNull]ILoggingService loggingService, [NotNull]IBuildOptions buildOptions)
        {
            this.buildMessageService = buildMessageService ?? throw new ArgumentNullException("buildMessageService");
            this.dependencyResolver = dependencyResolver ?? throw new ArgumentNullException("dependencyResolver");
            this.asynchronousWaitDialog = asynchronousWaitDialog ?? throw new ArgumentNullException("asynchronousWaitDialog");
            this.stringParser = stringParser ?? throw new ArgumentNullException("stringParser");
            this.messageService = messageService ?? throw new ArgumentNullException("messageService");
            this.loggingService = loggingService ?? throw new ArgumentNullException("loggingService");
            this.buildOptions = buildOptions ?? throw new ArgumentNullException("buildOptions");
        }

        /// <summary>
        /// Set to true by Build and by BuildAsync. It is reset only when the output pad fails to
        /// activate or in the completion callback inside Build.
        /// </summary>
        public bool IsBuilding
        {
            get
            {
                return isBuilding;
            }
            private set
            {
                isBuilding = value;
            }
        }

        public void Build(FileName projectFileName)
        {
            // The loader's bin directory is cleared before its build mode state is updated and
            // before any message or UI work starts.
            ExecuteBuild(((IDependencyResolver)dependencyResolver).Resolve<AsyncStateMachines.BuildCacheLoader>());

            ((IDependencyResolver)dependencyResolver).Resolve<AsyncStateMachines.BuildCacheLoader>().UpdateBuildModeState(false);

            // Raised before the output pad is activated, which is why the catch branch below must
            // lower it again.
            IsBuilding = true;

            ClearMessages(buildMessageService);

            // -------- 激活输出Pad
            try
            {
                // If activation throws, the build stops here: no timer is started and no wait
                // dialog is shown.
                Archiving.PackingUtility.ActivateOutputPad((IBuildMessageService)buildMessageService);
            }
            catch (Exception)
            {
                IsBuilding = false;
                ShowErrorMessage(messageService, "激活输出Pad失败，请重新尝试。", null);
                return;
            }

            // Started before the dialog opens, so its measurement covers the whole asynchronous
            // build up to the completion callback.
            var diagnostic = new ElapsedTiming.ElapsedTimer((ILoggingService)loggingService, "Build completed.");

            ((IAsynchronousWaitDialog)asynchronousWaitDialog).ShowWaitDialogForAsyncOperation((string)ParseString(stringParser, "${res:Build_BuildDialogTitle}"), monitor =>
            {
                // Results are observed on the UI thread so that errors can go to the message
                // service. The final callback clears IsBuilding once the build ends.
                ReactiveExtensions.Subscribe(
                    ReactiveExtensions.ObserveOnUiThread(
                        ReactiveExtensions.CreateObservable<Error>((t, action) => BuildAsync(projectFileName, t, action), monitor)),
                    (IMessageService)messageService,
                    () =>
                    {
                        IsBuilding = false;

                        diagnostic.Dispose();
                        // The elapsed time goes to the build output only when build diagnostics
                        // are enabled. The timer is disposed either way.
                        if (((IBuildOptions)buildOptions).EnableBuildDiagnostic)
                        {
                            ((IBuildMessageService)buildMessageService).AppendLine("Elapsed time: " + diagnostic.Elapsed.ToString());
                        }
                    });
            }, true);
        }

        /// <summary>
        /// Sets IsBuilding on its own, so callers that skip Build also raise the flag. Errors reach
        /// the caller through the action callback.
        /// </summary>
        public Task<Boolean> BuildAsync(FileName projectFile, IProgressMonitor progress, Action<Error> action)
        {
            IsBuilding = true;

            return ((IDependencyResolver)dependencyResolver).Resolve<AsyncStateMachines.BuildCacheLoader>().BuildProjectAsync(projectFile, progress, action);
        }

        /// <summary>
        /// The argument must be a BuildCacheLoader; any other type throws InvalidCastException.
        /// </summary>
        internal static void ExecuteBuild(object loader)
        {
            ((AsyncStateMachines.BuildCacheLoader)loader).ClearBinOnModelChange();
        }

        /// <summary>
        /// Expects an IBuildMessageService and clears all of its current messages.
        /// </summary>
        internal static void ClearMessages(object service)
        {
            ((IBuildMessageService)service).Clear();
        }

        /// <summary>
        /// The message and caption are cast to string, so only strings or null are accepted.
        /// </summary>
        internal static void ShowErrorMessage(object service, object message, object caption)
        {
            ((IMessageService)service).ShowMessage((string)message, (string)caption);
        }

        internal static object ParseString(object parser, object text)
        {
            // Expects an IStringParser and returns whatever Parse produces for the given text as
            // object.
            return ((IStringParser)parser).Parse((string)text);
        }
    }
}
