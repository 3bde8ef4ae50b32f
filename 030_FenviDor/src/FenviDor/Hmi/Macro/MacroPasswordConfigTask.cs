/*
 * Wires the macro password service into each loaded HMI project. Execute subscribes to the project
 * service's load and close events. On load, a service instance is resolved from the container, its
 * password status is initialised and it is registered in the project's own service collection. On
 * close, the same instance has its status initialised again.
 */
namespace FenviDor.Hmi.Macro
{
    using Torvoto.Annotations;
    using FenviDor;
    using FenviDor.Hmi.Macro;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;
    using FenviDor.Workbench;
    using Unity; using Unity.Resolution;
    using System;

    public class MacroPasswordConfigTask : IWorkbenchInitializedTask
    {
        private readonly IUnityContainer container;
        private readonly IHmiProjectService hmiProjectService;
        private IMacroPasswordConfigService macroPasswordConfigService;

        public MacroPasswordConfigTask([NotNull] IUnityContainer container, [NotNull] IHmiProjectService hmiProjectService)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (hmiProjectService == null)
            {
                throw new ArgumentNullException("hmiProjectService");
            }
            this.container = container;
            this.hmiProjectService = hmiProjectService;
        }

        public void Execute()
        {
            this.hmiProjectService.ProjectLoaded += new EventHandler<HmiProjectEventArgs>(this.OnProjectLoaded);
            this.hmiProjectService.ProjectClosed += new EventHandler<HmiProjectEventArgs>(this.OnProjectClosed);
        }

        private void OnProjectLoaded(object sender, HmiProjectEventArgs e)
        {
            // The concrete type is resolved with no overrides; the field keeps this instance so
            // OnProjectClosed can reach it.
            this.macroPasswordConfigService = this.container.Resolve<MacroPasswordConfigService>(new ResolverOverride[0]);
            this.macroPasswordConfigService.InitPasswordStatus();
            e.Project.Services.AddService(typeof(IMacroPasswordConfigService), this.macroPasswordConfigService);
        }

        private void OnProjectClosed(object sender, HmiProjectEventArgs e)
        {
            // Relies on a project having been loaded first, since the field is only assigned in
            // OnProjectLoaded.
            this.macroPasswordConfigService.InitPasswordStatus();
        }
    }
}
