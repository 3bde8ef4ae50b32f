/*
 * Pastes a set of graphics into the root of a XAML design surface, keeping the graphic model and
 * the designer items in step. The static helpers build a command and call Execute, which passes
 * ExecuteCore to the base RunAction. ExecuteCore checks drivers unless importing. Then, in
 * z-order, it gives each graphic a component id, adds it to the root container and pastes its view
 * XAML. Each resulting item is registered at a display layer above the current maximum, with group
 * children registered recursively, and the pasted items become the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Device;
using FenviDor.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace GraphicsPasting
{
    internal class GraphicsPasteCommand : DesignContextCommand
    {
        /// <summary>
        /// Both arguments are checked for null before the context is cast, so a context that is not
        /// a DesignContext fails at the cast rather than here.
        /// </summary>
        public static void Paste2(object context, IEnumerable<IGraphic> graphicsToPaste, bool isImporting = false,
            [CanBeNull] IProgressMonitor progressMonitor = null)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (graphicsToPaste == null)
            {
                throw new ArgumentNullException("graphicsToPaste");
            }

            new GraphicsPasteCommand((DesignContext) context, graphicsToPaste, isImporting, progressMonitor).Execute();
        }

        /// <summary>
        /// Unlike Paste2, nothing is checked here, and the description must be a string or the cast
        /// throws.
        /// </summary>
        public static void PasteNamed(object context, IEnumerable<IGraphic> graphicsToPaste, object description)
        {
            new GraphicsPasteCommand((DesignContext) context, graphicsToPaste, (string) description).Execute();
        }

        /// <summary>
        /// Uses a fixed resource-key description for the paste.
        /// </summary>
        public GraphicsPasteCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, bool isImporting = false,
            [CanBeNull] IProgressMonitor progressMonitor = null)
            : this(context, graphicsToPaste, "${res:粘贴}", isImporting, progressMonitor)
        {
        }

        public GraphicsPasteCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, string description,
            bool isImporting = false, [CanBeNull] IProgressMonitor progressMonitor = null)
            : base(context)
        {
            if (graphicsToPaste == null)
            {
                throw new ArgumentNullException("graphicsToPaste");
            }
            _graphicsToPaste = graphicsToPaste;
            _description = description;
            _isImporting = isImporting;
            _progressMonitor = progressMonitor;
        }

        /// <summary>
        /// With no context the call does nothing at all, and no validation or message is shown.
        /// </summary>
        public override void Execute()
        {
            if (Context == null)
            {
                return;
            }

            RunAction(ExecuteCore);
        }

        private void ExecuteCore()
        {
            try
            {
                // A missing device or a project version mismatch is shown to the user and aborts
                // the paste before any graphic is added or pasted.
                ValidateDrivers();
            }
            catch (DeviceNotFoundException exc)
            {
                Fs.MessageService.ShowMessage(exc.Message, null);
                return;
            }
            catch (FsProjectVersionMismatchException exc)
            {
                Fs.MessageService.ShowMessage(exc.Message, null);
                return;
            }

            // The input is materialized once so the count, the ordering and the loop all see the
            // same items.
            var graphics = _graphicsToPaste.ToArray();

            if (graphics.Length == 0)
            {
                return;
            }
            XamlDesignContext xamlDesignContext = (Context as XamlDesignContext);
            if (xamlDesignContext == null)
            {
                return;
            }

            // Despite its name, this holds the current highest z-index, and pasted items take
            // layers above it. For example, with a maximum of 5 and three pasted items, they
            // register at 6, 7 and 8.
            var graphicsLayerService = Context.Services.GetGraphicsLayerService().GetMaxZIndex();

            var displayIndex = 1;
            var complianceElements = new List<DesignItem>();
            
            IGraphicContainer newGrahphicContainer = Context.Services.GetGraphicsProvider().GetGraphic(Context.RootItem) as IGraphicContainer;
            if (newGrahphicContainer == null)
            {
                return;
            }
            var rootRegistry = Context.Services.GetRootGraphicRegistry();
            var groupRegistry = Context.Services.GetGroupGraphicRegistry();
            var componentIdGenerator = Context.Services.GetComponentIdGenerator();
            var count = graphics.Length;
            double progress = 0d;
            // Lower graphics are pasted first, so they receive lower display layers and keep their
            // relative stacking.
            foreach (var graphic in graphics.OrderBy(x => x.ZIndex))
            {
                // The id is assigned before the view XAML is generated from the graphic.
                SetGraphicComponentId(graphic, componentIdGenerator);
                newGrahphicContainer.Graphicses.Add(graphic);
                // One graphic's XAML can yield several design items, and they are ordered by
                // z-index so layers rise in stacking order.
                var pastedItem = xamlDesignContext.XamlEditAction.Paste(graphic.GetViewXaml().ToString(), Context.RootItem).OrderBy(x => x.GetZIndex());
                using (var pastedItemEnumerator = pastedItem.GetEnumerator())
                {
                    while (pastedItemEnumerator.MoveNext())
                    {
                        DesignItem pastedDesignItem = pastedItemEnumerator.Current;
                        complianceElements.Add(pastedDesignItem);
                        rootRegistry.RegisterRootGraphic(graphic, pastedDesignItem, graphicsLayerService + displayIndex);
                        displayIndex++;
                        if (pastedDesignItem.IsGroupDesignItem())
                        {
                            RegisterGroupGraphicByPastedGroup(graphic, pastedDesignItem, groupRegistry, componentIdGenerator);
                        }
                    }
                }
                
                // Progress is the fraction of graphics done. With 4 graphics, it reads 0.25 after
                // the first and 1.0 after the last.
                if (_progressMonitor != null)
                {
                    progress++;
                    _progressMonitor.Progress = progress/count;
                }
            }
            Context.Services.Selection.SetSelectedComponents(complianceElements);
        }

        /// <summary>
        /// 校验驱动器
        /// </summary>
        private void ValidateDrivers()
        {
            // Imported graphics skip driver synchronization entirely.
            if (_isImporting)
            {
                return;
            }
            GraphicsSynchronizer driverValidator = new GraphicsSynchronizer(_graphicsToPaste, Context.Services.GetGraphicsDesignContext());
            driverValidator.Process();
        }

        /// <summary>
        /// Walks a pasted group's child graphics and matches each one to its pasted child item by
        /// unique id, recursing into nested groups. ToDictionary throws on duplicate ids, and the
        /// indexer throws if a child graphic has no matching pasted item.
        /// </summary>
        private void RegisterGroupGraphicByPastedGroup(IGraphic graphic, DesignItem pastedDesignItem, IGroupGraphicRegistry groupGraphicRegistry, IComponentIdGenerator componentIdGenerator)
        {
            IGraphicContainer container = graphic as IGraphicContainer;
            if (container == null)
            {
                return;
            }

            IDictionary<Guid, DesignItem> elementsDictionary =
                ((DesignItemProperty) pastedDesignItem.ContentProperty).CollectionElements.ToDictionary(
                    p => p.GetUniqueId());


            // Children are visited in z-order, mirroring the top-level loop.
            foreach (var figure in container.Graphicses.OrderBy(p => p.ZIndex))
            {
                DesignItem groupDesignItem;
                if (figure is IUpdatableComponent)
                {
                    SetGraphicComponentId(figure, componentIdGenerator);
                }
                groupDesignItem = elementsDictionary[figure.UniqueId];
                groupGraphicRegistry.RegisterGroupGraphic(container, figure, groupDesignItem);
                if (groupDesignItem.IsGroupDesignItem())
                {
                    RegisterGroupGraphicByPastedGroup(figure, groupDesignItem, groupGraphicRegistry, componentIdGenerator);
                }
            }
        }

        /// <summary>
        /// 设置图形组件ID
        /// </summary>
        private void SetGraphicComponentId(IGraphic graphic, IComponentIdGenerator componentIdGenerator)
        {
            // Graphics that are not IUpdatableComponent keep their existing id and name.
            IUpdatableComponent updatableComponent = graphic as IUpdatableComponent;
            if (updatableComponent == null)
            {
                return;
            }
            // The generator is asked for an id by the graphic's runtime type, and the display name
            // is refreshed afterwards so it reflects the new id.
            updatableComponent.SetComponentId(componentIdGenerator.GenerateId(graphic.GetType()));
            updatableComponent.UpdateDisplayName();
        }

        private readonly IEnumerable<IGraphic> _graphicsToPaste;
        /// <summary>
        /// Stored as object and cast back to string in PasteName, so a non-string value would fail
        /// only when the name is read.
        /// </summary>
        private readonly object _description;
        private readonly bool _isImporting;
        private readonly IProgressMonitor _progressMonitor;

        #region Override

        /// <summary>
        /// Supplies the base command with the paste description given at construction.
        /// </summary>
        protected override string PasteName
        {
            get { return (string) _description; }
        }

        #endregion
    }
}
