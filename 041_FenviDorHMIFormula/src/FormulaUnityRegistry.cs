/*
 * Registers the recipe module's project-creation handler and project updater with a Unity
 * container, each under its own name as one shared instance.
 */
namespace FenviDor.HMI.Formula
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.HMIWizard;
    using FenviDor.Hmi.Project;

    using Unity; using Unity.Lifetime;

    public static class FormulaUnityRegistry
    {
        public static void Register([NotNull] IUnityContainer container)
        {
            if(container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Named registrations let these sit alongside other implementations of the same
            // interfaces, and ContainerControlledLifetimeManager makes the container reuse one
            // instance of each.
            container.RegisterType<IHmiProjectCreateHandler, FormulaProjectCreateHandler>("WindowsTransformer",
             new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectUpdater, FormulaProjectUpdater>("FormulaProjectUpdater", new ContainerControlledLifetimeManager());
        }
    }
}
