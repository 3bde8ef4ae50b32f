/*
 * Sets up and tears down a graphics designer session on a DesignContext. RegisterServices fills
 * the service container with options, keyboard, property editing, selection, clipboard, toolbox,
 * context menu, grid and language services. InitializeDesigner then builds a
 * GraphicDesignSynchronizer over the root container and wires graphic, property, canvas, history,
 * command and font toolbar binders on top of it. InitializeDesigner reads the ProjectContext that
 * RegisterServices adds, so RegisterServices must run first on the same context. Every service key
 * is a Type produced from a numeric token through GetTypeHandleFromToken and then ResolveType.
 */
using System;
using App.DesignPanel;
using ClipboardCommands;
using CommandBindings;
using DesignerGraphicBinding;
using DesignServices;
using DoubleClickNotifications;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.UndoRedo;
using FenviDor.Utility;
using FontColorEditing;
using FontToolBarView;
using GraphicDesignSync;
using GroupSelection;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using MetadataResolver;
using UndoHost;

namespace GraphicsDesignerHost
{
    /// <summary>
    /// Holds the objects that subscribe to events or bind to the design surface in fields, so
    /// ReleaseDesigner can undo exactly what InitializeDesigner attached.
    /// </summary>
    internal class GraphicsDesignerExtension
    {
        /// <summary>
        /// Shared by the synchronizer, the PropertyBinder and the GraphicContainerAdapter, so all
        /// three work on the same root container.
        /// </summary>
        private readonly IGraphicContainer _rootInfo;
        /// <summary>
        /// InitializeDesigner casts this object to IUndoRedo and to IClipboardCommands, so it must
        /// implement both or those casts throw InvalidCastException.
        /// </summary>
        private readonly ObraFenerDoubleClickCommands _graphicsViewContentInternal;
        private readonly IViewContent _viewContent;
        private readonly IHmiProject _hmiProject;
        private readonly IDependencyResolver _dependencyResolver;

        /// <summary>
        /// These fields stay null until AttachSelectionLockTracker or InitializeDesigner assigns
        /// them, which is why ReleaseDesigner checks each one.
        /// </summary>
        private SelectionLockTracker _selectionLockTracker;
        private ProviderGraphicBinder _graphicBinder;
        private ContextMenuBinder _contextMenuBinder;
        private DesignPanelAdapter _designPanelAdapter;
        private DesignPanelCursorTracker _cursorTracker;
        private FontToolBarPresenter _fontToolBarPresenter;
        private ContextHandler _contextHandler;

        public GraphicsDesignerExtension(
            [NotNull] IGraphicContainer rootInfo,
            [NotNull] ObraFenerDoubleClickCommands graphicsViewContentInternal,
            [NotNull] IViewContent viewContent,
            [NotNull] IHmiProject hmiProject,
            [NotNull] IDependencyResolver dependencyResolver)
        {
            // The NotNull attributes only mark intent; these checks enforce it at run time.
            if (rootInfo == null) throw new ArgumentNullException("rootInfo");
            if (graphicsViewContentInternal == null)
                throw new ArgumentNullException("graphicsViewContentInternal");
            if (viewContent == null) throw new ArgumentNullException("viewContent");
            if (hmiProject == null) throw new ArgumentNullException("hmiProject");
            if (dependencyResolver == null) throw new ArgumentNullException("dependencyResolver");

            _rootInfo = rootInfo;
            _graphicsViewContentInternal = graphicsViewContentInternal;
            _viewContent = viewContent;
            _hmiProject = hmiProject;
            _dependencyResolver = dependencyResolver;
        }

        public void RegisterServices(DesignContext designContext)
        {
            var services = designContext.Services;

            // Each call registers a fresh DesignerOptions, so options are not shared between
            // design contexts.
            services.AddService(ResolveType(GetTypeHandleFromToken(33554569)), new DesignerOptions());
            services.AddService(ResolveType(GetTypeHandleFromToken(33554460)), _graphicsViewContentInternal);
            // Subscribes to selection changes as soon as it is registered, before the remaining
            // services exist.
            AttachSelectionLockTracker(designContext);
            services.AddService(ResolveType(GetTypeHandleFromToken(33554576)), new KeyboardHandler(designContext));
            services.AddService(ResolveType(GetTypeHandleFromToken(33554610)), new PropertyEditorService(designContext));
            services.AddService(ResolveType(GetTypeHandleFromToken(33554606)),
                new EditSelectionAdapter(services.Selection));
            services.AddService(ResolveType(GetTypeHandleFromToken(33554609)),
                new GroupSelectionService(services.Selection));
            services.AddService(ResolveType(GetTypeHandleFromToken(33554608)),
                new ComponentServiceProvider(services.Component));
            services.AddService(ResolveType(GetTypeHandleFromToken(33554607)), new ToolboxService());
            services.AddService(ResolveType(GetTypeHandleFromToken(16777694)), new DesignerClipboard(designContext));
            // Comes from the injected resolver, whereas the LanguageConfigurator below comes from
            // the static IoC container.
            services.AddService(ResolveType(GetTypeHandleFromToken(16777664)),
                _dependencyResolver.Resolve<ViewModelFactory>());
            services.AddService(ResolveType(GetTypeHandleFromToken(33554592)), new ContextMenuService(designContext));
            services.AddService(ResolveType(GetTypeHandleFromToken(33554611)), new GraphicContainerAdapter(_rootInfo));
            services.AddService(ResolveType(GetTypeHandleFromToken(33554612)), new ProjectContext());
            services.AddService(ResolveType(GetTypeHandleFromToken(16777695)), new SnapToGridService());

            // The configurator is pointed at this project's language configuration service before
            // it is registered, so consumers never see it unconfigured.
            var languageConfigurator = IoC.Resolve<LanguageConfigurator>();
            languageConfigurator.SetLanguageConfigurationService(_hmiProject.Services.LanguageConfigurationService);
            services.AddService(ResolveType(GetTypeHandleFromToken(33554745)), languageConfigurator);
        }

        public void InitializeDesigner(DesignContext designContext, DesignSurface designSurface)
        {
            var services = designContext.Services;

            // RebuildGraphics runs before any binder is created, so BindAll and the later binders
            // start from graphics rebuilt from _rootInfo.
            var synchronizer = new GraphicDesignSynchronizer(_rootInfo, designContext.RootItem);
            synchronizer.RebuildGraphics();
            // The same synchronizer instance is registered under two service keys and is also
            // handed to several binders below.
            services.AddService(ResolveType(GetTypeHandleFromToken(16777698)), synchronizer);
            services.AddService(ResolveType(GetTypeHandleFromToken(16777485)), synchronizer);

            // The GraphicModelBinder argument is built before RegisterServiceOnce checks the key,
            // so the ProjectContext lookup and the FsProject cast run even when an earlier service
            // is kept. That lookup needs the ProjectContext from RegisterServices, and the cast
            // throws if Project is not an FsProject.
            RegisterServiceOnce(designContext, ResolveType(GetTypeHandleFromToken(16777697)),
                new GraphicModelBinder((FsProject)services.GetRequiredService<ProjectContext>().Project,
                    IoC.Resolve<IProjectViewBinderFactory>()));
            RegisterServiceOnce(designContext, ResolveType(GetTypeHandleFromToken(33554674)),
                new HandleSetProperties());

            // Takes whatever IGraphicModelBinder the container holds, which need not be the
            // instance passed just above if one was already registered.
            _graphicBinder = new ProviderGraphicBinder(synchronizer, services.GetRequiredService<IGraphicModelBinder>());
            // The PerfLog start and end calls bracket only BindAll, so the logged time covers just
            // the binding pass.
            PerfLog.StartPerfLog("_graphicBinder.Attach()===>", 0);
            _graphicBinder.BindAll();
            PerfLog.EndPerfLog("_graphicBinder.Attach()===>");
            services.AddService(ResolveType(GetTypeHandleFromToken(16777426)), _graphicBinder);

            // The same SessionCommand is registered and also given to the PropertyBinder, so both
            // use one command instance.
            var sessionCommand = new SessionCommand(synchronizer, designContext);
            services.AddService(ResolveType(GetTypeHandleFromToken(16777691)), sessionCommand);
            services.AddService(ResolveType(GetTypeHandleFromToken(16777690)),
                new PropertyBinder(_rootInfo, synchronizer, synchronizer, _graphicBinder, sessionCommand));
            services.AddService(ResolveType(GetTypeHandleFromToken(16777693)),
                new DesignCanvasBinder(synchronizer, synchronizer, _graphicBinder));
            services.AddService(ResolveType(GetTypeHandleFromToken(16777692)), new HistoryBinder(synchronizer));

            // The handler is refreshed before it is registered and before the ContextMenuBinder
            // receives it.
            _contextHandler = new ContextHandler(designSurface.ZoomControl);
            _contextHandler.Refresh();
            services.AddService(ResolveType(GetTypeHandleFromToken(33554573)), _contextHandler);

            _contextMenuBinder = new ContextMenuBinder(designContext, _contextHandler);
            _contextMenuBinder.Refresh();
            services.AddService(ResolveType(GetTypeHandleFromToken(33554571)), new DesignSurfaceBinder(designSurface));

            _designPanelAdapter = new DesignPanelAdapter(services.DesignPanel);
            _designPanelAdapter.Activate();

            var undoRedoCommands = new UndoRedoCommands(((IUndoRedo)_graphicsViewContentInternal).UndoRedoSession);
            RegisterServiceOnce(designContext, ResolveType(GetTypeHandleFromToken(33554565)), undoRedoCommands);
            // Takes IUndoRedoCommands from the container rather than using the local
            // undoRedoCommands, so a service registered earlier under that type takes precedence.
            new DesignCommandBinder(designContext, designSurface, (IClipboardCommands)_graphicsViewContentInternal,
                services.GetRequiredService<IUndoRedoCommands>()).RegisterCommands();

            _cursorTracker = new DesignPanelCursorTracker(services.DesignPanel);
            _cursorTracker.AttachEventHandlers();

            // The command binder, font size service and font color editor are each registered and
            // also passed to the toolbar presenter, so the toolbar and other service users share
            // these instances.
            var commandBinder = new CommandBinder(designContext);
            services.AddService(ResolveType(GetTypeHandleFromToken(33554617)), commandBinder);
            var fontSizeService = new IFontSizeService(designContext);
            services.AddService(ResolveType(GetTypeHandleFromToken(33554620)), fontSizeService);
            var fontColorEditor = new FontColorEditor(designContext);
            services.AddService(ResolveType(GetTypeHandleFromToken(33554616)), fontColorEditor);

            _fontToolBarPresenter = new FontToolBarPresenter(services.Selection, commandBinder, fontSizeService,
                fontColorEditor, _viewContent);
            _fontToolBarPresenter.AttachEvents();
        }

        /// <summary>
        /// Each step is guarded because initialization may never have run or may have stopped
        /// partway, leaving later fields null.
        /// </summary>
        public void ReleaseDesigner()
        {
            try
            {
                if (_selectionLockTracker != null)
                    _selectionLockTracker.UnsubscribeSelectionChanged();
                if (_graphicBinder != null)
                    _graphicBinder.Dispose();
                if (_contextHandler != null)
                    _contextHandler.Reset();
                if (_contextMenuBinder != null)
                    _contextMenuBinder.Reset();
                if (_designPanelAdapter != null)
                    _designPanelAdapter.Shutdown();
                if (_cursorTracker != null)
                    _cursorTracker.DetachEventHandlers();
                if (_fontToolBarPresenter != null)
                    _fontToolBarPresenter.DetachEvents();
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with its original stack, and the
                // teardown steps after the failing one do not run.
                Fs.LoggingService.Error("DesignerDisposed Fail", ex);
                throw;
            }
        }

        /// <summary>
        /// Called from RegisterServices, which makes _selectionLockTracker the only field set
        /// before InitializeDesigner.
        /// </summary>
        private void AttachSelectionLockTracker(DesignContext designContext)
        {
            _selectionLockTracker = new SelectionLockTracker(designContext);
            _selectionLockTracker.SubscribeSelectionChanged();
            designContext.Services.AddService(ResolveType(GetTypeHandleFromToken(33554613)), _selectionLockTracker);
        }

        /// <summary>
        /// Keeps the first registration for a key: if the container already returns a service for
        /// serviceType, the new object is dropped and never added.
        /// </summary>
        private static void RegisterServiceOnce(DesignContext designContext, Type serviceType, object service)
        {
            if (designContext.Services.GetService(serviceType) != null)
            {
                return;
            }
            designContext.Services.AddService(serviceType, service);
        }

        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
        {
            // Maps the numeric token to a runtime type handle; ResolveType turns that handle into
            // the Type used as a service key.
            return TypeHandleResolver.ResolveTypeHandle(token);
        }

        internal static Type ResolveType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }
    }
}
