/*
 * Registers the graph library language service in a Unity container with a container-controlled
 * lifetime, so every resolve from that container shares one instance. Throws on a null container.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Options;
using Unity; using Unity.Lifetime;

namespace FenviDor.HMI
{
    public static class GraphLibraryUnityRegistry
    {
        public static void Register([NotNull]IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            container.RegisterType<IGraphLibraryLanguageService, GraphLibraryLanguageService>(
                new ContainerControlledLifetimeManager());
        }
    }
}
