/*
 * Connects a graphics designer to a WPF design context. RegisterServices fills the context's
 * service container with designer services, and InitializeDesigner builds the graphic document,
 * binds its graphics and attaches zoom, input, command and selection behaviors. InitializeDesigner
 * reads IProjectContext from the container, which RegisterServices adds, so it relies on
 * RegisterServices having run first. Fields keep every object that needs undoing, and
 * OnDesignerDisposed detaches them, skipping any still null because setup never reached it.
 */
using System;
using ComponentTracking;
using DesignerClipboard;
using DesignerCommands;
using DesignerState;
using DesignerTools;
using DesignSurfaces;
using EventServices;
using BindingServices;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.UndoRedo;
using GraphicBinding;
using GraphicContainers;
using GraphicDocuments;
using GraphicEditing;
using GraphicLookups;
using GraphicSync;
using GroupSelection;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ItemMapping;
using ItemOperations;
using ItemPlacement;
using Languages;
using PanelAdapters;
using PanelInput;
using CommandBinding;
using ProjectContexts;
using ProjectViews;
using PropertyServices;
using SelectionBinding;
using SelectionTracking;
using SharedServices;
using ViewContents;
using ViewContracts;
using Zooming;
using ZoomCommands;

namespace DesignerHost
{
    internal class GraphicDesignerHost
    {
        private readonly IGraphicContainer _rootInfo;
        private readonly GraphicsViewContent _graphicsViewContent;
        private readonly IViewContent _viewContent;
        private readonly IHmiProject _hmiProject;
        private readonly IDependencyResolver _dependencyResolver;
        /// <summary>
        /// The fields from here down stay null until RegisterServices or InitializeDesigner assigns
        /// them; OnDesignerDisposed checks each one for null before using it.
        /// </summary>
        private ProjectViewBinder _projectViewBinder;
        private GraphicBinder _graphicBinder;
        private ZoomCommandBehavior _zoomCommandBehavior;
        private DesignPanelInputHandler _designPanelInputHandler;
        private DesignPanelAdapter _designPanelAdapter;
        private SelectionBinder _selectionBinder;
        private ZoomBehavior _zoomBehavior;

        /// <summary>
        /// Rejects a null in any of the five arguments with ArgumentNullException and only stores
        /// them; no designer objects are built until the two setup methods run.
        /// </summary>
        public GraphicDesignerHost([NotNull] IGraphicContainer rootInfo, [NotNull] GraphicsViewContent graphicsViewContentInternal, [NotNull] IViewContent viewContent, [NotNull] IHmiProject hmiProject, [NotNull] IDependencyResolver dependencyResolver)
        {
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
            _graphicsViewContent = graphicsViewContentInternal;
            _viewContent = viewContent;
            _hmiProject = hmiProject;
            _dependencyResolver = dependencyResolver;
        }

        /// <summary>
        /// Most services are fresh instances tied to this context; the shared service comes from
        /// the injected resolver and the language text provider from IoC.
        /// </summary>
        public void RegisterServices(DesignContext context)
        {
            ServiceContainer services = context.Services;

            services.AddService(typeof(DesignerOptions), new DesignerOptions());
            services.AddService(typeof(GraphicsViewContent), _graphicsViewContent);
            // Kept in a field as well as registered, so OnDesignerDisposed can dispose the same
            // instance.
            RegisterProjectViewBinder(context);
            services.AddService(typeof(DesignerToolService), new DesignerToolService(context));
            services.AddService(typeof(DesignerCommandService), new DesignerCommandService(context));
            // Both selection services wrap the container's own Selection service rather than a
            // separate selection.
            services.AddService(typeof(SelectionMonitor), new SelectionMonitor(services.Selection));
            services.AddService(typeof(GroupSelectionService), new GroupSelectionService(services.Selection));
            services.AddService(typeof(ComponentTracker), new ComponentTracker(services.Component));
            services.AddService(typeof(DesignerStateService), new DesignerStateService());
            services.AddService(typeof(ItemOperationService), new ItemOperationService(context));
            services.AddService(typeof(ObraFenerSharedService), _dependencyResolver.Resolve<ObraFenerSharedService>());
            services.AddService(typeof(PlacementService), new PlacementService(context));
            services.AddService(typeof(GraphicContainerService), new GraphicContainerService(_rootInfo));
            services.AddService(typeof(IProjectContext), new IProjectContext());
            services.AddService(typeof(ClipboardService), new ClipboardService());

            LanguageTextProvider languageTextProvider = IoC.Resolve<LanguageTextProvider>();
            // The cast requires the project's Services to be an FsServiceContainer; any other type
            // throws InvalidCastException and stops registration here.
            languageTextProvider.SetLanguageConfigurationService((ILanguageConfigurationService)((FsServiceContainer)_hmiProject.Services).LanguageConfigurationService);
            services.AddService(typeof(LanguageTextProvider), languageTextProvider);
        }

        /// <summary>
        /// Order matters: the document exists before its binders and editors, and the zoom behavior
        /// exists before the zoom command behavior that takes it.
        /// </summary>
        public void InitializeDesigner(DesignContext context, DesignSurface designSurface)
        {
            ServiceContainer services = context.Services;

            GraphicDocument document = new GraphicDocument(_rootInfo, context.RootItem);
            // Initialized before it is registered, so anything that finds it in the container gets
            // a ready document; it is registered under both the class and its interface.
            document.Initialize();
            services.AddService(typeof(GraphicDocument), document);
            services.AddService(typeof(IGraphicDocument), document);

            // The new model binder and its FsProject cast are evaluated even when an
            // IGraphicModelBinder is already registered; in that case the new one is discarded and
            // the existing one is kept.
            RegisterServiceOnce(context, typeof(IGraphicModelBinder), new GraphicModelBinder((FsProject)services.GetRequiredService<IProjectContext>().GetProject(), IoC.Resolve<IProjectViewBinderFactory>()));
            RegisterServiceOnce(context, typeof(HandleSetProperties), new HandleSetProperties());

            // Takes whatever IGraphicModelBinder the container holds, which may be one registered
            // before this call rather than the one created above.
            _graphicBinder = new GraphicBinder(document, services.GetRequiredService<IGraphicModelBinder>());
            // OnDesignerDisposed reverses this with UnbindAllGraphics.
            _graphicBinder.BindAllGraphics();
            services.AddService(typeof(IGraphicBinder), _graphicBinder);

            GraphicItemMapper itemMapper = new GraphicItemMapper(document, context);
            services.AddService(typeof(GraphicItemMapper), itemMapper);
            // The document fills two constructor parameters, serving in two roles for the editor.
            services.AddService(typeof(GraphicEditor), new GraphicEditor(_rootInfo, document, document, _graphicBinder, itemMapper));
            services.AddService(typeof(GraphicSynchronizer), new GraphicSynchronizer(document, document, _graphicBinder));
            services.AddService(typeof(GraphicLookup), new GraphicLookup(document));

            _zoomBehavior = new ZoomBehavior(designSurface.ZoomControl);
            _zoomBehavior.Attach();
            services.AddService(typeof(ZoomBehavior), _zoomBehavior);

            _zoomCommandBehavior = new ZoomCommandBehavior(context, _zoomBehavior);
            // Both zoom behaviors are attached here and detached again on disposal.
            _zoomCommandBehavior.Attach();

            services.AddService(typeof(DesignSurfaceHost), new DesignSurfaceHost(designSurface));

            _designPanelInputHandler = new DesignPanelInputHandler(services.DesignPanel);
            _designPanelInputHandler.Attach();

            UndoRedoCommands undoRedoCommands = new UndoRedoCommands(((IUndoRedo)_graphicsViewContent).UndoRedoSession);
            // As with the model binder, an already registered IUndoRedoCommands wins, and the
            // command binder below gets the registered one, not necessarily this instance.
            RegisterServiceOnce(context, typeof(IUndoRedoCommands), undoRedoCommands);
            new DesignerCommandBinder(context, designSurface, (IGraphicsViewContent)_graphicsViewContent, services.GetRequiredService<IUndoRedoCommands>()).Bind();

            _designPanelAdapter = new DesignPanelAdapter(services.DesignPanel);
            // Started here and stopped in OnDesignerDisposed.
            _designPanelAdapter.Start();

            DesignerPropertiesService propertiesService = new DesignerPropertiesService(context);
            services.AddService(typeof(DesignerPropertiesService), propertiesService);
            DesignerBindingsService bindingsService = new DesignerBindingsService(context);
            services.AddService(typeof(DesignerBindingsService), bindingsService);
            DesignerEventsService eventsService = new DesignerEventsService(context);
            services.AddService(typeof(DesignerEventsService), eventsService);

            // Built from the three services created just above, so it must follow them; it also
            // receives the view content passed to the constructor.
            _selectionBinder = new SelectionBinder(services.Selection, propertiesService, bindingsService, eventsService, _viewContent);
            _selectionBinder.Attach();
        }

        /// <summary>
        /// First registration wins: if the container already returns a service for the type, the
        /// given instance is ignored, so calling it twice for one type leaves the first.
        /// </summary>
        private static void RegisterServiceOnce(DesignContext context, Type serviceType, object service)
        {
            if (context.Services.GetService(serviceType) != null)
                return;
            context.Services.AddService(serviceType, service);
        }

        /// <summary>
        /// Cleanup runs in a fixed order. If one step throws, the error is logged and rethrown, so
        /// the steps after it do not run. For example, a failure in the zoom detach leaves the
        /// input handler, panel adapter and selection binder attached.
        /// </summary>
        public void OnDesignerDisposed()
        {
            try
            {
                if (_projectViewBinder != null)
                    _projectViewBinder.Dispose();
                if (_graphicBinder != null)
                    _graphicBinder.UnbindAllGraphics();
                if (_zoomBehavior != null)
                    _zoomBehavior.Detach();
                if (_zoomCommandBehavior != null)
                    _zoomCommandBehavior.Detach();
                if (_designPanelInputHandler != null)
                    _designPanelInputHandler.Detach();
                if (_designPanelAdapter != null)
                    _designPanelAdapter.Stop();
                if (_selectionBinder != null)
                    _selectionBinder.Detach();
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("DesignerDisposed Fail", ex);
                throw;
            }
        }

        /// <summary>
        /// Creates the binder, initializes it before registering it, and stores it so disposal can
        /// reach it.
        /// </summary>
        private void RegisterProjectViewBinder(DesignContext context)
        {
            _projectViewBinder = new ProjectViewBinder(context);
            _projectViewBinder.Initialize();
            context.Services.AddService(typeof(ProjectViewBinder), _projectViewBinder);
        }
    }
}
