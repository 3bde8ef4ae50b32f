/*
 * Pastes a set of graphics into the current design context's root container, running the work
 * through the base command's ExecuteOperation. The static helpers and constructors only capture
 * the graphics, the title key, the anchor flag and an optional progress monitor. Execute then runs
 * Paste, which imports dependencies unless isAnchor is set and gives each graphic a fresh
 * component id. It adds each graphic to the root container, pastes its view XAML into the root
 * item, and registers the resulting design items and nested children. Finally it selects every
 * created item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Device;
using FenviDor.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace GraphicsPaste
{
    /// <summary>
    /// 黏贴图形。
    /// </summary>
    internal class GraphicsPasteCommand : DesignItemCommandBase
    {
        /// <summary>
        /// Both arguments are checked before the cast. A context that is not a DesignContext makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public static void Paste2(object context,IEnumerable<IGraphic> graphicsToPaste, bool isAnchor = false,[CanBeNull] IProgressMonitor progressMonitor = null)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");    
            }
            if (graphicsToPaste == null)
            {
                throw new ArgumentNullException("graphicsToPaste");
            }
            new GraphicsPasteCommand((DesignContext) context, graphicsToPaste, isAnchor, progressMonitor).Execute();
        }

        /// <summary>
        /// There are no null checks here: the constructor rejects a null graphicsToPaste. nameKey
        /// must be a string or null, or the cast throws. isAnchor is false, so dependencies are
        /// always imported.
        /// </summary>
        public static void PasteWithTitle(object context, IEnumerable<IGraphic> graphicsToPaste, object nameKey)
        {
            new GraphicsPasteCommand((DesignContext) context, graphicsToPaste, (string) nameKey, false, null).Execute();
        }

        public GraphicsPasteCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, bool isAnchor = false,[CanBeNull] IProgressMonitor progressMonitor = null) 
            : this(context, graphicsToPaste, "${res:粘贴}", isAnchor, progressMonitor)
        {

        }

        /// <summary>
        /// nameKey is not validated and is returned unchanged as Title.
        /// </summary>
        public GraphicsPasteCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, string nameKey,bool isAnchor = false,[CanBeNull] IProgressMonitor progressMonitor = null)
            : base(context)
        {
            if (graphicsToPaste == null)
            {
                throw new ArgumentNullException("graphicsToPaste");
            }
            // The sequence is stored as given. It is handed to the dependency importer and later
            // enumerated again by ToArray in Paste, so a lazy sequence is evaluated more than
            // once.
            _graphicsToPaste = graphicsToPaste;
            _nameKey = nameKey;
            _isAnchor = isAnchor;
            _progressMonitor = progressMonitor;
        }

        public override void Execute()
        {
            // Returning here skips the whole operation, dependency import included.
            if (((ObraFenContextHost)this).GetDesignContext() == null)
            {
                return;
            } 
            ExecuteOperation(Paste);
        }

        private void Paste()
        {
            try
            {
                // A missing device or a project version mismatch shows its message and stops
                // before any graphic is added. Other exceptions propagate.
                ImportDependencies();
            }
            catch (DeviceNotFoundException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
                return;
            }
            catch (FsProjectVersionMismatchException ex)
            {
                Fs.MessageService.ShowMessage(ex.Message, null);
                return;
            }
            // The graphics are materialised once, so the progress total matches the loop.
            IGraphic[] graphicsToPaste = _graphicsToPaste.ToArray();
            if (graphicsToPaste.Length == 0)
            {
                return;
            }
            DesignContext context = (DesignContext)((ObraFenContextHost)this).GetDesignContext();
            IGraphicsProvider graphicsProvider = ServiceContainerExtension.GetGraphicsProvider(context.Services);
            IGraphicsLayerService layerService = ServiceContainerExtension.GetGraphicsLayerService(context.Services);
            // New root items get z-indices from maxZIndex + 1 upward in paste order. For example,
            // a maximum of 7 with three items gives 8, 9 and 10.
            int maxZIndex = layerService.GetMaxZIndex();
            XamlDesignContext xamlDesignContext = context as XamlDesignContext;
            IGraphicContainer anchorContainer = graphicsProvider.GetGraphic(context.RootItem) as IGraphicContainer;
            // Neither early return undoes the dependency import that has already run.
            if (xamlDesignContext == null)
            {
                return;
            }
            if (anchorContainer == null)
            {
                return;
            }
            IRootGraphicRegistry rootGraphicRegistry = ServiceContainerExtension.GetRootGraphicRegistry(context.Services);
            IGroupGraphicRegistry groupGraphicRegistry = ServiceContainerExtension.GetGroupGraphicRegistry(context.Services);
            IComponentIdGenerator componentIdGenerator = ServiceContainerExtension.GetComponentIdGenerator(context.Services);
            List<DesignItem> designItems = new List<DesignItem>();
            double itemCount = graphicsToPaste.Length;
            double doneCount = 0;
            // index counts design items, not graphics, because one graphic's XAML can produce
            // several items.
            int index = 1;
            // Pasting in ascending ZIndex keeps the graphics' original relative stacking.
            foreach(IGraphic graphicToPaste in graphicsToPaste.OrderBy(x=>x.ZIndex))
            {
                #region update graphic and graphicsModel
                UpdateGraphic(graphicToPaste, componentIdGenerator);
                anchorContainer.Graphicses.Add(graphicToPaste);
                #endregion

                #region add designItem
                string xaml = ((IGraphicsView)graphicToPaste).GetViewXaml().ToString();
                foreach (DesignItem item in xamlDesignContext.XamlEditAction.Paste(xaml, context.RootItem).OrderBy(
                                                                                                                 x => x.GetZIndex()))
                {
                    // checked throws OverflowException if maxZIndex + index exceeds int.MaxValue.
                    rootGraphicRegistry.RegisterRootGraphic(graphicToPaste, item, checked(maxZIndex + index));
                    if (item.IsContainerItem())
                    {
                        // Nested graphics are matched to child design items and registered
                        // recursively.
                        RegisterChildGraphics(graphicToPaste, item);
                    }
                    designItems.Add(item);
                    index += 1;
                }
                #endregion
                #region report progress.
                // Progress is the fraction of graphics finished, so 2 of 4 gives 0.5. It is
                // reported only when a monitor was supplied.
                if (_progressMonitor != null)
                {
                    doneCount++;
                    _progressMonitor.Progress = doneCount / itemCount;
                }
                #endregion
            }

            // Only root-level items are selected. Registered children are not.
            context.Services.Selection.SetSelectedComponents(designItems);

            void RegisterChildGraphics(IGraphic parentGraphic, DesignItem designItem)
            {
                if (!(parentGraphic is IGraphicContainer gg)) return;
                if (!designItem.IsContainerItem()) return;
                // Children are keyed by unique id. ToDictionary throws if two children share an
                // id, and the lookup below throws KeyNotFoundException if a child graphic has no
                // matching item.
                var itemsDict = designItem.ContentProperty.CollectionElements.ToDictionary(
                    x => x.GetUniqueId());
                foreach (var childGraphic in gg.Graphicses.OrderBy(x=>x.ZIndex))
                {
                    var childDesignItem = itemsDict[((IGraphicModel)childGraphic).UniqueId];
                    // Child graphics get fresh ids too, in ascending ZIndex within each container.
                    UpdateGraphic(childGraphic, componentIdGenerator);
                    groupGraphicRegistry.RegisterGroupGraphic(gg, childGraphic, childDesignItem);
                    RegisterChildGraphics(childGraphic, childDesignItem);
                }
            }

        }

        private void ImportDependencies()
        {
            // Anchor pastes skip importing dependencies entirely.
            if (!_isAnchor)
            {
                DesignContext context = (DesignContext)((ObraFenContextHost)this).GetDesignContext();
                new PastedGraphicsDependencyImporter(_graphicsToPaste,
                    (IGraphicsDesignContext)ServiceContainerExtension.GetGraphicsDesignContext(context.Services)).Import();
            }
        }

        private void UpdateGraphic(IGraphic graphic, IComponentIdGenerator componentIdGenerator)
        {
            // Graphics that are not IUpdatableComponent keep their existing id and display name.
            var updatableComponent = graphic as IUpdatableComponent; 
            if(updatableComponent != null)
            {
                // Ids are generated per concrete runtime type. The display name is refreshed after
                // the id is set, in that order.
                int id = componentIdGenerator.GenerateId(graphic.GetType());
                updatableComponent.SetComponentId(id);
                updatableComponent.UpdateDisplayName();
            }
        }


        protected override string Title
        {
            get { return _nameKey; }
        }

        #region private fields

        private readonly IEnumerable<IGraphic> _graphicsToPaste;
        private readonly string _nameKey;
        private readonly bool _isAnchor;
        private readonly IProgressMonitor _progressMonitor;

        #endregion
    }
}
