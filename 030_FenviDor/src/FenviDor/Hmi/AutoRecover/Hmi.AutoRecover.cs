/*
 * Decides once, after the workbench is initialized, whether a previous session needs recovering,
 * and wires per-project auto-recover services. Execute resolves a recovery service from the Unity
 * container, asks it whether recovery is pending, and registers that answer as
 * IHmiAutoRecoverStatus. If recovery is pending, it waits for the main window's Loaded event and
 * then queues the recovery on the message loop's dispatcher. Separately, each loaded project gets
 * an attached auto-recover service, which is detached when the project closes.
 */
using System;
using System.Windows.Threading;
using Torvoto.Annotations;
using FenviDor.Hmi.Project;
using FenviDor.Workbench;
using HmiAutoRecoverStatuses;
using Unity;
using ProjectAutoRecovery;

namespace FenviDor.Hmi.AutoRecover
{
    public class HmiAutoRecoveringTask : IWorkbenchInitializedTask
    {
        #region Fields

        private readonly IUnityContainer _container;
        private readonly IWorkbench _workbench;
        private readonly IMessageLoop _messageLoop;
        private readonly IHmiProjectService _hmiProjectService;
        /// <summary>
        /// Not readonly because Execute sets it and RecoverProject clears it, so it holds the
        /// service only between the check and the single recovery.
        /// </summary>
        private ProjectRecoveryService _projectRecoveryService;

        #endregion Fields

        #region Constructs

        public HmiAutoRecoveringTask([NotNull] IUnityContainer container, [NotNull] IWorkbench workbench,
            [NotNull] IMessageLoop messageLoop, [NotNull] IHmiProjectService hmiProjectService)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (workbench == null)
            {
                throw new ArgumentNullException("workbench");
            }

            if (messageLoop == null)
            {
                throw new ArgumentNullException("messageLoop");
            }

            if (hmiProjectService == null)
            {
                throw new ArgumentNullException("hmiProjectService");
            }

            _container = container;
            _workbench = workbench;
            _messageLoop = messageLoop;
            _hmiProjectService = hmiProjectService;
        }

        #endregion Constructs

        #region Public Methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Execute()
        {
            _projectRecoveryService = _container.Resolve<ProjectRecoveryService>();
            bool value = _projectRecoveryService.CheckForRecovery();

            // The status is registered whether or not recovery is pending, so other code can
            // resolve it either way.
            _container.RegisterInstance<IHmiAutoRecoverStatus>(new HmiAutoRecoverStatus(value));

            if (value)
            {
                // Subscribing only when recovery is pending means RecoverProject is queued only
                // when there is something to recover.
                _workbench.MainWindow.Loaded += OnMainWindowLoaded;
            }

            _hmiProjectService.ProjectLoaded += OnProjectLoaded;
            _hmiProjectService.ProjectClosed += OnProjectsClosed;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnProjectLoaded(object sender, HmiProjectEventArgs e)
        {
            // One service is resolved for each loaded project; Attach binds it to that project
            // before the project's services expose it as IHmiAutoRecoverService.
            HmiAutoRecoverService autoRecoverService = _container.Resolve<HmiAutoRecoverService>();

            autoRecoverService.Attach(e.Project);

            e.Project.Services.AddService(typeof(IHmiAutoRecoverService), autoRecoverService);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnProjectsClosed(object sender, HmiProjectEventArgs e)
        {
            // The cast assumes every closed project's AutoRecoverService is an
            // HmiAutoRecoverService; any other type throws InvalidCastException.
            var autoRecoverService = (HmiAutoRecoverService)e.Project.Services.AutoRecoverService;
            autoRecoverService.Dettach();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnMainWindowLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unsubscribing first means a later Loaded event cannot queue a second recovery
            // against the field that RecoverProject clears.
            _workbench.MainWindow.Loaded -= OnMainWindowLoaded;

            //主窗口消息处理完后自动恢复当前的情况.
            _messageLoop.Dispatcher.BeginInvoke(new Action(RecoverProject), DispatcherPriority.Normal, new object[0]);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RecoverProject()
        {
            _projectRecoveryService.Recover();
            // The field is cleared after the one-time recovery, so running this again would throw
            // NullReferenceException.
            _projectRecoveryService = null;
        }

        #endregion Public Methods
    }
}
