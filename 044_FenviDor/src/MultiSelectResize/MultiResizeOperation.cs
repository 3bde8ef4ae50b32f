/*
 * Resizes a multi-item selection as one bounding rectangle. Start records the selection's combined
 * bounds and the dragged handle's alignment, and begins an adorner preview. Each Resize builds a
 * rectangle from those original bounds and the zoom-corrected drag delta, then shows it on the
 * adorner. Commit ends the preview and writes the last rectangle to the items inside one change
 * group. Abort, which Dispose also calls, only ends the preview and leaves the items untouched.
 * Start must run before Resize or Commit, because both rely on the bounds and alignment it stores.
 */
namespace MultiSelectResize
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Extensions.Zoom;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using ICSharpCode.Core;
    using ICSharpCode.WpfDesign;

    /// <summary>
    /// 缩放大小的操作集合
    /// </summary>
    internal class MultiResizeOperation : IResizeOperation, IDisposable
    {
        /// <summary>
        /// 选中元素的集合
        /// </summary>
        private readonly ICollection<DesignItem> selectedItems;

        /// <summary>
        /// 操作上下文引用
        /// </summary>
        private readonly object designContextObj;

        /// <summary>
        /// 开始改变尺寸的位置（对齐方式）
        /// </summary>
        private PlacementAlignment startPlacementAlignment;

        /// <summary>
        /// 改变尺寸之前的坐标及大小
        /// </summary>
        private Rect originalBounds;

        /// <summary>
        /// 改变尺寸之后的坐标及大小
        /// </summary>
        private Rect newBounds;

        /// <summary>
        /// 缩放面板装饰实例（Adorner）
        /// </summary>
        private readonly object resizeAdorner;

        /// <summary>
        /// 初始化<see cref="MultiResizeOperation"/>类的新实例
        /// </summary>
        /// <param name="items">选中的元素</param>
        /// <param name="context">操作上下文</param>
        public MultiResizeOperation(ICollection<DesignItem> items, DesignContext context)
        {
            // A null collection and one with fewer than two items are rejected alike, so an
            // instance is only ever built for a multi-item selection.
            if (items == null || items.Count < 2)
            {
                throw new ArgumentException("selectedItems");
            }

            if (context == null)
            {
                throw new ArgumentException("context");
            }

            this.selectedItems = items;
            this.designContextObj = context;
            // The adorner is fetched once and cast to IResizableView on each use, and Start,
            // Resize, Commit and Abort all drive the preview through it.
            this.resizeAdorner = context.Services.GetResizeAdorner();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            this.Abort();
        }

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="alignment">开始对齐方式</param>
        public void Start(PlacementAlignment alignment)
        {
            this.startPlacementAlignment = alignment;
            this.originalBounds = ResizeUtilities.GetBounds(this.selectedItems);
            this.newBounds = this.originalBounds;
            ((IResizableView)this.resizeAdorner).Start(this.originalBounds);
        }

        /// <summary>
        /// 改变大小
        /// </summary>
        /// <param name="sizeDelta">改变的区域</param>
        public void Resize(Vector sizeDelta)
        {
            // The last computed bounds are kept for Commit, which applies them. If Resize was
            // never called, Commit applies the original bounds set in Start.
            this.newBounds = this.CombineToNewBounds(sizeDelta);
            ((IResizableView)this.resizeAdorner).Resize(this.newBounds);
        }

        /// <summary>
        /// 提交
        /// </summary>
        public void Commit()
        {
            ((IResizableView)this.resizeAdorner).Abort();

            // All bound updates go into one change group titled by the parsed resource string, so
            // the whole selection's change is recorded as a single edit.
            ChangeGroup changeGroup = ((DesignContext)this.designContextObj).OpenGroup(StringParser.Parse("${res:ResizeOperation}"), this.selectedItems);

            try
            {
                ResizeUtilities.UpdateBounds(this.selectedItems, this.newBounds, false);
                // This is reached only if UpdateBounds returns normally; if it throws, the finally
                // block disposes the group without committing it.
                changeGroup.Commit();
            }
            finally
            {
                if (changeGroup != null)
                {
                    ((IDisposable)changeGroup).Dispose();
                }
            }
        }

        /// <summary>
        /// 中断
        /// </summary>
        public void Abort()
        {
            ((IResizableView)this.resizeAdorner).Abort();
        }

        /// <summary>
        /// 根据改变的值来计算新的区域
        /// </summary>
        /// <param name="sizeDelta">改变的值</param>
        /// <returns>新的矩形区域</returns>
        private Rect CombineToNewBounds(Vector sizeDelta)
        {
            // Drag deltas are divided by the zoom factor to turn them into design units; at zoom
            // 2, a 40-pixel drag becomes 20.
            double currentZoom = ZoomSettingInfo.Instance.CurrentZoom;
            Vector delta = this.Zoom(sizeDelta.X / currentZoom, sizeDelta.Y / currentZoom);

            // 如果改变的值 + 原来的长度小于2就设置为2
            if (this.originalBounds.Width + delta.X < 2)
            {
                delta.X = 2 - this.originalBounds.Width;
            }

            // 如果改变的值 + 原来的宽度小于2就设置为2
            if (this.originalBounds.Height + delta.Y < 2)
            {
                delta.Y = 2 - this.originalBounds.Height;
            }

            Point location = this.originalBounds.TopLeft;
            double width = 0;
            double height = 0;
            // For a left handle the box grows leftwards, so the left edge moves by the growth and
            // the right edge stays put. For example, with X at 100 and width 50, dragging the left
            // handle -40 pixels at zoom 2 gives delta.X 20, X 80 and width 70, so the right edge
            // stays at 150.
            if (this.startPlacementAlignment.Horizontal == HorizontalAlignment.Left)
            {
                location.X -= delta.X;
            }

            if (this.startPlacementAlignment.Vertical == VerticalAlignment.Top)
            {
                location.Y -= delta.Y;
            }

            width = this.originalBounds.Width + delta.X;
            height = this.originalBounds.Height + delta.Y;

            return new Rect(location, new Size(width, height));
        }

        /// <summary>
        /// 实现坐标缩放
        /// </summary>
        /// <param name="a">x轴坐标</param>
        /// <param name="b">y轴坐标</param>
        /// <returns>缩放之后的坐标</returns>
        private Vector Zoom(double a, double b)
        {
            double x = 0;
            double y = 0;
            // Turns the drag into growth per axis. For left and top handles, moving toward smaller
            // coordinates enlarges the box, so the sign is flipped. A center alignment yields
            // zero, which leaves that axis's size unchanged.
            if (this.startPlacementAlignment.Horizontal == HorizontalAlignment.Left)
            {
                x = -a;
            }
            else if (this.startPlacementAlignment.Horizontal == HorizontalAlignment.Right)
            {
                x = a;
            }
            else
            {
                x = 0;
            }

            if (this.startPlacementAlignment.Vertical == VerticalAlignment.Top)
            {
                y = -b;
            }
            else if (this.startPlacementAlignment.Vertical == VerticalAlignment.Bottom)
            {
                y = b;
            }
            else
            {
                y = 0;
            }

            return new Vector(x, y);
        }
    }
}
