/*
 * Wires the HMI module's services into a Unity container through one public entry point, Register,
 * which checks the container and then calls a fixed sequence of private helpers, each filling one
 * area such as tasks, recovery, options, project registers, checkers and search. Most type
 * mappings use ContainerControlledLifetimeManager, so each is built once per container and then
 * shared. Groups that consumers read as a set, such as workbench tasks, recovers, project service
 * registers and search providers, get distinct names so ResolveAll returns them together.
 * Factories and option objects are created here, filled with defaults and registered as ready
 * instances, while transform and build registrations come from their own registries.
 */
namespace FenviDor.Hmi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using AddressSearchProviders;
    using Torvoto.Annotations;
    using FenviDor.Build;
    using FenviDor.Hmi.AutoRecover;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Macro;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Models.Text;
    using FenviDor.Hmi.Options;
    using FenviDor.Hmi.SearchAndReplace;
    using FenviDor.Hmi.SystemPerformance;
    using FenviDor.Hmi.Transform;
    using FenviDor.HMI;
    using FenviDor.HMI.Controls;
    using FenviDor.HMI.Window;
    using FenviDor.HMI.Window.AutoRecover;
    using FenviDor.Hmi.SplashScreen;
    using FenviDor.Hmi.FontStyleLibrary;
    using FenviDor.Project;
    using FenviDor.Workbench;
    using Unity; using Unity.Lifetime;
    using ProductInfo;

    /// <summary>
    /// HMI Unity IoC 注册器
    /// </summary>
    public static class HmiUnityRegistry
    {
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="container">Unity 容器</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Register([NotNull]IUnityContainer container)
        {
            // A null container is rejected before any registration runs, so the container is never
            // left partly filled by this method.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // With ContainerControlledLifetimeManager, every resolve of IHmiProductInformation
            // from this container returns the same ProductInformation object.
            container.RegisterType<IHmiProductInformation, ProductInformation>(new ContainerControlledLifetimeManager());

            // Unity builds mapped types lazily, so this order matters mainly where two helpers map
            // the same type and name, in which case the later registration replaces the earlier
            // one.
            RegisterInitializationTasks(container);

            RegisterWorkbenchTasks(container);

            RegisterRecovering(container);

            RegisterOptions(container);

            RegisterTransform(container);

            RegisterPersistences(container);

            RegisterProjectServiceRegisters(container);

            container.RegisterType<IGraphicModelMapper, GraphicModelMapper>(new ContainerControlledLifetimeManager());

            RegisterTextFactories(container);

            RegisterCheckers(container);

            RegisterGraphicsCheck(container);

            RegisterComponentAddresses(container);

            RegisterSearchAndReplace(container);
        }

        /// <summary>
        /// NoInlining keeps each helper as its own stack frame, so an exception thrown during
        /// registration shows which helper it came from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterTransform(IUnityContainer container)
        {
            // Hands the same container to the transform module's own registrar.
            Transform.UnityRegister.Register(container);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterInitializationTasks(IUnityContainer container)
        {
            // The name makes this mapping visible to ResolveAll on IInitializationTask, which
            // skips unnamed registrations.
            container.RegisterType<IInitializationTask, HmiInitializationTask>("HmiInitializationTask", new ContainerControlledLifetimeManager());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterWorkbenchTasks(IUnityContainer container)
        {
            // Each workbench task needs its own name; reusing a name would replace the earlier
            // mapping instead of adding another task.
            container.RegisterType<IWorkbenchInitializedTask, HmiAutoRecoveringTask>("AutoRecoveringTask", new ContainerControlledLifetimeManager());
            container.RegisterType<IWorkbenchInitializedTask, SplashScreenTask>("SplashScreenTask", new ContainerControlledLifetimeManager());
            container.RegisterType<IWorkbenchInitializedTask, MacroPasswordConfigTask>("MacroPasswordConfigTask", new ContainerControlledLifetimeManager());
            container.RegisterType<IWorkbenchInitializedTask, HmiAutoSystemOptimzieTask>("AutoSystemPerformace", new ContainerControlledLifetimeManager());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterRecovering(IUnityContainer container)
        {
            // No lifetime manager is given, so this mapping is transient: each resolve under this
            // name builds a new view.
            container.RegisterType<RecoveringInformationView, RecoveringInformationView>("RecoveringInformationView");
            // The IEnumerable factory below caches its array after the first resolve, so an
            // IRecover registered after that point is missing from the cached array.
            container.RegisterType<FenviDor.Hmi.AutoRecover.IRecover, WindowRecover>("WindowRecover", new ContainerControlledLifetimeManager());
            // Makes IEnumerable of IRecover an array of every named IRecover registration (ResolveAll),
            // here only "WindowRecover", so an unnamed IRecover would be left out. (A mapping to the
            // array type fails under Unity 5, which builds the array through its int constructor.)
            container.RegisterFactory<IEnumerable<FenviDor.Hmi.AutoRecover.IRecover>>(c => c.ResolveAll<FenviDor.Hmi.AutoRecover.IRecover>().ToArray(), new ContainerControlledLifetimeManager());
            // One options object is registered both as its concrete type and as
            // IAutoRecoverOptions, so consumers of either get the same instance and see the same
            // settings.
            var recoverOptions = new AutoRecoverOptions();
            container.RegisterInstance(recoverOptions);
            container.RegisterInstance<IAutoRecoverOptions>(recoverOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterOptions(IUnityContainer container)
        {
            // Both option objects follow the same pattern: one instance behind the concrete type
            // and its interface, so settings are shared between the two.
            var windowDesignerOptions = new WindowDesignerOptions();
            container.RegisterInstance(windowDesignerOptions);
            container.RegisterInstance<IWindowDesignerOptions>(windowDesignerOptions);
            var newWindowPositionOptions = new NewWindowPositionOptions();
            container.RegisterInstance(newWindowPositionOptions);
            container.RegisterInstance<INewWindowPositionOptions>(newWindowPositionOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterProjectServiceRegisters(IUnityContainer container)
        {
            // Nine named registers, each a per-container singleton; ResolveAll on
            // IHmiProjectServiceRegister yields all of them because every name differs.
            container.RegisterType<IHmiProjectServiceRegister, WindowServiceRegister>("WindowServiceRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, WatchAddressTableRegister>("WatchAddressTableRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, UserLevelRegister>("UserLevelRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, UserPermissionRegister>("UserPermissionRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, FontTemplateRegister>("FontTemplateRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, DeviceTagLibraryRegister>("DeviceTagLibraryRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, FontStyleLibraryRegister>("FontStyleLibraryRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, VariableTagLibraryRegister>("VariableTagLibraryRegister", new ContainerControlledLifetimeManager());
            container.RegisterType<IHmiProjectServiceRegister, OPCUANodeRegister>("OPCUANodeRegister", new ContainerControlledLifetimeManager());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterSearchAndReplace(IUnityContainer container)
        {
            // Mapping the type to itself with a singleton lifetime gives every consumer the same
            // manager.
            container.RegisterType<SearchAndReplaceManager, SearchAndReplaceManager>(new ContainerControlledLifetimeManager());
            // Makes IEnumerable of ISearchAndReplaceProvider an array of every named provider so that
            // SearchAndReplaceManager can take all providers in one resolve. Each provider must be
            // registered with a name, such as "Address", to be part of it.
            container.RegisterFactory<IEnumerable<ISearchAndReplaceProvider>>(c => c.ResolveAll<ISearchAndReplaceProvider>().ToArray(), new ContainerControlledLifetimeManager());
            // The array factory above runs on first resolve and is then cached, so a provider
            // registered after IEnumerable<ISearchAndReplaceProvider> is first resolved will not
            // appear in it.
            container.RegisterType<ISearchAndReplaceProvider, AddressSearchProvider>("Address", new ContainerControlledLifetimeManager());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterComponentAddresses(IUnityContainer container)
        {
            // RegisterDefault fills the factory before it is shared, so the first consumer already
            // sees the default providers, and any later additions change this one shared instance.
            var componentAddressProviderFactory = new ComponentAddressProviderFactory();
            componentAddressProviderFactory.RegisterDefault();
            container.RegisterInstance<IComponentAddressProviderFactory>(componentAddressProviderFactory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterGraphicsCheck(IUnityContainer container)
        {
            // Defaults are loaded before registration, so resolving ILocationCheckerFactory always
            // returns this single, already-populated object.
            var checkerFactory = new LocationCheckerFactory();
            checkerFactory.RegisterDefault();
            container.RegisterInstance<ILocationCheckerFactory>(checkerFactory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterCheckers(IUnityContainer container)
        {
            // The same create, fill and register pattern applies to the rule checker factory.
            var checkerFactory = new CheckerFactory();
            checkerFactory.RegisterDefault();
            container.RegisterInstance<ICheckerFactory>(checkerFactory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterTextFactories(IUnityContainer container)
        {
            // The searcher and replacer factories are separate instances, each filled with its own
            // defaults before registration.
            var textSearcherFactory = new TextSearcherFactory();
            textSearcherFactory.RegisterDefault();
            container.RegisterInstance<ITextSearcherFactory>(textSearcherFactory);

            // RegisterDefault runs before RegisterInstance, so no consumer can resolve an empty
            // replacer factory.
            var textReplacerFactory = new TextReplacerFactory();
            textReplacerFactory.RegisterDefault();
            container.RegisterInstance<ITextReplacerFactory>(textReplacerFactory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterPersistences(IUnityContainer container)
        {
            // Build-side persistence registrations come from BuildUnityRegistry, which receives
            // the same container and can therefore replace mappings made earlier under the same
            // type and name.
            FenviDor.Build.BuildUnityRegistry.Register(container);
        }
    }
}
