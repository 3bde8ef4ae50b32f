/*
 * Fills a Unity container with the HMI module's services: startup and workbench tasks, recoverers,
 * project service registers and search-and-replace providers are added as named mappings under
 * shared interfaces, so several coexist for one interface. Option objects are created here and
 * registered as instances under both their concrete type and their interface. Text, checker,
 * location and address factories get RegisterDefault called before being stored. Two other
 * modules' registries run midway on the same container.
 */
using Torvoto.Infrastructure.EnterpriseLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using FenviDor.Build;
using FenviDor;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Text;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.HMI;
using FenviDor.HMI.Controls;
using FenviDor.HMI.Window;
using FenviDor.Project;
using FenviDor.Workbench;
using Torvoto.Annotations;
using Unity; using Unity.Lifetime;
using ProductInfo;

namespace FenviDor.Hmi
{
    /// <summary>
    /// Static holder with a single entry point; it keeps no state of its own, so each call writes
    /// only to the container passed in.
    /// </summary>
    public static class HmiUnityRegistry
    {
        /// <summary>
        /// NoInlining keeps Register as its own method frame, so it always shows up by name in
        /// stack traces and profiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Register([NotNull] IUnityContainer container)
        {
            // Throwing before the first registration means a null argument leaves nothing half
            // registered.
            if (container == null) throw new ArgumentNullException("container");

            // ContainerControlledLifetimeManager gives one instance per container, built on first
            // resolve and reused for every later resolve of this mapping.
            container.RegisterType<IHmiProductInformation, ValneNixProductInformation>(
                new ContainerControlledLifetimeManager());

            // The name lets several implementations share one interface; reusing a name for the
            // same interface would replace the earlier mapping instead of adding another.
            container.RegisterType<IInitializationTask, HmiInitializationTask>("HmiInitializationTask",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IWorkbenchInitializedTask, AutoRecover.HmiAutoRecoveringTask>("AutoRecoveringTask",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IWorkbenchInitializedTask, SplashScreen.SplashScreenTask>("SplashScreenTask",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IWorkbenchInitializedTask, Macro.MacroPasswordConfigTask>("MacroPasswordConfigTask",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IWorkbenchInitializedTask, SystemPerformance.HmiAutoSystemOptimzieTask>(
                "AutoSystemPerformace", new ContainerControlledLifetimeManager());

            container.RegisterType<IWorkbenchInitializedTask, FenviDor.Main.ContinuousLinq.ContinuousLinqTask>(
                "ContinuousLinqTask", new ContainerControlledLifetimeManager());

            // No lifetime manager is given, so this mapping is transient and each resolve under
            // this name builds a new view.
            container.RegisterType<RecoveringInformationView, RecoveringInformationView>("RecoveringInformationView");

            container.RegisterType<IRecover, HMI.Window.AutoRecover.WindowRecover>("WindowRecover",
                new ContainerControlledLifetimeManager());

            // The factory makes IEnumerable<IRecover> resolve to every named IRecover
            // registration (ResolveAll); an unnamed one would be left out. The singleton lifetime
            // builds the array once on first resolve, so IRecover types registered after that are
            // not in it.
            container.RegisterNamedSequence<IRecover>();

            // One object is shared by both registrations below, so resolving AutoRecoverOptions or
            // IAutoRecoverOptions yields the same instance and a change made through one is seen
            // through the other.
            var autoRecoverOptions = new AutoRecoverOptions();

            container.RegisterInstance(autoRecoverOptions);

            container.RegisterInstance<IAutoRecoverOptions>(autoRecoverOptions);

            // Same two-way registration of one shared instance as for the auto-recover options.
            var windowDesignerOptions = new WindowDesignerOptions();

            container.RegisterInstance(windowDesignerOptions);
            container.RegisterInstance<IWindowDesignerOptions>(windowDesignerOptions);

            // Same two-way registration of one shared instance as for the auto-recover options.
            var newWindowPositionOptions = new NewWindowPositionOptions();

            container.RegisterInstance(newWindowPositionOptions);

            container.RegisterInstance<INewWindowPositionOptions>(newWindowPositionOptions);

            // These registries receive the same container; any mapping they add with the same type
            // and name as one above replaces it, and later lines here can replace theirs.
            Transform.UnityRegister.Register(container);

            BuildUnityRegistry.Register(container);

            // Each project service register is a named singleton under IHmiProjectServiceRegister,
            // so resolving all of them returns one instance per name.
            container.RegisterType<IHmiProjectServiceRegister, WindowServiceRegister>("WindowServiceRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, HMI.Controls.WatchAddressTableRegister>(
                "WatchAddressTableRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, UserLevelRegister>("UserLevelRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, UserPermissionRegister>("UserPermissionRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, HMI.Controls.FontTemplateRegister>(
                "FontTemplateRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, DeviceTagLibraryRegister>("DeviceTagLibraryRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, DeviceStructTagLibraryRegister>("DeviceStructTagLibraryRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, FontStyleLibraryRegister>(
                "FontStyleLibraryRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, VariableTagLibraryRegister>(
                "VariableTagLibraryRegister",
                new ContainerControlledLifetimeManager());

            container.RegisterType<IHmiProjectServiceRegister, HMI.Controls.OPCUANodeRegister>("OPCUANodeRegister",
                new ContainerControlledLifetimeManager());

            // Registered without a name, this is the default mapping returned by a plain Resolve
            // of IGraphicModelMapper.
            container.RegisterType<IGraphicModelMapper, GraphicModelMapper>(new ContainerControlledLifetimeManager());

            // RegisterDefault runs before the factory enters the container, so every consumer
            // receives a factory on which that call has already been made.
            var textSearcherFactory = new TextSearcherFactory();

            textSearcherFactory.RegisterDefault();

            container.RegisterInstance<ITextSearcherFactory>(textSearcherFactory);

            var textReplacerFactory = new TextReplacerFactory();

            textReplacerFactory.RegisterDefault();

            container.RegisterInstance<ITextReplacerFactory>(textReplacerFactory);

            // Same pattern: the factory is set up first and then stored as one shared instance
            // under its interface.
            var checkerFactory = new CheckerFactory();

            checkerFactory.RegisterDefault();

            container.RegisterInstance<ICheckerFactory>(checkerFactory);

            // add check position info
            var locationCheckFactory = new LocationCheckerFactory();

            locationCheckFactory.RegisterDefault();

            container.RegisterInstance<ILocationCheckerFactory>(locationCheckFactory);

            // Same set-up-then-register pattern as the factories above.
            var componentAddressProviderFactory = new ComponentAddressProviderFactory();

            componentAddressProviderFactory.RegisterDefault();

            container.RegisterInstance<IComponentAddressProviderFactory>(componentAddressProviderFactory);

            // Singleton under its own concrete type, so every consumer of the manager shares one
            // instance.
            container.RegisterType<SearchAndReplaceManager, SearchAndReplaceManager>(
                new ContainerControlledLifetimeManager());

            // Same factory as for IRecover: consumers get every named
            // ISearchAndReplaceProvider, including "Address" registered below, because the array
            // is built on first resolve, not here.
            container.RegisterNamedSequence<ISearchAndReplaceProvider>();

            // The name "Address" must stay unique among ISearchAndReplaceProvider mappings; a
            // second mapping with it would replace this one.
            container.RegisterType<
                ISearchAndReplaceProvider, AddressSearch.AddressSearchProvider
                >("Address",
                    new ContainerControlledLifetimeManager());
        }
    }
}
