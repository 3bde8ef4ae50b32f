/*
 * Ties an auto system optimize service to the lifetime of each HMI project. Execute subscribes to
 * project load and close events, and to the main window's close event when a workbench window
 * exists. On load, a service is resolved from the Unity container, attached, and registered in the
 * project's service collection under its interface. On project close or main window close, that
 * registered instance is read back and detached.
 */
using System;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Annotations;
using FenviDor.Hmi.AutoSystemOptimize;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Workbench;
using Unity;

namespace FenviDor.Hmi.SystemPerformance
{
    public class HmiAutoSystemOptimzieTask : IWorkbenchInitializedTask
    {
        private readonly IUnityContainer container;
        private readonly IHmiProjectService hmiProjectService;

        public HmiAutoSystemOptimzieTask([NotNull] IUnityContainer container,
            [NotNull] IHmiProjectService hmiProjectService)
        {
            this.container = container ?? throw new ArgumentNullException(nameof(container));
            this.hmiProjectService = hmiProjectService ?? throw new ArgumentNullException(nameof(hmiProjectService));
        }

        public void Execute()
        {
            this.hmiProjectService.ProjectLoaded += HmiProjectLoaded;
            this.hmiProjectService.ProjectClosed += HmiProjectClosed;
            // The window-close handler is added only if the workbench and its main window already
            // exist when Execute runs; otherwise only ProjectClosed detaches the service.
            var workbench = WorkbenchSingleton.Workbench;
            if (workbench != null && workbench.MainWindow != null)
            {
                WorkbenchSingleton.Workbench.MainWindow.Closed += OnMainWindowClosed;
            }
        }

        private void OnMainWindowClosed(object ingnore, EventArgs e)
        {
            // The service is found through the current project rather than event arguments, so
            // with no open project nothing is detached.
            var service = HmiServices.ProjectService.CurrentProject?.Services
                .AutoSystemOptimzieService;
            service?.Dettach();
        }

        private void HmiProjectLoaded(object ingnore, HmiProjectEventArgs e)
        {
            // The service is resolved and attached on each load, then registered under the
            // interface type so that the close handlers can find this same instance through the
            // project's services.
            var service = container.Resolve<HmiAutoSystemOptimzieService>();
            service.Attach();
            e.Project.Services.AddService(typeof(IHmiAutoSystemOptimzieService), service);
        }

        private void HmiProjectClosed(object ingnore, HmiProjectEventArgs e)
        {
            var service = e.Project.Services.AutoSystemOptimzieService;
            service.Dettach();
        }
    }
}
