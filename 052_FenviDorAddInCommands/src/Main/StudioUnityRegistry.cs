using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.View;
using Unity;
using Unity.Lifetime;

namespace FenviDor.Main
{
    /// <summary>
    /// The program's own registrations, run by the add-in's registry before the modules' registries.
    /// </summary>
    public static class StudioUnityRegistry
    {
        public static void Register([NotNull] IUnityContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            // The dialogs and windows are shown through IWindowManager (IoC.Get<IWindowManager>()); the
            // program's window manager is FsWindowManager, which nothing else registers. It takes the
            // IFsOptions that UnityRegistry.RegisterOptions registers.
            container.RegisterType<IWindowManager, FsWindowManager>(new ContainerControlledLifetimeManager());
        }
    }
}
