/*
 * Runs a drag that moves design items. BeginDrag reads the dragged items and the grab point from
 * the drag data. GetBounds and GetOffset then give the items' group rectangle and the negated grab
 * point. ApplyMove shifts every item by the distance from drag source to drop target inside one
 * change group. BeginDrag must run first, because it sets the items, offset and context flag that
 * the later methods read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using Movement;

namespace DragMove
{
    class DragMoveBehavior : DragDrop.DragDropOperation
    {
        /// <summary>
        /// 左上角的差值
        /// </summary>
        private Point offset;
        /// <summary>
        /// 移动的元素
        /// </summary>
        private IList<DesignItem> items;
        
        readonly object dragData;
        private bool isSameContext;
        /// <summary>
        /// 拖动的元素是否属于当前设计上下文
        /// </summary>
        public override bool IsSameContext
        {
            get
            {
                return isSameContext;
            }
        }

        protected override void BeginDrag(Point point)
        {
            base.BeginDrag(point);
            IEnumerable<DesignItem> data = ((DragDropMoveData)dragData).Data;

            // Reuses the sequence when it is already a list and otherwise copies it once, so later
            // calls do not enumerate it again.
            IList<DesignItem> draggedItems = (data as IList<DesignItem>) ?? data.ToList();
            if (!draggedItems.Any())
            {
                throw new ArgumentNullException("待拖动的图形个数小于等于0");
            }
            items = draggedItems;
            offset = ((DragDropMoveData)dragData).MousePoint;
            // Only the first item is checked; an item from another design context makes the drop
            // count as adding components, which picks the group title.
            isSameContext = items.First().Context == Context;
        }

        protected override Rect GetBounds()
        {
            return ((DragDropMoveData)dragData).Data.GroupRect();
        }

        /// <summary>
        /// 移动
        /// </summary>
        protected override void ApplyMove()
        {
            ChangeGroup operationGroup = Context.OpenGroup(GetMoveOperationTitle(), items);
            try
            {
                using (MoveTracker op = new MoveTracker(items))
                {
                    op.Start();
                    // The delta is target minus source, so a source at (10,10) and a target at
                    // (40,25) move each item by (30,15).
                    op.Move(DropTarget.Location - DragSource.Location);
                    op.Commit();
                }
                operationGroup.Commit();
            }
            catch (Exception)
            {
                // Any failure aborts the whole group before the exception is rethrown.
                operationGroup.Abort();
                throw;
            }
        }

        protected override Vector GetOffset()
        {
            // A grab point of (5,8) gives (-5,-8).
            return new Vector(-offset.X, -offset.Y);
        }

        /// <summary>
        /// 获取操作标题
        /// </summary>
        /// <returns></returns>
        private string GetMoveOperationTitle()
        {
            if (!IsSameContext)
            {
                return ICSharpCode.Core.StringParser.Parse("${res:添加元件}");
            }
            return ICSharpCode.Core.StringParser.Parse("${res:移动}");
        }
    }
}
