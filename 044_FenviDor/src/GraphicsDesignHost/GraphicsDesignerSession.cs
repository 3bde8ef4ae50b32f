/*
 * Builds and tears down the services and behaviours of one graphics design surface.
 * RegisterServices must run first: it puts the base services into the design context, and
 * InitUIPresentation later reads ProjectAccessor from there as a required service.
 * InitUIPresentation builds the design map from the root container, binds every graphic, and
 * attaches the scroll, drag-drop, bring-into-view, cursor and font-toolbar behaviours. Those
 * objects stay in fields so that Dispose can unsubscribe, unbind or detach each one later.
 */
using System;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.SharpDevelop.Gui;
using WpfDesignService = FenviDor.GraphicsDesigner.Services.DesignerOptions;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.Hmi.Project;
using FenviDor.Utility;
using App.DesignPanelTracking;
using App.SelectionTracking;
using BringIntoView;
using ColorTargets;
using ComponentLocking;
using FontSizeEditing;
using ComponentIds;
using DesignerCommands;
using DesignItemAccess;
using DesignModel;
using DesignServices.Layers;
using DesignSurfaceSetup;
using DragDropBehaviors;
using FontFamilyEditing;
using FontToolBar;
using GhostRectangles;
using GraphicBinding;
using GraphicsClipboardImpl;
using GraphicsDesignBinding;
using GraphicsDesignMapping;
using GraphicsSelection;
using GraphicsSelectionLocking;
using GroupGraphics;
using GroupSelection;
using HmiProjectAccess;
using PlacementHelpers;
using ProjectContextService;
using RootGraphics;
using ScrollTracking;
using TextOperationFactories;


namespace GraphicsDesignHost
{
    /// <summary>
    /// Designer
    /// </summary>
    internal class GraphicsDesignerSession
    {
        /// <summary>
        /// Root graphic container. It is passed to the model holder, the design map and the root
        /// graphic registrar.
        /// </summary>
        private readonly IGraphicContainer _rootInfo;

        /// <summary>
        /// Registered under its own type in the context. It also supplies the undo/redo session and
        /// is handed to the command binder.
        /// </summary>
        private readonly ObraFenerCommands _graphicsViewContentInternal;

        /// <summary>
        /// Used only to build the font toolbar presenter.
        /// </summary>
        private readonly IViewContent _viewContent;

        /// <summary>
        /// Only its language configuration service is read, for the text operation factory.
        /// </summary>
        private readonly IHmiProject _hmiProject;

        /// <summary>
        /// Used only to resolve the clipboard service.
        /// </summary>
        private readonly IDependencyResolver _dependencyResolver;

        /// <summary>
        /// This field and the ones below it stay null until their setup code runs. Dispose checks
        /// each one for null, so it can run after partial initialisation.
        /// </summary>
        private SelectionLockTracker _selectionLockTracker;

        private GraphicBinder _graphicBinder;

        private DragDropBehavior _dragDropBehavior;

        private PanelBringIntoViewHandler _bringIntoViewHandler;

        private DesignPanelCursorTracker _cursorTracker;

        private FontToolBarPresenter _fontToolBarPresenter;

        private ScrollViewerBehavior _scrollViewerBehavior;

        #region 初始化

        /// <summary>
        /// 初始化GraphicsViewContentInternal
        /// </summary>
        /// <param name="rootInfo"></param>
        /// <param name="graphicsViewContentInternal"></param>
        /// <param name="viewContent"></param>
        /// <param name="hmiProject"></param>
        /// <param name="dependencyResolver"></param>
        public GraphicsDesignerSession([NotNull] IGraphicContainer rootInfo,
            [NotNull] ObraFenerCommands graphicsViewContentInternal,
            [NotNull] IViewContent viewContent,
            [NotNull] IHmiProject hmiProject,
            [NotNull] IDependencyResolver dependencyResolver)
        {
            // Each argument is checked in turn. The first null one throws ArgumentNullException,
            // and no field is assigned.
            if (rootInfo == null)
            {
                throw new ArgumentNullException("rootInfo");
            }
            if (graphicsViewContentInternal == null)
            {
                throw new ArgumentNullException("graphicsViewContentInternal");
            }
            if (viewContent == null)
            {
                throw new ArgumentNullException("viewContent");
            }
            if (hmiProject == null)
            {
                throw new ArgumentNullException("hmiProject");
            }
            if (dependencyResolver == null)
            {
                throw new ArgumentNullException("dependencyResolver");
            }

            _rootInfo = rootInfo;
            _graphicsViewContentInternal = graphicsViewContentInternal;
            _viewContent = viewContent;
            _hmiProject = hmiProject;
            _dependencyResolver = dependencyResolver;
        }

        /// <summary>
        /// 初始化上下文
        /// </summary>
        /// <param name="context"></param>
        public void RegisterServices(DesignContext context)
        {
            // All services here are added with AddService and not RegisterService, so none of them
            // is skipped when a service of that type already exists.
            context.Services.AddService(typeof(WpfDesignService), new WpfDesignService());
            context.Services.AddService(typeof(ObraFenerCommands), _graphicsViewContentInternal);

            // Creates the lock tracker, subscribes it and registers it. Its Unsubscribe happens in
            // Dispose.
            InitSelectionLockTracker(context);

            context.Services.AddService(typeof(SelectionHelper), new SelectionHelper(context));
            context.Services.AddService(typeof(ComponentLockManager), new ComponentLockManager(context));
            // These two services, and the selection handler below, are built over the context's
            // own selection service.
            context.Services.AddService(typeof(IEditSelectionService), new SelectionTracker(context.Services.Selection));
            context.Services.AddService(typeof(IGroupSelectionService), new GroupSelectionService(context.Services.Selection));
            // The instance is a GhostRectangleFactory, registered under the ObraFenItemProvider
            // type and built from the component service.
            context.Services.AddService(typeof(ObraFenItemProvider), new GhostRectangleFactory(context.Services.Component));
            context.Services.AddService(typeof(ItemCollections.IItemCollectionHandler), new ItemRemover());
            context.Services.AddService(typeof(IGraphicsSelectionService), new SelectionHandler(context));
            // Taken from the resolver passed to the constructor rather than created per context.
            context.Services.AddService(typeof(FenviDor.GraphicsDesign.GraphicsClipboard.IGraphicsClipboard), _dependencyResolver.Resolve<GraphicsClipboardService>());
            context.Services.AddService(typeof(RectangleGestures.IRectangleGesture), new RectanglePlacement(context));
            context.Services.AddService(typeof(GraphicModelHolder), new GraphicModelHolder(_rootInfo));
            // InitUIPresentation reads the Project property of this instance through
            // GetRequiredService, so this call must come first.
            context.Services.AddService(typeof(ProjectAccessor), new ProjectAccessor());
            context.Services.AddService(typeof(FenviDor.GraphicsDesign.Services.IProjectContextProvider), new ProjectContextProvider());

            // Taken from the global IoC container rather than from this context, then given the
            // language configuration of this project before it is registered under the interface
            // the text operations look it up by.
            var textOperationFactory = IoC.Resolve<TextOperationFactory>();
            textOperationFactory.SetLanguageConfigurationService(_hmiProject.Services.LanguageConfigurationService);
            context.Services.AddService(typeof(FenviDor.GraphicsDesigner.Operations.Text.IHandleTextOperationFactory), textOperationFactory);
        }
        #endregion 初始化

        #region 布局/模板相关

        /// <summary>
        /// 初始界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="designSurface"></param>
        public void InitUIPresentation(DesignContext context, DesignSurface designSurface)
        {
            // The map is filled before it is registered or handed to the binder, registries and ID
            // generator, so they all start from the populated set.
            var designMap = new GraphicsDesignMap(_rootInfo, context.RootItem);
            designMap.PopulateGraphics();
            context.Services.AddService(typeof(IGraphicsProvider), designMap);
            // The same map instance serves both as IGraphicsProvider and as IGraphicsStorage,
            // so lookups through either type see one set of items.
            context.Services.AddService(typeof(IGraphicsStorage), designMap);

            #region 视图元素相关
            // A required lookup, so it fails if RegisterServices has not run on this context.
            var fsProject = context.Services.GetRequiredService<ProjectAccessor>().Project;

            // RegisterService keeps any binder that is already registered. The GetRequiredService
            // call below may therefore return an earlier binder instead of this new one.
            RegisterService(context, typeof(IGraphicModelBinder), new GraphicModelBinder(fsProject, IoC.Resolve<IProjectViewBinderFactory>()));
            #endregion

            RegisterService(context, typeof(HandleSetProperties), new HandleSetProperties());

            _graphicBinder = new GraphicBinder(designMap, context.Services.GetRequiredService<IGraphicModelBinder>());
            // Times only the BindAll call. The log label says Attach.
            PerfLog.StartPerfLog("_graphicBinder.Attach()===>", 0);
            _graphicBinder.BindAll();
            PerfLog.EndPerfLog("_graphicBinder.Attach()===>");
            // The binder stays in a field because Dispose calls UnbindAll on it.
            context.Services.AddService(typeof(IGraphicBinder), _graphicBinder);

            var layerService = new GraphicsLayerService(designMap, context);
            context.Services.AddService(typeof(IGraphicsLayerService), layerService);
            // The design map is passed for two separate parameters, the same object that is
            // registered under both IGraphicsProvider and IGraphicsStorage.
            context.Services.AddService(typeof(IRootGraphicRegistry),
                new RootGraphicRegistrar(_rootInfo, designMap, designMap, _graphicBinder, layerService));
            context.Services.AddService(typeof(IGroupGraphicRegistry),
                new GroupGraphicRegistry(designMap, designMap, _graphicBinder));
            context.Services.AddService(typeof(IComponentIdGenerator), new ComponentIdGenerator(designMap));

            // The scroll behaviour is refreshed and registered before the drag-drop behaviour is
            // created, because the drag-drop behaviour is built on it.
            _scrollViewerBehavior = new ScrollViewerBehavior(designSurface.ZoomControl);
            _scrollViewerBehavior.Refresh();
            context.Services.AddService(typeof(ScrollViewerBehavior), _scrollViewerBehavior);

            _dragDropBehavior = new DragDropBehavior(context, _scrollViewerBehavior);
            // The drag-drop behaviour is not registered as a service. It is only kept for Reset in
            // Dispose.
            _dragDropBehavior.Refresh();

            context.Services.AddService(typeof(SurfaceInitializer), new SurfaceInitializer(designSurface));

            // Attached to the design panel here and detached in Dispose.
            _bringIntoViewHandler = new PanelBringIntoViewHandler(context.Services.DesignPanel);
            _bringIntoViewHandler.Attach();

            // Wraps the undo/redo session of the commands object. Because RegisterService is used,
            // an existing IUndoRedoCommands takes precedence.
            var undoRedoCommands = new UndoRedoCommands(_graphicsViewContentInternal.UndoRedoSession);
            RegisterService(context, typeof(IUndoRedoCommands), undoRedoCommands);

            // The commands are bound to whichever IUndoRedoCommands the context holds, which is
            // not always the instance created above. The binder object is not kept in a field, so
            // Dispose has no handle on it.
            new DesignCommandBinder(context, designSurface, _graphicsViewContentInternal,
                context.Services.GetRequiredService<IUndoRedoCommands>()).BindCommands();

            _cursorTracker = new DesignPanelCursorTracker(context.Services.DesignPanel);
            _cursorTracker.AttachHandlers();

            // The font family, font size and preview colour services are registered and also
            // passed straight to the toolbar presenter, which uses these same instances.
            var fontFamilyEditor = new FontFamilyEditor(context);
            context.Services.AddService(typeof(FontFamilyEditor), fontFamilyEditor);
            var fontSizeEditor = new FontSizeEditor(context);
            context.Services.AddService(typeof(FontSizeEditor), fontSizeEditor);
            var fontColorService = new PreviewFontColorService(context);
            context.Services.AddService(typeof(PreviewFontColorService), fontColorService);

            // The presenter is built over the selection service and subscribes to events.
            // UnsubscribeEvents in Dispose reverses this.
            _fontToolBarPresenter = new FontToolBarPresenter(context.Services.Selection, fontFamilyEditor,
                fontSizeEditor, fontColorService, _viewContent);
            _fontToolBarPresenter.SubscribeEvents();
        }

        #endregion 布局/模板相关

        /// <summary>
        /// Adds the instance only when no service of that type is registered yet, so the first
        /// registration wins. For example, if IUndoRedoCommands already exists, the new instance is
        /// dropped and later lookups return the earlier one.
        /// </summary>
        private static void RegisterService(DesignContext context, Type serviceType, object instance)
        {
            if (context.Services.GetService(serviceType) != null)
                return;
            context.Services.AddService(serviceType, instance);
        }

        private void InitSelectionLockTracker(DesignContext context)
        {
            // The tracker is subscribed before it is registered. Dispose later calls Unsubscribe
            // through the field.
            _selectionLockTracker = new SelectionLockTracker(context);
            _selectionLockTracker.Subscribe();
            context.Services.AddService(typeof(SelectionLockTracker), _selectionLockTracker);
        }

        /// <summary>
        /// 释放附加对象
        /// </summary>
        public void Dispose()
        {
            // Each tear-down step is skipped when its object was never created. The steps run in a
            // fixed order, so an exception in one step leaves all later steps undone.
            try
            {
                if (_selectionLockTracker != null)
                    _selectionLockTracker.Unsubscribe();

                if (_graphicBinder != null)
                    _graphicBinder.UnbindAll();

                if (_scrollViewerBehavior != null)
                    _scrollViewerBehavior.Reset();

                if (_dragDropBehavior != null)
                    _dragDropBehavior.Reset();

                if (_bringIntoViewHandler != null)
                    _bringIntoViewHandler.Detach();

                if (_cursorTracker != null)
                    _cursorTracker.DetachHandlers();

                if (_fontToolBarPresenter != null)
                    _fontToolBarPresenter.UnsubscribeEvents();
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown with throw;, which keeps the original
                // stack trace for the caller.
                FenviDor.Services.Fs.LoggingService.Error("DesignerDisposed Fail", ex);
                throw;
            }
        }

    }
}
