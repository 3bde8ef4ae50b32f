/*
 * Deletes a set of design items from the model, then unregisters their graphics so the root and
 * group registries stop tracking them. The static helpers build an operation and call Execute4.
 * Execute4 skips empty selections and otherwise runs RemoveItems through RunInGroup. RemoveItems
 * keeps graphic binding off during the removal. A deep delete also unregisters every nested
 * graphic of a group, while a shallow delete unregisters only the top-level items.
 */
using System.Collections.Generic;
using System.Linq;
using Designer.Core;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace DesignOperations
{
    class DeleteItemsOperation : DesignOperationBase
    {
        public static void DeleteComponents(ICollection<DesignItem> items)
        {
            new DeleteItemsOperation(items).Execute4();
        }

        /// <summary>
        /// shallow defaults to false, so this constructor without a second argument and
        /// DeleteComponents both perform a deep delete.
        /// </summary>
        public DeleteItemsOperation(ICollection<DesignItem> items, bool shallow = false ) : base(items)
        {
            SetShallowDelete(shallow);
        }

        protected bool ShallowDelete() { return shallowDelete; }

        protected void SetShallowDelete(bool value) { shallowDelete = value; }
        private bool shallowDelete;

        protected override string GetTitleKey() { return "${res:删除元件}"; }

        public override void Execute4()
        {
            // An empty selection returns before RunInGroup is called, so nothing is deleted or
            // unregistered.
            if(AffectedElements2().Count <= 0){
                return ;
            }
            RunInGroup(RemoveItems);
        }

        private void UnregisterItems(IEnumerable<DesignItem> items, IRootGraphicRegistry rootRegistry, IGroupGraphicRegistry groupRegistry, IGraphicsProvider provider)
        {
            foreach(var item in items)
            {
                // In a deep delete a group item's nested graphics are cleared first; the cast
                // throws InvalidCastException if the provider's graphic for that item is not an
                // IGraphicContainer.
                if(!ShallowDelete() && item.IsGroupItem())
                {
                    var container = (IGraphicContainer)provider.GetGraphic(item);
                    UnregisterGroupChildren(container, groupRegistry);
                }
                rootRegistry.UnregisterRootGraphic(item);
            }
        }

        private void UnregisterGroupChildren(IGraphicContainer container, IGroupGraphicRegistry groupRegistry)
        {
            // The loop runs over a copy of Graphicses, so changes made to that collection while
            // unregistering do not disturb it.
            var children = container.Graphicses.ToArray();
            for(var index = 0; index < children.Length; ++index)
            {
                var child = children[index];
                groupRegistry.UnregisterGroupGraphic(container, child);
                var childContainer = child as IGraphicContainer;
                if(childContainer == null){
                    continue ;
                }
                // Recursion walks nested containers depth-first: each child is unregistered from
                // its parent before its own children are.
                this.UnregisterGroupChildren(childContainer, groupRegistry);
            }
        }

        private void RemoveItems()
        {
            var binder = this.Context().Services.GetGraphicBinder();
            try
            {
                binder.EnableBinding = false;
                var rootRegistry = this.Context().Services.GetRootGraphicRegistry();
                var groupRegistry = this.Context().Services.GetGroupGraphicRegistry();
                var provider = this.Context().Services.GetGraphicsProvider();
                var rootItem = this.Context().RootItem;
                var rootGraphic = provider.GetGraphic(rootItem);
                // The root check comes before any deletion, so a root without a container graphic
                // throws and leaves the model unchanged, while the finally block still re-enables
                // binding.
                if(rootGraphic is IGraphicContainer == false){
                    throw new System.ArgumentNullException("rootInfo");
                }
                // The model is changed first and the registries second, both over the same
                // AffectedElements2 collection.
                ModelTools.DeleteComponents(this.AffectedElements2());
                this.UnregisterItems(this.AffectedElements2(), rootRegistry, groupRegistry, provider);
            }
            finally
            {
                binder.EnableBinding = true;
            }
        }

        public static void DeleteComponentsShallow(ICollection<DesignItem> items)
        {
            new DeleteItemsOperation(items, true).Execute4();
        }
    }
}
