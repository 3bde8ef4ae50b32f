/*
 * Sends the selected items below all other items by giving them a Z index one less than the
 * current minimum. Execute does nothing when any item has no parent. Otherwise it runs the
 * operation on all items, and any exception is swallowed. Execute4 wraps MoveToBottom in
 * RunInGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using Reversible;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Components;
using App.Placement;
using ZOrder;

namespace SendToBottomOperations
{
    /// <summary>
    /// 置底
    /// </summary>
    class MoveToBottomOperation : ZOrderCommandBase
    {
        /// <summary>
        /// 实体化
        /// </summary>
        public static void Execute()
        {            
            try
            {
                foreach (var designItem in NudgeOperation.GetAllItems())
                    if (designItem.Parent == null) return;
                new MoveToBottomOperation(NudgeOperation.GetAllItems()).Execute4();
            }
            catch { }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="designItems">设计师项目。</param>
        public MoveToBottomOperation(ICollection<DesignItem> designItems)
            : base(designItems)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="designItem">设计师项目。</param>
        public MoveToBottomOperation(DesignItem designItem)
            : base(designItem)
        {
        }

        /// <summary>
        /// 实施。
        /// </summary>
        public override void Execute4()
        {
            RunInGroup(new System.Action(MoveToBottom));
        }

        /// <summary>
        /// 将选中项移到最底层。
        /// </summary>
        private void MoveToBottom() 
        {           
            var ordededItems = base.AffectedElements2().OrderByDescending(t => t.GetZIndex());

            // If the subtraction overflows, checked raises an OverflowException instead of
            // wrapping around to a large value. When the command starts from Execute, its empty
            // catch absorbs that exception.
            var min = checked(this.Context().Services.GetGraphicsLayerService().GetMinZIndex() - 1);
            // Every item gets the same value, so a minimum of 3 gives all selected items 2. The
            // selected items then share one Z index.
            foreach (var item in ordededItems)
                //[Note:重置OrderIndex]
                item.SetZIndex(min);
        }

        /// <summary>
        /// 显示文本内容。
        /// </summary>
        protected override string GetTitleKey()
        {
            return "${res:置底}";
        }
    }
}
