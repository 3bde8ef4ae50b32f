/*
 * Raises each selected design item one layer by swapping its z-index with the item just above it,
 * all inside one transaction.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;

namespace LayerOrdering
{
    /// <summary>
    /// 向前一层
    /// </summary>
    class BringForwardAction : Actions.LayerAction
    {
        public BringForwardAction(ICollection<DesignItem> SelectedItems) : base(SelectedItems) { }

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="selectedItem"></param>
        public BringForwardAction(DesignItem selectedItem) : base(selectedItem) { }

        /// <summary>
        /// 执行
        /// </summary>
        public override void Execute()
        {
            if (CannotExecute())
            {
                return;
            }
            RunInTransaction(delegate
            {
                // Going from the highest z-index down lets an upper selected item rise before the
                // one below it. For example, with A at 1 and B at 2 selected under C at 3, B goes
                // to 3 and then A goes to 2, provided GetItemAbove reads current z-indexes.
                // Ascending order would swap A and B back.
                var orderedItems = 
                    from item in SelectedItems.OrderByDescending(t => t.GetZIndex())
                        select item;

                IGraphicsLayerService service = (IGraphicsLayerService)Context.Services.Graphic();
                foreach (DesignItem item in orderedItems)
                {
                    int index = item.GetZIndex();
                    DesignItem upperItem = service.GetItemAbove(item);
                    if (upperItem == null)
                    {
                        // With no item above, the item stays where it is.
                        continue;
                    }
                    int newPos = upperItem.GetZIndex();
                    if (newPos == index)
                    {
                        // With equal z-indexes the swap would change nothing, so the item gets one
                        // more: both at 4 leaves the upper item at 4 and this item at 5.
                        newPos++;
                    }
                    upperItem.SetZIndex(index);
                    item.SetZIndex(newPos);
                }
            });
        }

        /// <summary>
        /// 标题
        /// </summary>
        protected override string GetLabel
        {
            get
            {
                // Returns the resource key itself, unparsed.
                return "${res:向前一层}";
            }
        }
    }
}
