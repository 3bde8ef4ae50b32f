namespace Torvoto.Infrastructure.EnterpriseLibrary
{
    using Torvoto.Presentation.Services;
    using Torvoto.Services;

    using Unity;
    using Unity.Lifetime;

    /// <summary>
    ///     Run once by the program's start, before anything resolves a service: creates the Unity container and its
    ///     <see cref="UnityDependencyResolver"/>, hands that to <see cref="IoC"/>, and registers the base services that
    ///     the add-ins' registries (e.g. <c>UnityRegistry</c>) take for granted.
    /// </summary>
    public static class DependencyResolverStartup
    {
        public static IUnityContainer Start()
        {
            var container = new UnityContainer();
            IoC.Initialize(new UnityDependencyResolver(container));

            // Caliburn's view models and window manager look their services up in the same container.
            Caliburn.Micro.IoC.GetInstance = (service, key) => ((IUnityContainer)container).Resolve(service, key);
            Caliburn.Micro.IoC.GetAllInstances = service => container.ResolveAll(service);
            Caliburn.Micro.IoC.BuildUp = instance => container.BuildUp(instance.GetType(), instance);

            container.RegisterType<ILoggingService, TraceLoggingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStringParser, ResourceStringParser>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFileSystem, FileSystem>(new ContainerControlledLifetimeManager());
            container.RegisterType<DefaultMessageService>(new ContainerControlledLifetimeManager());
            container.RegisterFactory<Torvoto.Services.IMessageService>(c => c.Resolve<DefaultMessageService>());

            return container;
        }
    }
}
