/*
 * Pastes a set of graphics into the open design surface as one transaction. Callers use Paste2 or
 * PasteNamed, or construct the action and call Execute. Execute optionally runs ContainerRegistrar
 * over the graphics, then adds them to the root container in ascending ZIndex order. It pastes
 * each graphic's XAML under the root item and registers every resulting view on a layer above all
 * existing ones. RegisterGroupGraphic walks nested containers to register their children, and all
 * pasted views become the new selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Components;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace GraphicsClipboard {
    /// <summary>
    /// Title is the store name, so the transaction is labelled with the default resource string or
    /// the name passed to PasteNamed.
    /// </summary>
    class GraphicsPasteAction : DesignContextCommand {
        readonly IEnumerable<IGraphic> graphicsToPaste;
        /// <summary>
        /// Always holds a string, since both constructors pass one; Title casts it back.
        /// </summary>
        readonly object graphicsStoreName;
        /// <summary>
        /// Set from the quite argument; when true, Execute skips ContainerRegistrar.
        /// </summary>
        readonly bool isLoadingGraphicsToPaste;
        /// <summary>
        /// Holds the optional progress monitor or null; Execute casts it back to IProgressMonitor.
        /// </summary>
        readonly object syncRoot;

        /// <summary>
        /// Passing a context that is not a DesignContext throws InvalidCastException from the cast
        /// before any work is done.
        /// </summary>
        public static void Paste2(object context, IEnumerable<IGraphic> graphicsToPaste, bool quite = false, [CanBeNull] IProgressMonitor progressMonitor = null) {
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            if (graphicsToPaste == null) {
                throw new ArgumentNullException("graphicsToPaste");
            }

            new GraphicsPasteAction((DesignContext)context, graphicsToPaste, quite, progressMonitor).Execute();
        }

        /// <summary>
        /// A storeName that is not a string throws InvalidCastException; a null graphicsFromStore
        /// is rejected by the constructor.
        /// </summary>
        public static void PasteNamed(object context, IEnumerable<IGraphic> graphicsFromStore, object storeName) {
            new GraphicsPasteAction((DesignContext)context, graphicsFromStore, (string)storeName).Execute();
        }

        public GraphicsPasteAction(DesignContext designContext, IEnumerable<IGraphic> graphicsToPaste, bool quite = false, [CanBeNull] IProgressMonitor progressMonitor = null)
            : this(designContext, graphicsToPaste, "${res:粘贴}", quite, progressMonitor) {
        }

        public GraphicsPasteAction(DesignContext designContext, IEnumerable<IGraphic> graphicsToPaste, string graphicsStoreName, bool quite = false, [CanBeNull] IProgressMonitor progressMonitor = null)
            : base(designContext) {
            if (graphicsToPaste == null) {
                throw new ArgumentNullException("graphicsToPaste");
            }

            this.graphicsToPaste = graphicsToPaste;
            this.graphicsStoreName = graphicsStoreName;
            this.isLoadingGraphicsToPaste = quite;
            this.syncRoot = progressMonitor;
        }

        public override void Execute() {
            if (DesignContext == null) {
                return;
            }

            // Every step below runs inside one transaction, so the paste is recorded under Title.
            ExecuteInTransaction(() => {
                IGraphic[] arrayOfGraphicsToPaste = null;

                var designContext = (DesignContext)DesignContext;
                var graphicsProvider = designContext.Services.GetGraphicsProvider();
                var rootGraphicRegistry = designContext.Services.RootGraphicRegistry();
                var graphicsLayerService = designContext.Services.GraphicsLayersService();
                // Read once before anything is added, so pasted views never compete with each
                // other for the same layer.
                var maxZIndex = graphicsLayerService.GetMaxZIndex();

                if(!isLoadingGraphicsToPaste) {
                    // Enumerates graphicsToPaste once here and again in ToArray, so the sequence
                    // must give the same items twice.
                    new ContainerRegistrar(graphicsToPaste, designContext.Services.GetGraphicsDesignContext()).Execute();
                }
                arrayOfGraphicsToPaste = graphicsToPaste.ToArray();
                // Empty input leaves the current selection unchanged.
                if (arrayOfGraphicsToPaste.Length == 0) {
                    return;
                }

                var designContainer = graphicsProvider.GetGraphic(designContext.RootItem) as IGraphicContainer;
                if (designContainer == null) {
                    return;
                }

                var groupGraphicRegistry = designContext.Services.GroupGraphicRegistry();
                var componentIdGenerator = designContext.Services.GetComponentIdGenerator();

                var selectedComponents = new List<DesignItem>();
                //对数据进行排序以保证在粘贴设置顶层组件会位于粘贴的第一个最后一个组件上面。
                var length = arrayOfGraphicsToPaste.Length;
                var progress = 0.0;

                var xamlDesignContext = designContext as XamlDesignContext;
                if (xamlDesignContext == null) {
                    // A plain DesignContext returns before anything is added, because only
                    // XamlEditAction can paste the view XAML.
                    return;
                }
                var index = 1;
                foreach (var graphic in
                    from x in arrayOfGraphicsToPaste
                    orderby x.ZIndex
                    select x) {
                    // Runs before the add and the XAML paste, so both see the new id.
                    UpdateComponentId(graphic, componentIdGenerator);

                    designContainer.Graphicses.Add(graphic);
                    // Paste can return several views for one graphic, and each is registered
                    // against that same graphic.
                    var xamlView = xamlDesignContext.XamlEditAction.Paste(((IGraphicsView)graphic).GetViewXaml().ToString(), designContext.RootItem);
                    foreach (var view in xamlView.OrderBy(x => x.ZIndex())) {
                        // Each view gets a layer above every layer that existed before the paste,
                        // in paste order starting at one higher than that maximum. The index runs
                        // on across graphics, so no two pasted views share a layer. checked turns
                        // an int overflow into an OverflowException instead of a wrapped, negative
                        // layer.
                        rootGraphicRegistry.RegisterRootGraphic(graphic, view, checked(maxZIndex + index));
                        if (view.IsGraphicItem()) {
                            RegisterGroupGraphic(graphic, view, groupGraphicRegistry, componentIdGenerator);
                        }
                        selectedComponents.Add(view); //选择刚创建的项目.

                        index++;
                    }
                    if (syncRoot != null) {
                        // Counts whole graphics, not views: with 4 graphics the monitor reads
                        // 0.25, 0.5, 0.75, then 1.0.
                        progress += 1;
                        ((IProgressMonitor)syncRoot).Progress = progress / length;
                    }
                }

                // Replaces the previous selection with all views pasted in this run.
                designContext.Services.Selection.SetSelectedComponents(selectedComponents);
            });
        }

        /// <summary>
        /// Only IUpdatableComponent graphics get a new id. It is generated for the graphic's
        /// runtime type, and the display name is refreshed after it so the name reflects the new
        /// id.
        /// </summary>
        void UpdateComponentId(IGraphic graphic, IComponentIdGenerator componentIdGenerator) {
            if (graphic is IUpdatableComponent) {
                var updatableComponent = (IUpdatableComponent)graphic;
                updatableComponent.SetComponentId(componentIdGenerator.GenerateId(graphic.GetType()));
                updatableComponent.UpdateDisplayName();
            }
        }

        void RegisterGroupGraphic(IGraphic graphic, DesignItem designItem, IGroupGraphicRegistry registry, IComponentIdGenerator idGenerator) {
            var graphicContainer = graphic as IGraphicContainer;
            if (graphicContainer == null) {
                return;
            }
            if (!designItem.IsGraphicItem()) {
                return;
            }

            // ToDictionary throws ArgumentException if two child design items share an Id.
            var mappedDesignItemById = designItem.ContentProperty.CollectionElements.ToDictionary(x => x.Id());

            // The indexer throws KeyNotFoundException when a child's UniqueId has no matching
            // design item, and the cast throws if the child is not an IGraphicModel.
            foreach (var containerGraphic in graphicContainer.Graphicses.OrderBy(x => x.ZIndex)) {
                var w = mappedDesignItemById[((IGraphicModel)containerGraphic).UniqueId];

                UpdateComponentId(containerGraphic, idGenerator);

                registry.RegisterGroupGraphic(graphicContainer, containerGraphic, w);

                // Recursing depth-first, this call stops at children that are not containers or
                // whose design item is not a graphic item, which is why the check at the top
                // matters.
                RegisterGroupGraphic(containerGraphic, w, registry, idGenerator);
            }
        }

        protected override string Title {
            get {
                return (string)graphicsStoreName;
            }
        }
    }
}
