/*
 * Fills the Unity container passed to the constructor with the add-in's services, prebuilt objects
 * and factories, so later code can get them by interface. Register runs the private steps in a
 * fixed order and then hands the same container to the Studio, Hmi, graph library, HMI wizard and
 * formula registries, which can add to it or replace entries. Most services are per-container
 * singletons through ContainerControlledLifetimeManager. Several objects are built here and
 * registered as instances, and some factories read FsProjectService.CurrentProject only when
 * resolved. RegisterOptions is public and is not called by Register, so the caller must call it
 * separately.
 */
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Annotations;
using Torvoto.Presentation.Services;
using IMessageService = Torvoto.Presentation.Services.IMessageService;
using Torvoto.Services;
using FenviDor.AddIn.Implementation;
using FenviDor.AddIn.Implementation.Replacement.Address;
using FenviDor.Components;
using FenviDor.Components.GraphicAdapters;
using FenviDor.Device.Configuration;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Extensions;
using FenviDor.GraphicsDesigner.GraphicsClipboard;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Extenders;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Settings;
using FenviDor.HMI;
using FenviDor.HMI.Formula;
using FenviDor.HMI.HMISetting.HmiReplacing;
using FenviDor.HMI.HMISetting.PlcReplacing;
using FenviDor.HMI.HMISetting.StationNoSyncing;
using FenviDor.HMI.Window;
using FenviDor.Hmi;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Main;
using FenviDor.Models.HMI;
using FenviDor.Options;
using FenviDor.Pads.ErrorList;
using FenviDor.Pads.SearchAndReplace;
using FenviDor.Project;
using FenviDor.Reference;
using FenviDor.ReferenceImp;
using FenviDor.Services;
using FenviDor.UI;
using FenviDor.Update;
using FenviDor.Wizard;
using Unity; using Unity.Lifetime; using Unity.Injection;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AddressLabelReferenceDisplayNameProvider = FenviDor.ReferenceImp.AddressLabelReferenceDisplayNameProvider;
using AudioReferenceDisplayNameProvider = FenviDor.ReferenceImp.AudioReferenceDisplayNameProvider;
using DataSampleReferenceDisplayNameProvider = FenviDor.ReferenceImp.DataSampleReferenceDisplayNameProvider;
using DeviceReferenceDisplayNameProvider = FenviDor.ReferenceImp.DeviceReferenceDisplayNameProvider;
using FormulaReferenceDisplayNameProvider = FenviDor.HMI.Formula.FormulaReferenceDisplayNameProvider;
using FormulaUnityRegistry = FenviDor.HMI.Formula.FormulaUnityRegistry;
using GraphLibraryUnityRegistry = FenviDor.HMI.GraphLibraryUnityRegistry;
using GraphReferenceDisplayNameProvider = FenviDor.ReferenceImp.GraphReferenceDisplayNameProvider;
using HmiUnityRegistry = FenviDor.Hmi.HmiUnityRegistry;
using HMIWindowReferenceDisplayNameProvider = FenviDor.HMI.Window.HMIWindowReferenceDisplayNameProvider;
using HmiWizardUnityRegistry = FenviDor.HMIWizard.HmiWizardUnityRegistry;
using IAddressDeviceManager = FenviDor.Models.HMI.IAddressDeviceManager;
using ObraFenerSettings = FenviDor.GraphicsDesigner.Settings.ObraFenerSettings;
using IGraphLibraryViewService = FenviDor.HMI.IGraphLibraryViewService;
using MacroReferenceDisplayNameProvider = FenviDor.ReferenceImp.MacroReferenceDisplayNameProvider;
using ProjectViewBinderFactory = FenviDor.GraphicsDesigner.Binders.ProjectViewBinderFactory;
using PropertiesDescriptorProviderFactory = FenviDor.Hmi.Descriptor.PropertiesDescriptorProviderFactory;
using PropertiesDescriptorProviderFactoryImpl = FenviDor.Descriptor.PropertiesDescriptorProviderFactoryImpl;
using StudioUnityRegistry = FenviDor.Main.StudioUnityRegistry;
using TextLibConfigInfo = FenviDor.HMI.TextLibConfigInfo;
using TextReferenceDisplayNameProvider = FenviDor.ReferenceImp.TextReferenceDisplayNameProvider;

namespace FenviDor.AddIn.Commands
{
    internal sealed class UnityRegistry
    {
        /// <summary>
        /// The caller's container; every step writes into it, and this class only adds
        /// registrations and never disposes it.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// NotNull is only an annotation, so the explicit check below is what actually stops a null
        /// container, with ArgumentNullException.
        /// </summary>
        public UnityRegistry([NotNull] IUnityContainer container)
        {
            if (container == null)
            {
                throw new System.ArgumentNullException(nameof(container));
            }

            this._container = container;
        }

        public void Register()
        {
            // Registered first, so any factory or constructor resolved later in this method gets
            // this one aggregator instance, under Caliburn's interface too.
            var eventAggregator = new EventAggregator { DelayedHandlerDuplicationRemoval = true };
            this._container.RegisterInstance(typeof(IEventAggregator), eventAggregator);
            // Both keys return one object, so code that gets the aggregator through either
            // interface shares the same instance.
            this._container.RegisterInstance(typeof(Caliburn.Micro.IEventAggregator), eventAggregator);

            RegisterServices();

            // Besides the station-number replacer, this step also registers the error report,
            // message, child-wizard and update-provider singletons.
            RegisterStationNoReplacers(); //站号替换相关.
            RegisterPlcReplacers(); //Plc替换相关.

            // Unity resolves lazily, so these steps need not run in dependency order; order only
            // matters when two steps register the same type and name, where the later one wins.
            RegisterReferenceKeyDisplayNameProviders();
            RegisterReferenceReadables();

            // The creator tables are read now, so entries added to them after Register runs never
            // reach the registered factory.
            RegisterVisualFactory();

            RegisterProjectViewBinderFactory();

            RegisterInitializationTasks();

            RegisterDesignerSettings();

            RegisterPlacementStrategyProvider(); //放置策略.

            RegisterPlacement(); //初始化Placement.

            RegisterHmiServices();

            RegisterConfigsServices();

            RegisterDesigner();

            // These run after the add-in's own steps, so any registration they make with the same
            // type and name replaces the one made above.
            StudioUnityRegistry.Register(this._container);
            HmiUnityRegistry.Register(this._container);
            GraphLibraryUnityRegistry.Register(this._container);
            HmiWizardUnityRegistry.Register(this._container);
            FormulaUnityRegistry.Register(this._container);

            // Resolving IEnumerable<IHmiProjectUpdater> runs the factory, which fills an array
            // with every named registration of the element type (ResolveAll). Unnamed ones are left
            // out. The lifetime manager caches that array on first resolve, so updaters registered
            // after that first resolve are not picked up.
            this._container.RegisterNamedSequence<IHmiProjectUpdater>();
        }

        /// <summary>
        /// Apart from the text-library factory and the transient replace service, every mapping
        /// here is a singleton created on first resolve.
        /// </summary>
        private void RegisterServices()
        {
            // No lifetime manager is given, so the factory runs on every resolve and returns the
            // TextLib of whichever project is current at that moment. CurrentProject does not need
            // to exist while Register runs.
            this._container.RegisterType<TextLibConfigInfo>(new InjectionFactory(
                (c) => FsProjectService.CurrentProject.TextLib));

            this._container.RegisterType(typeof(IFsProjectStatusService), typeof(FsProjectStatusService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IFontFileService), typeof(FontFileService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IGraphLibraryService), typeof(HMIGraphLibraryLibService),
                new ContainerControlledLifetimeManager());

            // Maps a second interface to the same class, HMIGraphLibraryLibService, that
            // IGraphLibraryService uses above.
            this._container.RegisterType(typeof(IGraphLibraryViewService), typeof(HMIGraphLibraryLibService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IFormulaViewService), typeof(FormulaViewService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(ITextLibService), typeof(TextLibService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IAudioService), typeof(AudioService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IDataSampleService), typeof(DataSampleService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IDeviceConfigurationService), typeof(DeviceConfigurationService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IStatusService), typeof(StatusServiceWrapper),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(ILanguageService), typeof(LanguageServiceWrapper),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IGraphicsMapper), typeof(GraphicsMapper),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IAddressDeviceManager), typeof(AddressDeviceManager),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(PropertiesDescriptorProviderFactory),
                typeof(PropertiesDescriptorProviderFactoryImpl), new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IContinusWaitingService), typeof(ContinusWaitingService),
                new ContainerControlledLifetimeManager());

            this._container.RegisterType(typeof(IContextualHelpService), typeof(DefaultContextualHelpService),
                new ContainerControlledLifetimeManager());

            // Transient, unlike the services around it: each resolve builds a new
            // DefaultHmiReplaceService, so no state carries from one resolve to the next.
            this._container.RegisterType(typeof(IHmiReplaceService), typeof(DefaultHmiReplaceService),
                new TransientLifetimeManager());
            this._container.RegisterType(typeof(IViewSettingsProvider), typeof(DefaultViewSettingsProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IStringTableService), typeof(StringTableService),
                new ContainerControlledLifetimeManager());
        }

        private void RegisterStationNoReplacers()
        {
            // No lifetime manager, so Unity's default applies and each resolve creates a new
            // DefaultStationNoReplaceService.
            this._container.RegisterType(typeof(IStationNoReplaceService), typeof(DefaultStationNoReplaceService));

            this._container.RegisterType<IErrorReportService, ErrorReportService>(
                new ContainerControlledLifetimeManager());

            this._container.RegisterType<IMessageService, DefaultMessageService>(
                new ContainerControlledLifetimeManager());

            // A single HMIChildWizard is shared by all resolves of IChildWizard for the
            // container's lifetime.
            this._container.RegisterType<IChildWizard, HMIChildWizard>(new ContainerControlledLifetimeManager());

            this._container.RegisterType<IUpdateServiceProvider, AddInUpdateServiceProvider>(
                new ContainerControlledLifetimeManager());
        }

        private void RegisterPlcReplacers()
        {
            // Also transient by default, matching the station-number replacer.
            this._container.RegisterType(typeof(IPlcReplaceService), typeof(DefaultPlcReplaceService));
        }

        /// <summary>
        /// The open project's references (its FsProject.References), as the address browser and the search pad
        /// resolve them (IAddressReference) and the reference list does ("&lt;type&gt;Reference" for each reference type).
        /// </summary>
        private void RegisterReferenceReadables()
        {
            // Unnamed, so a plain resolve of IAddressReference runs this factory, and it runs
            // again on each resolve against the current project.
            this._container.RegisterFactory<IAddressReference>(
                c => FsProjectService.CurrentProject.References.GetReadable(FenviDor.Hmi.Reference.ReferenceTypes.Address.TypeName));
            // Every public static field of ReferenceTypes is taken as a reference type; a field
            // holding another type makes the cast below throw during Register.
            foreach (var field in typeof(FenviDor.Hmi.Reference.ReferenceTypes).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                // typeName is declared inside the loop, so each lambda captures its own value. A
                // TypeName of "Foo" gives the registration name "FooReference", and its factory
                // calls GetReadable("Foo").
                var typeName = ((FenviDor.Hmi.Reference.ReferenceType)field.GetValue(null)).TypeName;
                this._container.RegisterFactory<IReferenceReadable>(typeName + "Reference",
                    c => FsProjectService.CurrentProject.References.GetReadable(typeName));
            }
        }

        /// <summary>
        /// Each provider is a named singleton, so resolving all IReferenceKeyDisplayNameProvider
        /// registrations returns one of each named class.
        /// </summary>
        private void RegisterReferenceKeyDisplayNameProviders()
        {
            // This one is named "DeviceReferenceDisplayNameConverter", not after its class, so a
            // lookup by name must use that exact string.
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(DeviceReferenceDisplayNameProvider), "DeviceReferenceDisplayNameConverter",
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(GraphReferenceDisplayNameProvider), nameof(GraphReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(HMIWindowReferenceDisplayNameProvider), nameof(HMIWindowReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(FormulaReferenceDisplayNameProvider), nameof(FormulaReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(DataSampleReferenceDisplayNameProvider), nameof(DataSampleReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(MacroReferenceDisplayNameProvider), nameof(MacroReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(AudioReferenceDisplayNameProvider), nameof(AudioReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(AddressLabelReferenceDisplayNameProvider), nameof(AddressLabelReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(TextReferenceDisplayNameProvider), nameof(TextReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(FontReferenceDisplayNameProvider), nameof(FontReferenceDisplayNameProvider),
                new ContainerControlledLifetimeManager());
            // The only unnamed provider: it is what a plain resolve returns, and it is left out
            // when all named providers are resolved.
            this._container.RegisterType(typeof(IReferenceKeyDisplayNameProvider),
                typeof(FormulaAddressReferenceDisplayNameProvider), new ContainerControlledLifetimeManager());
        }

        private void RegisterVisualFactory()
        {
            // Component, graph and window creators all go into this one factory, which is then
            // shared as a single instance.
            DefaultVisualFactory factory = new DefaultVisualFactory();

            //ComponentAdaptor.
            foreach (var kvp in ComponentAdapters.Creators) factory.RegisterCreator(kvp.Key, kvp.Value);

            //GraphAdaptor.
            foreach (var kvp in GraphAdapters.Creators) factory.RegisterCreator(kvp.Key, kvp.Value);

            //WindowAdaptor.
            foreach (var kvp in FenviDor.HMI.Window.WindowAdapters.Creators)
            {
                factory.RegisterCreator(kvp.Key, kvp.Value);
            }

            // Registered as an instance, so every resolve of IVisualFactory returns this object,
            // already filled.
            this._container.RegisterInstance(typeof(IVisualFactory), factory);
        }

        private void RegisterProjectViewBinderFactory()
        {
            // As with the visual factory, the binder table is copied in now and the filled factory
            // is shared as one instance.
            var factory = new ProjectViewBinderFactory();

            foreach (var kvp in FenviDor.GraphicsDesigner.Binders.ProjectViewBinders.GetBinders())
            {
                factory.RegisterBinder(kvp.Key, kvp.Value);
            }

            this._container.RegisterInstance(typeof(IProjectViewBinderFactory), factory);
        }

        private void RegisterInitializationTasks()
        {
            // Each initialization task is named after its class, which keeps all four in a
            // resolve-all over IInitializationTask, since unnamed registrations are skipped there.
            this._container.RegisterType<IInitializationTask, InitializationTaskForWindow>("InitializationTaskForWindow", new ContainerControlledLifetimeManager());
            this._container.RegisterType<IInitializationTask, InitializationTaskForCmEventArgs>("InitializationTaskForCmEventArgs", new ContainerControlledLifetimeManager());
            this._container.RegisterType<IInitializationTask, InitializationTaskForConfigs>("InitializationTaskForConfigs", new ContainerControlledLifetimeManager());
            this._container.RegisterType<IInitializationTask, ProjectContextServiceRegister>("ProjectContextServiceRegister", new ContainerControlledLifetimeManager());
        }

        private void RegisterDesignerSettings()
        {
            // One settings object is registered under two keys, so changes made through either are
            // seen by both.
            DesignerSettings designerSettings = new DesignerSettings();
            this._container.RegisterInstance(typeof(ObraFenerSettings), designerSettings);
            // The generic overload infers DesignerSettings, so this adds the concrete type as a
            // second key for the same object.
            this._container.RegisterInstance(designerSettings);
        }

        private void RegisterPlacementStrategyProvider()
        {
            this._container.RegisterInstance(typeof(IPlacementStrategyProvider),
                new DefaultPlacementStrategyProvider());
        }

        /// <summary>
        /// Register does not call this step; the caller has to call it before anything resolves the
        /// option interfaces.
        /// </summary>
        public void RegisterOptions()
        {
            // This single DefaultOptions object answers all eight keys below, so a change made
            // through any of these interfaces is visible through the others.
            var options = new DefaultOptions();

            this._container.RegisterInstance(typeof(IFsOptions), options);
            this._container.RegisterInstance(typeof(IProjectOptions), options);
            this._container.RegisterInstance(typeof(IGraphicsLibraryOptions), options);
            this._container.RegisterInstance(typeof(IBuildOptions), options);
            this._container.RegisterInstance(typeof(ObraFenerOptions), options);
            this._container.RegisterInstance(typeof(IDebugOptions), options);
            this._container.RegisterInstance(typeof(IAutoUpdateOption), options);
            this._container.RegisterInstance(typeof(DefaultOptions), options);
        }

        private void RegisterPlacement()
        {
            // Despite the step's name, what it registers is the address replacement context
            // factory, as a singleton.
            this._container.RegisterType(typeof(IAddressReplacementContextFactory), typeof(AddressReplacementContextFactory), new ContainerControlledLifetimeManager());
        }

        private void RegisterHmiServices()
        {
            // One HmiProjectService per container, shared by every consumer of IHmiProjectService.
            this._container.RegisterType<IHmiProjectService, HmiProjectService>(
                new ContainerControlledLifetimeManager());
        }

        private void RegisterConfigsServices()
        {
            // The five configuration strategies are all OEM implementations and all singletons,
            // each under its own interface.
            this._container.RegisterType<IHmiConfigStrategy, OemHmiConfigStrategy>(
                new ContainerControlledLifetimeManager());
            this._container.RegisterType<IHmiConfigStrategy2, OemHmiConfigStrategy2>(
                new ContainerControlledLifetimeManager());
            this._container.RegisterType<ISerialPlcConfigStratrgy, OemSerialPlcConfigStratrgy>(
                new ContainerControlledLifetimeManager());
            this._container.RegisterType<IOemPlcConfigStrategy, OemPlcConfigStrategy>(
                new ContainerControlledLifetimeManager());
            this._container.RegisterType<IEthernetPlcConfigStratrgy, OemEthernetPlcConfigStratrgy>(
                new ContainerControlledLifetimeManager());
        }

        private void RegisterDesigner()
        {
            // Same factory as for the project updaters: only named IVectorClipboardExtender
            // registrations such as ImageExtender end up in the resolved sequence, and the array
            // is built once and then cached.
            this._container.RegisterNamedSequence<IVectorClipboardExtender>();
            // Registering after RegisterNamedSequence still works, because the sequence is built
            // when first resolved; the nameof name is what keeps ImageExtender in that sequence.
            this._container.RegisterType<IVectorClipboardExtender, ImageExtender>(
                nameof(ImageExtender), new ContainerControlledLifetimeManager());
        }
    }
}
