/*
 * Wires build-related operation services into each loaded HMI project and stops GUI processes when
 * the workbench unloads. Execute only subscribes the two handlers, so nothing else happens until
 * it has run. Both handlers rely on the container, the process host and the logger captured at
 * construction.
 */
using System;
using App.Build.ReBuilding;
using App.Build.Uploading;
using BuildOperations;
using BuildSimulation;
using CleanOperations;
using DownloadOperations;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Workbench;
using ICSharpCode.SharpDevelop.Gui;
using Unity;
using Packaging;
using AppServiceBuild;

namespace GuiLifecycle {
    internal class WorkbenchLifecycleTask : IWorkbenchInitializedTask {
        private readonly GuiProcessHost guiProcessManager;
        private readonly ILoggingService loggingService;
        private readonly IHmiProjectService hmiProjectService;
        private readonly IUnityContainer container;

        public WorkbenchLifecycleTask([NotNull] GuiProcessHost guiProcessManager, [NotNull] ILoggingService loggingService,
                                      [NotNull] IHmiProjectService hmiProjectService, [NotNull] IUnityContainer container) {
            // Each dependency is checked so a missing one fails at construction rather than later
            // inside an event handler.
            if (guiProcessManager == null)
                throw new ArgumentNullException("guiProcessManager");
            if (loggingService == null)
                throw new ArgumentNullException("loggingService");
            if (hmiProjectService == null)
                throw new ArgumentNullException("hmiProjectService");
            if (container == null)
                throw new ArgumentNullException("container");
            this.guiProcessManager = guiProcessManager;
            this.loggingService = loggingService;
            this.hmiProjectService = hmiProjectService;
            this.container = container;
        }

        public void Execute() {
            // Execute is not guarded against repeated calls, and each call adds one more
            // subscription to both events.
            WorkbenchSingleton.WorkbenchUnloaded += this.OnWorkbenchUnloaded;
            this.hmiProjectService.ProjectLoaded += this.OnProjectLoaded;
        }

        private void OnProjectLoaded(object sender, HmiProjectEventArgs e) {
            // Runs on every project load and registers each operation interface in that project's
            // own service collection, mapped to a concrete type resolved from the container.
            e.Project.Services.AddService(typeof (IBuildOperation), this.container.Resolve<BuildOperation>());
            e.Project.Services.AddService(typeof (IRebuildOperation), this.container.Resolve<RebuildOperation>());
            e.Project.Services.AddService(typeof (ICleanOperation), this.container.Resolve<CleanOperation>());
            e.Project.Services.AddService(typeof (IDownloadOperation), this.container.Resolve<BuildDownloadOperation>());
            e.Project.Services.AddService(typeof (IPackageOperation), this.container.Resolve<PackageOperation>());
            e.Project.Services.AddService(typeof (IUploadOperation), this.container.Resolve<UploadOperation>());
            e.Project.Services.AddService(typeof (ISimulateOperation), this.container.Resolve<SimulationOperation>());
            e.Project.Services.AddService(typeof (ICloudDownloadOperation), this.container.Resolve<CloudDownloadOperation>());
            e.Project.Services.AddService(typeof (IDecompileOperation), this.container.Resolve<IDecompileOperation>());
        }

        private void OnWorkbenchUnloaded(object sender, EventArgs e) {
            // The catch keeps a failure in StopAll from propagating out of the unload event; the
            // error is logged with its exception instead.
            try {
                this.guiProcessManager.StopAll();
            } catch (Exception ex) {
                this.loggingService.Error("退出时关闭gui失败", ex);
            }
        }
    }
}
