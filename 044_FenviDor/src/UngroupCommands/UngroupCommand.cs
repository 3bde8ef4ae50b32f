#pragma warning disable 1591

namespace UngroupCommands
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows;
    using App.Placement;
    using DesignLayout;
    using DesignModel;
    using DesignOperations;
    using Designer.Core;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Designer.Services;

    internal class UngroupCommand : DesignOperationBase
    {
        /// <summary>
        /// Builds the command from the first element of NudgeOperation.GetAllItems();
        /// Enumerable.First throws InvalidOperationException if that sequence is empty.
        /// </summary>
        public static void RunOnSelection()
        {
            new UngroupCommand(System.Linq.Enumerable.First(NudgeOperation.GetAllItems())).Execute4();
        }

        public UngroupCommand(ICSharpCode.WpfDesign.DesignItem designItem)
            : base(designItem)
        {
        }

        protected override string GetTitleKey()
        {
            return "${res:取消组合}";
        }
        
        /// <summary>
        /// Ungroup is not called directly; it is handed to RunInGroup as a delegate.
        /// </summary>
        public override void Execute4()
        {
            this.RunInGroup(new System.Action(this.Ungroup));
        }
        
        private void Ungroup()
        {
            var designService = ServiceContainerExtension.GetGraphicsProvider(this.Context().Services);
            var rootRegistry = ServiceContainerExtension.GetRootGraphicRegistry(this.Context().Services);
            var groupRegistry = ServiceContainerExtension.GetGroupGraphicRegistry(this.Context().Services);
            List<DesignItem> list = new List<DesignItem>();
            // The group being dissolved is the first element of AffectedElements2(), and First
            // throws if there is none.
            DesignItem groupItem = System.Linq.Enumerable.First(AffectedElements2());
            IGraphicContainer container = designService.GetGraphic(groupItem) as IGraphicContainer;
            Rect groupBound = LayoutExtensions.GetBounds(groupItem);
            // Each child's bounds relative to the group are shifted by the group's own origin to
            // give absolute bounds, with width and height kept: a group at (100,50) holding a
            // child at (10,20) gives (110,70). ToArray forces this evaluation now, before the
            // deletes below, so positions are read while the children are still inside the group.
            var continous = (from x in groupItem.ContentProperty.CollectionElements
                             let pos = LayoutExtensions.GetBoundsRelativeToContainer(groupItem, x)
                             select new ItemBounds<DesignItem, Rect>(x, new Rect(pos.X + groupBound.X, pos.Y + groupBound.Y, pos.Width, pos.Height))).ToArray();
            // The children are deleted shallowly first, then the group itself.
            DeleteItemsOperation.DeleteComponentsShallow(groupItem.ContentProperty.CollectionElements);
            DeleteItemsOperation.DeleteComponentsShallow(new DesignItem[] { groupItem });
            // The order of the snapshot array decides both the registration order here and the
            // order passed to InsertComponents below.
            foreach (DesignItem item in continous.Select(x => x.item))
            {
                list.Add(item);
                var g = designService.GetGraphic(item);
                // container comes from an 'as' cast, so it is null when the group's graphic is not
                // an IGraphicContainer.
                groupRegistry.UnregisterGroupGraphic(container, item);
                // The z-index is read before RegisterRootGraphic and written back after it, so the
                // item keeps the z-index it had before re-registration.
                int zIndex = DesignItemExtension.GetZIndex(item);
                rootRegistry.RegisterRootGraphic(g, item);
                DesignItemExtension.SetZIndex(item, zIndex);
            }
            // Items and their absolute rects are passed as two parallel arrays built from the same
            // snapshot, so index i of one matches index i of the other.
            SelectionHelper.InsertComponents(this.Context().RootItem, System.Linq.Enumerable.ToArray(continous.Select(x => x.item)), System.Linq.Enumerable.ToArray(continous.Select(x => x.pos)));
            this.SelectUngroupedItems(list);
        }

        
        /// <summary>
        /// With an UndoService, the selection change is executed as an undo action, so undoing it
        /// reselects the group; without one, the items are selected directly.
        /// </summary>
        private void SelectUngroupedItems(ICollection<DesignItem> items)
        {
            UndoService undoService = this.Context().Services.GetService<UndoService>();
            if (undoService != null)
            {
                undoService.Execute(new UngroupCommand.SelectionUndoAction(this, System.Linq.Enumerable.First(AffectedElements2()), items));
            }
            else
            {
                SelectItems(items);
            }
        }

        private void SelectItems(ICollection<DesignItem> items)
        {
            this.Context().Services.Selection.SetSelectedComponents(items);
        }
        
        private void SelectGroupItem(DesignItem unGroupedItem)
        {
            this.Context().Services.Selection.SetSelectedComponents(new DesignItem[] { unGroupedItem });
        }
        
        /// <summary>
        /// Do selects the ungrouped items and Undo selects the group item; both cast the stored
        /// objects back to their real types.
        /// </summary>
        private class SelectionUndoAction : ICSharpCode.WpfDesign.Designer.Services.ITransactionItem, ICSharpCode.WpfDesign.Designer.Services.IUndoAction
        {
            private readonly object command;
            private readonly object groupItem;
            private readonly ICollection<DesignItem> items;
            
            public SelectionUndoAction(UngroupCommand self, DesignItem unGroupedItem, ICollection<DesignItem> roots)
            {
                command = self;
                groupItem = unGroupedItem;
                items = roots;
            }
            
            public void Do()
            {
                ((UngroupCommand)this.command).SelectItems(this.items);
            }
            
            public void Undo()
            {
                ((UngroupCommand)this.command).SelectGroupItem((DesignItem)this.groupItem);
            }
            
            public bool MergeWith(ICSharpCode.WpfDesign.Designer.Services.ITransactionItem other)
            {
                // Always false, so this action is never merged with another transaction item.
                return false;
            }

            /// <summary>
            /// Reports the ungrouped items, not the group, as the affected elements.
            /// </summary>
            public ICollection<DesignItem> AffectedElements => this.items;

            public string Title => "Select UnGroupedGraphics";
        }
    }
}
#pragma warning restore 1591
