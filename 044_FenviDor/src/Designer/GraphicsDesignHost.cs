/*
 * Fills a designer's DesignContext with services and helper objects for one graphic container,
 * then stops those helpers when the designer is torn down. RegisterServices must run before
 * InitializeDesigner, because InitializeDesigner asks the context for the ProjectAccessor that
 * RegisterServices adds. Helpers that need stopping later are kept in fields, and ReleaseServices
 * stops each one that was created. RegisterOrIgnore lets a service already in the context win over
 * the one built here.
 */
using System;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using FenviDor.UndoRedo;

namespace Designer
{
	class GraphicsDesignHost
	{
		readonly IGraphicContainer rootInfo;
		readonly GraphicsViewContent graphicsViewContentInternal;
		readonly IViewContent viewContent;
	    readonly IHmiProject hmiProject;
	    readonly IDependencyResolver dependencyResolver;
		/// <summary>
		/// These helper fields are set only by RegisterServices and InitializeDesigner and stay
		/// null until then. ReleaseServices uses that null to skip helpers that were never created.
		/// </summary>
		ClipboardHandler clipboardHandler;
		GraphicModelBinder graphicModelBinder;
		ToolboxHandler toolboxHandler;
		DesignPanelHelper designPanelHelper;
		DesignPanelPositionTracker positionTracker;
		SelectionTracker selectionTracker;
		ZoomBinder zoomBinder;

        /// <summary>
        /// Only checks and stores its arguments, throwing ArgumentNullException for any null one.
        /// No work is done on a design context here.
        /// </summary>
        public GraphicsDesignHost([NotNull] IGraphicContainer rootInfo, [NotNull] GraphicsViewContent graphicsViewContentInternal,
            [NotNull] IViewContent viewContent, [NotNull] IHmiProject hmiProject, [NotNull] IDependencyResolver dependencyResolver)
		{
			if (rootInfo == null) throw new ArgumentNullException("rootInfo");
			if (graphicsViewContentInternal == null) throw new ArgumentNullException("graphicsViewContentInternal");
			if (viewContent == null) throw new ArgumentNullException("viewContent");
		    if (hmiProject == null) throw new ArgumentNullException("hmiProject");
            if (dependencyResolver == null) throw new ArgumentNullException("dependencyResolver");
			this.rootInfo = rootInfo;
			this.graphicsViewContentInternal = graphicsViewContentInternal;
			this.viewContent = viewContent;
            this.hmiProject = hmiProject;
			this.dependencyResolver = dependencyResolver;
        }

        /// <summary>
        /// Registers the services that do not need the context's root item, mostly keyed by their
        /// own concrete type.
        /// </summary>
        public void RegisterServices(DesignContext designContext)
        {
            designContext.Services.AddService(typeof(DesignerOptions), new DesignerOptions());
            designContext.Services.AddService(typeof(GraphicsViewContent), graphicsViewContentInternal);
            // Creates and attaches the clipboard handler and keeps it in clipboardHandler so
            // ReleaseServices can detach it.
            InitializeClipboard(designContext);

            designContext.Services.AddService(typeof(ContextMenuHandler), new ContextMenuHandler(designContext));
            designContext.Services.AddService(typeof(ContextHandler), new ContextHandler(designContext));
            designContext.Services.AddService(typeof(SelectionHandler), new SelectionHandler(designContext.Services.Selection));
            designContext.Services.AddService(typeof(SelectionBehavior), new SelectionBehavior(designContext.Services.Selection));
            designContext.Services.AddService(typeof(ComponentServiceAdapter), new ComponentServiceAdapter(designContext.Services.Component));
            designContext.Services.AddService(typeof(DefaultCommandSet), new DefaultCommandSet());
            designContext.Services.AddService(typeof(IConnectorHandler), new ConnectorHandler(designContext));

            // This service is taken from the injected resolver rather than constructed, so its
            // lifetime is governed by that resolver.
            designContext.Services.AddService(typeof(ResolvedService), dependencyResolver.Resolve<ResolvedService>());
            designContext.Services.AddService(typeof(DesignContextHandler), new DesignContextHandler(designContext));
            designContext.Services.AddService(typeof(GraphicContainerBinder), new GraphicContainerBinder(rootInfo));
            designContext.Services.AddService(typeof(ProjectAccessor), new ProjectAccessor());
            designContext.Services.AddService(typeof(ObraFenerOptionsProvider), new DefaultDesignerOptionsProvider());

            // The configurator comes from the static IoC container and is configured with the
            // project's language service before it is registered, so anything that fetches it gets
            // it already configured.
            var configurationService = IoC.Resolve<LanguageConfigurator>();
            configurationService.Configure(hmiProject.Services.LanguageConfigurationService);
            designContext.Services.AddService(typeof(LanguageConfigurator), configurationService);
        }

        /// <summary>
        /// Builds the helpers that depend on designContext.RootItem and on services added by
        /// RegisterServices. Several later objects take earlier ones as arguments, so the order of
        /// these steps matters.
        /// </summary>
        public void InitializeDesigner(DesignContext designContext, DesignSurface designSurface)
        {
            var elementAdapter = new ElementAdapter(rootInfo, designContext.RootItem);
            // The adapter is initialized before it is registered, so consumers resolving it see it
            // ready.
            elementAdapter.Initialize();
            designContext.Services.AddService(typeof(IGraphicElementProvider), elementAdapter);
            designContext.Services.AddService(typeof(IGraphicElementAdapter), elementAdapter);

            // The binder is built and the project is cast to FsProject even when an existing
            // IGraphicModelBinder registration makes RegisterOrIgnore discard it. A project of
            // another type makes the cast throw InvalidCastException.
            RegisterOrIgnore<IGraphicModelBinder>(designContext, new FenviDor.GraphicsDesigner.Binders.GraphicModelBinder((FsProject)designContext.Services.GetRequiredService<ProjectAccessor>().GetProject(), IoC.Resolve<FenviDor.GraphicsDesigner.Binders.IProjectViewBinderFactory>()));
            RegisterOrIgnore<HandleSetProperties>(designContext, new HandleSetProperties());

            // Wraps whichever IGraphicModelBinder is registered, which may be a pre-existing one
            // rather than the one built above. It is started before the layout and binder commands
            // receive it.
            graphicModelBinder = new GraphicModelBinder(elementAdapter, designContext.Services.GetRequiredService<IGraphicModelBinder>());
            graphicModelBinder.Start();
            designContext.Services.AddService(typeof(IGraphicBinder), graphicModelBinder);

            // The same zoom handler is passed to the layout command, so both share one zoom state.
            var zoomHandler = new ZoomHandler(elementAdapter, designContext);
            designContext.Services.AddService(typeof(IZoomHandler), zoomHandler);
            designContext.Services.AddService(typeof(IGraphicLayoutCommand), new GraphicLayoutCommand(rootInfo, elementAdapter, elementAdapter, graphicModelBinder, zoomHandler));
            designContext.Services.AddService(typeof(IGraphicBinderCommand), new GraphicBinderCommand(elementAdapter, elementAdapter, graphicModelBinder));
            designContext.Services.AddService(typeof(ObraFenItemCommand), new DesignItemCommand(elementAdapter));

            // The zoom binder is created and activated before the toolbox handler because the
            // toolbox handler takes it as an argument.
            zoomBinder = new ZoomBinder(designSurface.ZoomControl);
            zoomBinder.Activate();
            designContext.Services.AddService(typeof(ZoomBinder), zoomBinder);
            toolboxHandler = new ToolboxHandler(designContext, zoomBinder);
            toolboxHandler.Activate();
            designContext.Services.AddService(typeof(SurfaceCommand), new SurfaceCommand(designSurface));

            designPanelHelper = new DesignPanelHelper(designContext.Services.DesignPanel);
            designPanelHelper.Attach();

            // The view content is cast to IUndoRedo here and to GraphicViewMode below; a view
            // content that implements neither interface throws InvalidCastException.
            var undoRedoCommands = new UndoRedoCommands(((IUndoRedo)graphicsViewContentInternal).UndoRedoSession);
            RegisterOrIgnore<IUndoRedoCommands>(designContext, undoRedoCommands);
            // The runner receives whichever IUndoRedoCommands is registered, which may not be
            // undoRedoCommands. It is not stored in a field, so ReleaseServices never touches it.
            new MoveCommandRunner(designContext, designSurface, (GraphicViewMode)graphicsViewContentInternal, designContext.Services.GetRequiredService<IUndoRedoCommands>()).Initialize();

            positionTracker = new DesignPanelPositionTracker(designContext.Services.DesignPanel);
            positionTracker.SubscribeDragEvents();

            // These three handlers are registered so other services can find them, and the same
            // instances are handed to the selection tracker, which is started last.
            var gridSnapHandler = new GridSnapHandler(designContext);
            designContext.Services.AddService(typeof(GridSnapHandler), gridSnapHandler);
            var propertyBinder = new PropertyBinder(designContext);
            designContext.Services.AddService(typeof(PropertyBinder), propertyBinder);
            var alignmentHandler = new AlignmentHandler(designContext);
            designContext.Services.AddService(typeof(AlignmentHandler), alignmentHandler);

            selectionTracker = new SelectionTracker(designContext.Services.Selection, gridSnapHandler, propertyBinder, alignmentHandler, viewContent);
            selectionTracker.Start();
        }

        /// <summary>
        /// Stops the helpers one by one, skipping any that are null. Fields are not cleared
        /// afterwards, so a second call stops the same objects again.
        /// </summary>
        public void ReleaseServices()
        {
            try
            {
                if (clipboardHandler != null) clipboardHandler.Detach();
				if (graphicModelBinder != null) graphicModelBinder.Stop();
				if (zoomBinder != null) zoomBinder.Deactivate();
				if (toolboxHandler != null) toolboxHandler.Deactivate();
				if (designPanelHelper != null) designPanelHelper.Detach();
				if (positionTracker != null) positionTracker.UnsubscribeEvents();
                if (selectionTracker != null) selectionTracker.Stop();
            }
            catch (Exception e)
            {
                FenviDor.Services.Fs.LoggingService.Error("DesignerDisposed Fail", e);
                throw;
            }
        }

		void InitializeClipboard(DesignContext designContext)
	    {
            clipboardHandler = new ClipboardHandler(designContext);
            clipboardHandler.Attach();
            designContext.Services.AddService(typeof(ClipboardHandler), clipboardHandler);
        }

        /// <summary>
        /// Looks up the key T, not the runtime type of service. If something is already registered
        /// under T, the passed instance is dropped unused. For example, when an IUndoRedoCommands
        /// is already present, the new UndoRedoCommands is never added.
        /// </summary>
        static void RegisterOrIgnore<T>(DesignContext designContext, object service)
        {
            if (designContext.Services.GetService(typeof(T)) == null)
                designContext.Services.AddService(typeof(T), service);
        }
    }
}
