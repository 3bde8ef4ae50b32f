/*
 * Moves each selected item one layer down by swapping its Z index with the item directly below it.
 * Execute2 does nothing if any item has no parent. Otherwise it builds the operation over all
 * items, and any exception is swallowed. Execute4 skips the work when CheckBottommostSelection
 * returns true, and otherwise runs SendBackward through RunInGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using Reversible;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Components;
using App.Placement;
using ZOrder;

namespace SendBackwardOperations
{
    /// <summary>
    /// 向后一层
    /// </summary>
    class MoveBackwardOperation : ZOrderCommandBase
    {
        /// <summary>
        /// 实体化。
        /// </summary>
        public static void Execute2()
        {            
            try
            {
                // One item without a parent stops the whole command, so nothing is reordered.
                foreach (var designItem in NudgeOperation.GetAllItems())
                    if (designItem.Parent == null) return;
                new MoveBackwardOperation(NudgeOperation.GetAllItems()).Execute4();
            }
            catch { }
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="designItems">设计师项目。</param>
        public MoveBackwardOperation(ICollection<DesignItem> designItems)
            : base(designItems)
        {
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="designItem">设计师项目。</param>
        public MoveBackwardOperation(DesignItem designItem)
            : base(designItem)
        {
        }

        /// <summary>
        /// 实施。
        /// </summary>
        public override void Execute4()
        {
            if (!CheckBottommostSelection())
                RunInGroup(new System.Action(SendBackward));
        }

        /// <summary>
        /// 将选中项与其下方的项交换层级。
        /// </summary>
        private void SendBackward() 
        {
            // Items are taken from the lowest Z index upward, so the lower items of the selection
            // are swapped first.
            var ordededItems = base.AffectedElements2().OrderBy(t => t.GetZIndex());
            var layerManager = this.Context().Services.GetGraphicsLayerService();
            foreach (var item in ordededItems)
            {
                var itemIndex = item.GetZIndex();
                var newItem = layerManager.GetItemBelow(item);
                if (newItem == null) continue;//[Note:最底层]
                var newItemIndex = newItem.GetZIndex();
                // When the two items share a Z index, the item is placed one below its neighbour.
                // If both are at 5, the neighbour keeps 5 and the item gets 4.
                if (itemIndex == newItemIndex)
                {
                    newItemIndex--;
                }
                //[Note:重置OrderIndex]
                newItem.SetZIndex(itemIndex);
                item.SetZIndex(newItemIndex);
            }
        }

        /// <summary>
        /// 显示文本内容。
        /// </summary>
        protected override string GetTitleKey()
        {
            return "${res:向后一层}";
        }
    }
}
