/*
 * Startup task that runs after the workbench is initialized. It asks a container-resolved recovery
 * service whether a previous session needs recovering and registers that answer in the container
 * as a status object. When recovery is needed, it waits for the main window to load and then
 * queues the recovery on the message loop's dispatcher. For each loaded project it attaches a
 * fresh auto-recover service and adds it to the project's services, and it detaches that service
 * when the project closes.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Workbench;
using Unity;

namespace FenviDor.Hmi.AutoRecover
{
    public class HmiAutoRecoveringTask : IWorkbenchInitializedTask
    {
        private readonly IUnityContainer container;
        private readonly IWorkbench workbench;
        private readonly IMessageLoop messageLoop;

        private readonly Project.IHmiProjectService hmiProjectService;

        /// <summary>
        /// Holds the recovery service from Execute until RecoverProject runs, then it is cleared.
        /// </summary>
        private ProjectRecovery.AutoRecoverService recoveryService;

        public HmiAutoRecoveringTask([NotNull] IUnityContainer container,
            [NotNull] IWorkbench workbench,
            [NotNull] IMessageLoop messageLoop,
            [NotNull] Project.IHmiProjectService hmiProjectService)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            if (workbench == null)
                throw new ArgumentNullException("workbench");
            if (messageLoop == null)
                throw new ArgumentNullException("messageLoop");
            if (hmiProjectService == null)
                throw new ArgumentNullException("hmiProjectService");

            this.container = container;
            this.workbench = workbench;
            this.messageLoop = messageLoop;
            
            this.hmiProjectService = hmiProjectService;
        }

        public void Execute()
        {
            recoveryService = container.Resolve<ProjectRecovery.AutoRecoverService>();
            var needRecover = recoveryService.CheckForRecovery();

            // Registered during Execute, before the recovery and project handlers below are
            // subscribed.
            container.RegisterInstance<IHmiAutoRecoverStatus>(new AutoRecoverModels.AutoRecoverStatus(needRecover));

            if (needRecover)
                workbench.MainWindow.Loaded += OnMainWindowLoaded;

            hmiProjectService.ProjectLoaded += OnProjectLoaded;

            hmiProjectService.ProjectClosed += OnProjectClosed;
        }

        private void OnProjectLoaded(object sender, Project.HmiProjectEventArgs e)
        {
            var service = container.Resolve<HmiAutoRecoverService>();

            service.Attach(e.Project);
            ((FsServiceContainer)e.Project.Services).AddService(typeof(IHmiAutoRecoverService), service);
        }
        
        /// <summary>
        /// The casts assume the project's services are an FsServiceContainer whose
        /// AutoRecoverService is the HmiAutoRecoverService added in OnProjectLoaded; otherwise the
        /// cast throws.
        /// </summary>
        private static void OnProjectClosed(object sender, Project.HmiProjectEventArgs e) => ((HmiAutoRecoverService)((FsServiceContainer)e.Project.Services).AutoRecoverService).Dettach();

        private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means a second Loaded event cannot start recovery again.
            workbench.MainWindow.Loaded -= OnMainWindowLoaded;

            // BeginInvoke queues the recovery, so it runs after this Loaded handler has returned
            // rather than inside it.
            messageLoop.Dispatcher.BeginInvoke(new Action(RecoverProject));
        }

        private void RecoverProject()
        {
            recoveryService.Recover();
            recoveryService = null;
        }
    }
}
