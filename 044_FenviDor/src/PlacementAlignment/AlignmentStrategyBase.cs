/*
 * Base for layout strategies that change item sizes, not positions, within a group layout.
 * ComputeBounds resizes ordinary items directly but only records group items, which ApplyAlignment
 * later resizes one by one through placement transactions. Subclasses supply the size change
 * through ComputeOffset.
 */
using System.Collections.Generic;
using System.Windows;

using Torvoto.Presentation;
using FenviDor.GraphicsDesigner;

using ICSharpCode.WpfDesign;

using LayoutFramework;
using PlacementOperations;

namespace PlacementAlignments
{
    /// <summary>
    /// 选择服务
    /// </summary>
    abstract class AlignmentStrategyBase : GroupLayoutBase
    {
        /// <summary>
        /// 待处理项
        /// </summary>
        private IList<PlacementInformation> _items;

        /// <summary>
        /// 获取偏移量
        /// </summary>
        /// <param name="placement">放置信息</param>
        /// <returns>偏移量</returns>
        protected abstract Vector ComputeOffset(PlacementInformation placement);

        #region Implementation of GroupLayoutBase

        /// <summary>
        /// 变化步骤
        /// </summary>
        /// <param name="placement">放置信息</param>
        /// <returns>变化区域</returns>
        protected sealed override Rect ComputeBounds(PlacementInformation placement)
        {
            if (placement.Item.IsGroupItem())
            {
                // Group items are deferred and keep their current bounds for now. ApplyAlignment
                // resizes them afterwards, each in its own transaction.
                _items.Add(placement);

                return placement.Bounds;
            }

	        // The offset is a size change, not a move: X is added to the width and Y to the
	        // height.
	        var size = ComputeOffset(placement);

            if (DoubleUtil.IsZero(size))
            {
                return placement.Bounds;
            }

            var rect = new Rect(placement.Bounds.Location, placement.Bounds.Size);
            // For example, bounds of 100 by 50 with an offset of (20, -10) become 120 by 40 at the
            // same location.
            rect.Height += size.Y;
            rect.Width += size.X;

            return rect;
        }

        /// <summary>
        /// 初始化操作
        /// </summary>
        protected sealed override void ResetPlacements()
        {
            base.ResetPlacements();
            // The deferred list is created only here, so this must run before ComputeBounds meets
            // a group item.
            _items = new List<PlacementInformation>();
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        /// <returns>是否有操作发生</returns>
        protected sealed override bool ApplyAlignment()
        {
            var operation = false;

            foreach (var item in _items)
            {
                // ComputeOffset is called again for each deferred item, so it is evaluated against
                // that item's current placement.
                var size = ComputeOffset(item);

                if (!DoubleUtil.IsZero(size))
                {
                    operation = true;

                    var transaction = new PlacementTransaction(item.Item);
                    // The bottom-right anchor lets Resize grow or shrink the item from its
                    // bottom-right edges, so its top-left corner stays where it is.
                    transaction.Start(ICSharpCode.WpfDesign.PlacementAlignment.BottomRight);
                    transaction.Resize(size);
                    transaction.Commit();
                }
            }

            // The result is true only if at least one deferred group item received a non-zero
            // resize.
            return operation;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="items">设计对象集合</param>
        protected AlignmentStrategyBase(ICollection<DesignItem> items) :
            base(items)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="item">设计对象</param>
        protected AlignmentStrategyBase(DesignItem item)
            : base(item)
        {
        }

        #endregion
    }
}
