/*
 * Ungroups the first selected design item and selects the items that were inside it. Each child's
 * position on the root is worked out by taking its bounds relative to the group and shifting them
 * by the group's own bounds. Each child is then moved from the group's graphic registry into the
 * root registry, keeping its z-order, and placed at that position. Execute runs Ungroup through
 * RunOperation. If an UndoService is present, the selection change goes through it so that undo
 * reselects the group; otherwise the selection is set directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign.Designer.Services;
using System;

namespace UngroupGraphics {
    internal class UngroupCommand : AlignmentOperationBase {
        
        /// <summary>
        /// Builds a command for the first item of the current alignment selection and runs it;
        /// First throws if that selection is empty.
        /// </summary>
        public static void ExecuteUngroup() {
            new UngroupCommand((AlignmentService.GetCurrentSelection()).First()).Execute();
        }
        
        public UngroupCommand(ICSharpCode.WpfDesign.DesignItem item) : base(item) {
        }

        protected override string GetDisplayName() {
            return "${res:" + "取消组合" + "}";
        }

        public override void Execute() {
            RunOperation(new System.Action(Ungroup));
        }

        private void Ungroup() {
            IGraphicsProvider graphicsProvider = (IGraphicsProvider)(GetDesignContext().Services).GetGraphicsProvider();
            IRootGraphicRegistry rootRegistry = (IRootGraphicRegistry)(GetDesignContext().Services).GetRootGraphicRegistry();
            IGroupGraphicRegistry groupRegistry = (IGroupGraphicRegistry)(GetDesignContext().Services).GetGroupGraphicRegistry();
            List<DesignItem> ungroupedItems = new List<DesignItem>();
            DesignItem groupItem = (GetSelectedItems()).First();
            IGraphicContainer groupContainer = graphicsProvider.GetGraphic(groupItem) as IGraphicContainer;
            Rect groupBound = GeometryHelper.GetBounds(groupItem);
            // For example, a child at (10,5) relative to a group whose bounds start at (100,200)
            // gets the rectangle (110,205) with the same width and height. The placements are
            // captured before any child is unregistered, so they come from the grouped layout.
            ItemPlacement<ICSharpCode.WpfDesign.DesignItem, System.Windows.Rect>[] placements = (from x in (groupItem.ContentProperty).CollectionElements select new ItemPlacement<DesignItem, Rect>(x, GeometryHelper.GetRelativeBounds(groupItem, x))).Select(x => new ItemPlacement<DesignItem, Rect>(x.item, new Rect(x.pos.X + groupBound.X, x.pos.Y + groupBound.Y, x.pos.Width, x.pos.Height))).ToArray();
            GroupingHelper.PrepareItems((groupItem.ContentProperty).CollectionElements);
            GroupingHelper.PrepareItems(new DesignItem[] { groupItem });
            System.Collections.Generic.IEnumerator<ICSharpCode.WpfDesign.DesignItem> enumerator;
            // The children are visited in the same order as the placements array.
            using (enumerator = placements.Select(x => x.item).GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    DesignItem item = enumerator.Current;
                    ungroupedItems.Add(item);
                    IGraphic graphic = (IGraphic)graphicsProvider.GetGraphic(item);
                    groupRegistry.UnregisterGroupGraphic(groupContainer, item);
                    // The z-order is read before RegisterRootGraphic and written back after it, so
                    // the child keeps the stacking value it had inside the group.
                    int zOrder = item.GetZOrder();
                    rootRegistry.RegisterRootGraphic(graphic, item);
                    item.SetZOrder(zOrder);
                }
            }
            // The items and the rectangles are passed as two parallel arrays built from one
            // placements array, so index i of each refers to the same child.
            ItemSelectionHelper.PlaceItems(GetDesignContext().RootItem, placements.Select(x => x.item).ToArray(), placements.Select(x => x.pos).ToArray());
            SelectUngroupedItems(ungroupedItems);
        }
        
        /// <summary>
        /// The early return stops the children from being selected a second time when the undo
        /// service has already done it through the action's Do.
        /// </summary>
        private void SelectUngroupedItems(ICollection<DesignItem> items) {
            UndoService undoService = GetDesignContext().Services.GetService<UndoService>();
            if (undoService != null) {
                // The currently selected first item, taken to be the group, is stored so that Undo
                // can select it again.
                undoService.Execute(new SelectionUndoAction(this, (GetSelectedItems()).First(), items));
                return;
            }
            SelectItems(items);
        }
        /// <summary>
        /// An undoable selection step: Do selects the ungrouped children and Undo reselects the
        /// group item; MergeWith returns false, so it is never combined with another transaction
        /// item.
        /// </summary>
        private class SelectionUndoAction : ITransactionItem, IUndoAction {
            
            public SelectionUndoAction(UngroupCommand owner, DesignItem groupItem, ICollection<DesignItem> affectedItems) {
                this.owner = owner;
                this.groupItem = groupItem;
                this.affectedItems = affectedItems;
            }

            /// <summary>
            /// This field is stored as object and cast back to UngroupCommand in Do and Undo to
            /// reach the private selection helpers.
            /// </summary>
            private readonly object owner;

            private readonly object groupItem;

            private readonly ICollection<DesignItem> affectedItems;

            public ICollection<DesignItem> AffectedElements {
                
                get {
                    return affectedItems;
                }
            }

            public string Title {
                
                get {
                    return "Select UnGroupedGraphics";
                }
            }

            public void Do() {
                ((UngroupCommand)owner).SelectItems(affectedItems);
            }

            public void Undo() {
                ((UngroupCommand)owner).ReselectItem((ICSharpCode.WpfDesign.DesignItem)groupItem);
            }

            public bool MergeWith(ICSharpCode.WpfDesign.Designer.Services.ITransactionItem other) {
                return false;
            }
        }
        private void SelectItems(ICollection<DesignItem> items) {
            GetDesignContext().Services.Selection.SetSelectedComponents(items);
        }
        
        private void ReselectItem(DesignItem item) {
            GetDesignContext().Services.Selection.SetSelectedComponents(new DesignItem[] { item });
        }
    }
}
