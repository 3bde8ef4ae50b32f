/*
 * Sets up and tears down one graphics designer session on a WPF designer DesignContext, working
 * from the root graphic container and the HMI project. RegisterServices must run before
 * InitializeDesigner, because InitializeDesigner fetches the FsProjectProvider that
 * RegisterServices adds. InitializeDesigner builds the item registry and binds all graphics, then
 * creates the handlers that react to editing, zoom, keys and selection and stores most of them in
 * fields. DisposeDesigner reads those fields to stop, unbind and detach the same objects.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using FenviDor.Services;
using GraphicBinding;
using GraphicContainerModels;
using GraphicsLayers;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ProjectContexts;

namespace GraphicsDesigner.Views
{
    /// <summary>
    /// Control the designer view.
    /// </summary>
    internal class GraphicsDesignerHost
    {
        /// <summary>
        /// RootInfo.
        /// </summary>
        private readonly IGraphicContainer _rootInfo;

        /// <summary>
        /// The graphics view content internal
        /// </summary>
        private readonly GraphicsViewContent _graphicsViewContentInternal;

        /// <summary>
        /// The view content
        /// </summary>
        private readonly IViewContent _viewContent;

        /// <summary>
        /// The hmi project
        /// </summary>
        private readonly IHmiProject _hmiProject;

        /// <summary>
        /// The dependency resolver
        /// </summary>
        private readonly IDependencyResolver _dependencyResolver;

        /// <summary>
        /// These fields stay null until RegisterServices or InitializeDesigner assigns them, and
        /// DisposeDesigner checks each one for null before using it.
        /// </summary>
        private DesignContextMonitor _designContextMonitor;
        private GraphicBinder _graphicBinder;
        private GraphicsViewModelMenu _graphicsViewModelMenu;
        private DesignPanelHost _designPanelHost;
        private PalleteKeyController _palleteKeyController;
        private SelectionTracker _selectionTracker;
        private WorkbenchExtender _workbenchExtender;

        /// <summary>
        /// Construtors.
        /// </summary>
        /// <param name="rootInfo">RootInfo.</param>
        /// <param name="graphicsViewContentInternal">The graphics view content.</param>
        /// <param name="viewContent">ViewContent.</param>
        /// <param name="hmiProject">The hmi project.</param>
        /// <param name="dependencyResolver">The dependency resolver.</param>
        /// <exception cref="ArgumentNullException">rootInfo</exception>
        public GraphicsDesignerHost([NotNull] IGraphicContainer rootInfo, [NotNull] GraphicsViewContent graphicsViewContentInternal, [NotNull] IViewContent viewContent, [NotNull] IHmiProject hmiProject, [NotNull] IDependencyResolver dependencyResolver)
        {
            // Every dependency is checked at construction, so the later methods can use these
            // fields without null checks of their own.
            if (rootInfo == null)
                throw new ArgumentNullException("rootInfo");
            if (graphicsViewContentInternal == null)
                throw new ArgumentNullException("graphicsViewContentInternal");
            if (viewContent == null)
                throw new ArgumentNullException("viewContent");
            if (hmiProject == null)
                throw new ArgumentNullException("hmiProject");
            if (dependencyResolver == null)
                throw new ArgumentNullException("dependencyResolver");
            _rootInfo = rootInfo;
            _graphicsViewContentInternal = graphicsViewContentInternal;
            _viewContent = viewContent;
            _hmiProject = hmiProject;
            _dependencyResolver = dependencyResolver;
        }

        /// <summary>
        /// Registers the designer services.
        /// </summary>
        /// <param name="context">The context.</param>
        public void RegisterServices(DesignContext context)
        {
            // This service is registered before the design context monitor starts, and the rest of
            // RegisterServices follows the monitor in the order written.
            context.Services.AddService(typeof(DesignerOptions), new DesignerOptions());
            context.Services.AddService(typeof(GraphicsViewContent), _graphicsViewContentInternal);
            RegisterDesignContextMonitor(context);
            context.Services.AddService(typeof(IOperationService), new OperationService(context));
            context.Services.AddService(typeof(ShowAndHideService), new ShowAndHideService(context));
            // The selection and component wrappers receive the context's built-in Selection and
            // Component services, so those must already exist on the context when this method
            // runs.
            context.Services.AddService(typeof(SelectionManager), new SelectionManager(context.Services.Selection));
            context.Services.AddService(typeof(SelectionSyncService), new SelectionSyncService(context.Services.Selection));
            context.Services.AddService(typeof(ComponentTracker), new ComponentTracker(context.Services.Component));
            context.Services.AddService(typeof(NotifyPropertyChangingService), new NotifyPropertyChangingService());
            context.Services.AddService(typeof(IConnectService), new ConnectService(context));
            // This view model comes from the injected dependency resolver, while most of the other
            // services here are constructed directly.
            context.Services.AddService(typeof(IGraphicsViewModel), _dependencyResolver.Resolve<GraphicsViewModel>());
            context.Services.AddService(typeof(ExceptionOperationHandler), new ExceptionOperationHandler(context));
            context.Services.AddService(typeof(ModelHolder), new ModelHolder(_rootInfo));
            // InitializeDesigner reads this provider with GetRequiredService to get the project
            // for the model binder, which is why RegisterServices has to be called first.
            context.Services.AddService(typeof(FsProjectProvider), new FsProjectProvider());
            context.Services.AddService(typeof(IProjectContextProvider), new ProjectContextProvider());

            // The language service is taken from the global IoC container rather than the injected
            // resolver, and it is given the project's language configuration before any designer
            // code can fetch it from the context.
            LanguageResourceService languageResourceService = IoC.Resolve<LanguageResourceService>();
            languageResourceService.SetLanguageConfigurationService(_hmiProject.Services.LanguageConfigurationService);
            context.Services.AddService(typeof(LanguageResourceService), languageResourceService);
        }

        /// <summary>
        /// Initializes the designer: binds the graphics and attaches the editing handlers.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="designSurface">The design surface.</param>
        public void InitializeDesigner(DesignContext context, DesignSurface designSurface)
        {
            // The registry is built from the model root and the design root item and is
            // initialized before registration. The same instance is then registered under both the
            // registry and the lookup interface.
            GraphicItemRegistry graphicItemRegistry = new GraphicItemRegistry(_rootInfo, context.RootItem);
            graphicItemRegistry.Initialize();
            context.Services.AddService(typeof(IGraphicItemRegistry), graphicItemRegistry);
            context.Services.AddService(typeof(IGraphicItemLookup), graphicItemRegistry);

            // The FsProject returned by the provider is cast to the concrete FsProject type.
            // RegisterProvidedService keeps any binder or handler that is already registered for
            // these types, so this new instance may be discarded.
            RegisterProvidedService(context, typeof(IGraphicModelBinder), new GraphicModelBinder((FsProject)context.Services.GetRequiredService<FsProjectProvider>().GetFsProject(), IoC.Resolve<IProjectViewBinderFactory>()));
            RegisterProvidedService(context, typeof(HandleSetProperties), new HandleSetProperties());

            // The model binder is read back from the services rather than built here, so a binder
            // registered earlier wins over the one offered on the previous lines. All graphics are
            // bound before the binder is registered for other consumers.
            _graphicBinder = new GraphicBinder(graphicItemRegistry, context.Services.GetRequiredService<IGraphicModelBinder>());
            _graphicBinder.BindAllGraphics();
            context.Services.AddService(typeof(IGraphicBinder), _graphicBinder);

            GraphicsLayerService graphicsLayerService = new GraphicsLayerService(graphicItemRegistry, context);
            context.Services.AddService(typeof(IGraphicsLayerService), graphicsLayerService);

            // The same registry instance fills both registry arguments here and in the
            // manipulation handler below, together with the binder and the layer service created
            // above.
            context.Services.AddService(typeof(ISelectionController), new SelectionController(_rootInfo, graphicItemRegistry, graphicItemRegistry, (IGraphicBinder)_graphicBinder, graphicsLayerService));
            context.Services.AddService(typeof(IManipulationDesignSurfaceEventHandler), new ManipulationDesignSurfaceEventHandler(graphicItemRegistry, graphicItemRegistry, (IGraphicBinder)_graphicBinder));
            context.Services.AddService(typeof(IManipulationHandler), new ManipulationHandler(graphicItemRegistry));

            // The workbench extender is attached to the surface's zoom control before the menu is
            // created, because the menu takes the extender as an argument.
            this._workbenchExtender = new WorkbenchExtender(designSurface.ZoomControl);
            _workbenchExtender.Attach();
            context.Services.AddService(typeof(WorkbenchExtender), _workbenchExtender);

            this._graphicsViewModelMenu = new GraphicsViewModelMenu(context, _workbenchExtender);
            _graphicsViewModelMenu.Attach();

            context.Services.AddService(typeof(ZoomControlWithTabControl), new ZoomControlWithTabControl(designSurface));

            _designPanelHost = new DesignPanelHost(context.Services.DesignPanel);
            _designPanelHost.Register();

            // The undo and redo commands wrap the view content's undo/redo session. If another
            // instance is already registered, that one is kept, and the event handler below reads
            // whichever instance is registered.
            UndoRedoCommands undoRedoCommands = new UndoRedoCommands(_graphicsViewContentInternal.UndoRedoSession);
            RegisterProvidedService(context, typeof(IUndoRedoCommands), undoRedoCommands);

            // This event handler is created and started but not stored in a field, so
            // DisposeDesigner has nothing to detach for it.
            new GraphicEventHandler(context, designSurface, (IGraphicsViewContent)_graphicsViewContentInternal, context.Services.GetRequiredService<IUndoRedoCommands>()).GraphicEventHandle();

            _palleteKeyController = new PalleteKeyController(context.Services.DesignPanel);
            _palleteKeyController.Register();

            // Each selection service is registered and also handed straight to the selection
            // tracker below. As a result, the tracker and any service consumer share the same
            // instances.
            SelectionPropertyService selectionPropertyService = new SelectionPropertyService(context);
            context.Services.AddService(typeof(SelectionPropertyService), selectionPropertyService);
            SelectionBindingService selectionBindingService = new SelectionBindingService(context);
            context.Services.AddService(typeof(SelectionBindingService), selectionBindingService);
            SelectionLayoutService selectionLayoutService = new SelectionLayoutService(context);
            context.Services.AddService(typeof(SelectionLayoutService), selectionLayoutService);

            // The tracker watches the context's selection and drives the three selection services
            // and the view content. DisposeDesigner detaches it last.
            _selectionTracker = new SelectionTracker(context.Services.Selection, selectionPropertyService, selectionBindingService, selectionLayoutService, _viewContent);
            _selectionTracker.Attach();
        }

        /// <summary>
        /// Registers the service unless one is already registered for the type.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="type">The type.</param>
        /// <param name="handle">The handle.</param>
        private static void RegisterProvidedService(DesignContext context, Type type, object handle)
        {
            // A non-null result means a service for this type already exists, so the first
            // registration is kept and the given handle is ignored.
            if (context.Services.GetService(type) != null)
            {
                return;
            }

            context.Services.AddService(type, handle);
        }

        /// <summary>
        /// Detaches everything that was attached to the designer.
        /// </summary>
        public void DisposeDesigner()
        {
            // Teardown stops the context monitor first, then unbinds the graphics, then detaches
            // the UI handlers in roughly the order they were attached. If InitializeDesigner never
            // ran, only the monitor is stopped. The fields are not cleared afterwards, so a second
            // call repeats the same calls.
            try
            {
                if (_designContextMonitor != null)
                {
                    _designContextMonitor.Stop();
                }

                if (_graphicBinder != null)
                {
                    _graphicBinder.UnbindAllGraphics();
                }

                if (_workbenchExtender != null)
                {
                    _workbenchExtender.Detach();
                }

                if (_graphicsViewModelMenu != null)
                {
                    _graphicsViewModelMenu.Detach();
                }

                if (_designPanelHost != null)
                {
                    _designPanelHost.Unregister();
                }

                if (_palleteKeyController != null)
                {
                    _palleteKeyController.Unregister();
                }

                if (_selectionTracker != null)
                {
                    _selectionTracker.Detach();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, and the cleanup steps after the one that
                // failed are not run.
                Fs.LoggingService.Error("DesignerDisposed Fail", ex);
                throw;
            }
        }

        /// <summary>
        /// Creates, starts and registers the design context monitor.
        /// </summary>
        /// <param name="context">The context.</param>
        private void RegisterDesignContextMonitor(DesignContext context)
        {
            // The monitor is started before it is registered, so any consumer that fetches it gets
            // one that is already running. It is kept in a field so that DisposeDesigner can stop
            // it.
            _designContextMonitor = new DesignContextMonitor(context);
            _designContextMonitor.Start();
            context.Services.AddService(typeof(DesignContextMonitor), _designContextMonitor);
        }
    }
}
