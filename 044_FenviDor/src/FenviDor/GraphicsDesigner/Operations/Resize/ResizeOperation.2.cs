using System;
using System.Windows;
using DesignLayout;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
    /// <summary>
    /// 元素的大小修改操作
    /// </summary>
    public class ResizeOperation : IResizeOperation, IDisposable
    {
        /// <summary>
        /// 等比缩放
        /// </summary>
        private readonly bool _isSameSize;

        /// <summary>
        /// 被调整大小的元素
        /// </summary>
        protected DesignItem ItemToResize { get; private set; }

        /// <summary>
        /// 调整大小的操作。
        /// </summary>
        protected PlacementOperation Operation { get; set; }

        /// <summary>
        /// The graphic algorithm.
        /// </summary>
        protected GraphicAlgorithm GraphicAlgorithm { get; set; }

        /// <summary>
        /// 初始化 ResizeOperation 类的新实例。
        /// </summary>
        /// <param name="itemToResize">
        /// 被调整大小的项。
        /// </param>
        public ResizeOperation(DesignItem itemToResize)
            : this(itemToResize, false)
        {
        }

        /// <summary>
        /// 初始化 ResizeOperation 类的新实例。
        /// </summary>
        /// <param name="itemToResize">被调整大小的项。</param>
        /// <param name="isSameSize">是否等比缩放。</param>
        public ResizeOperation(DesignItem itemToResize, bool isSameSize)
        {
            // A null item is rejected here so every later step can use ItemToResize without
            // checks.
            if (itemToResize == null)
                throw new ArgumentNullException("itemToResize");
            ItemToResize = itemToResize;
            this._isSameSize = isSameSize;
        }

        /// <summary>
        /// 启动一个修改对象大小的操作。
        /// </summary>
        /// <param name="alignment">
        /// 要调整大小的项目的位置。
        /// </param>
        public virtual void Start(PlacementAlignment alignment)
        {
            // Resize, ResizeCore, Commit and Abort all work on this placement operation, so Start
            // must run before them.
            Operation = PlacementOperation.Start(new[] { ItemToResize }, PlacementType.Resize);
            Operation.PlacedItems[0].ResizeThumbAlignment = alignment;
            
            // The algorithm keeps the original bounds and the dragged thumb, so each delta is
            // measured against the same starting state.
            GraphicAlgorithm = new GraphicAlgorithm(Operation.PlacedItems[0].OriginalBounds, alignment,
                ItemToResize.CreateGraphicParam());
        }

        /// <summary>
        /// 修改对象的大小
        /// </summary>
        /// <param name="delta">
        /// 增量
        /// </param>
        public virtual void Resize(Vector delta)
        {
            var oldBound = GraphicAlgorithm.GraphicBound;
            // The size is computed from the algorithm's current bound and the drag alignment, then
            // limited before it is placed.
            var newSize = GraphicAlgorithm.GetNewSize(oldBound.Size, delta, GraphicAlgorithm.GraphicParam, GraphicAlgorithm.DragAlignment);
            // Minimum size and proportions are applied before DragTo, so the placed bounds already
            // meet them.
            ProcessNewSize(ref newSize);
            var newBound = GraphicAlgorithm.DragTo(newSize).Round();
            // An empty rectangle means no usable bounds, so the element is left as it was.
            if (newBound == Rect.Empty)
            {
                return;
            }
            ResizeCore(newBound);
        }

        /// <summary>
        /// 调整对线大小的核心方法。
        /// </summary>
        /// <param name="newBound">
        /// Bound of the new.
        /// </param>
        protected virtual void ResizeCore(Rect newBound)
        {
            var ptsGraphics = ItemToResize.View as PointsGraphicsBase;
            if (ptsGraphics != null)
            {
                // Point-based shapes move their points to the new bounds first, and the point
                // string is written back to the design item so the change is stored with it.
                ptsGraphics.ChangeBounds(newBound);
                ItemToResize.Properties.GetProperty(PointsGraphicsBase.PointCollectionStringProperty).SetValue(ptsGraphics.PointCollectionString);
                // The points already carry the new geometry, so the final argument is false here,
                // unlike the true used for other elements.
                LayoutExtensions.SetPlacementPositions(Operation, new[] { newBound }, false);
                return;
            }

            LayoutExtensions.SetPlacementPositions(Operation, new[] { newBound }, true);
        }

        /// <summary>
        /// 提交对象大小修改过程移动的距离。
        /// </summary>
        public virtual void Commit()
        {
            if (Operation != null)
            {
                Operation.Commit();
            }

            // Clearing the operation makes a second Commit or Abort, or Dispose after Commit, do
            // nothing.
            Operation = null;
        }

        /// <summary>
        /// 取消对象大小修改过程
        /// </summary>
        public virtual void Abort()
        {
            if (Operation != null)
            {
                Operation.Abort();
            }

            // Clearing the operation makes repeated Abort calls, and Dispose, do nothing.
            Operation = null;
        }

        /// <summary>
        /// Processes the size of the new.
        /// </summary>
        /// <param name="newSize">
        /// The new size.
        /// </param>
        protected virtual void ProcessNewSize(ref Size newSize)
        {
            var minWidth = this.GetItemMinWidth();
            // A size at or below the view's minimum is raised to that minimum, so the element
            // never shrinks below MinWidth or MinHeight.
            if (newSize.Width <= minWidth)
            {
                newSize.Width = minWidth;
            }
            var minHeight = this.GetItemMinHeight();
            if (newSize.Height <= minHeight)
            {
                newSize.Height = minHeight;
            }

            // Proportions are restored after the minimums, so this result is the final size.
            if (this._isSameSize)
            {
                newSize = GraphicAlgorithm.GetRestrictSize(newSize, GraphicAlgorithm.DragAlignment, 1);
            }
        }

        /// <summary>
        /// Gets the width of the item min.
        /// </summary>
        /// <returns>The item min width.</returns>
        private double GetItemMinWidth()
        {
            var itemView = ItemToResize.View as FrameworkElement;
            if (itemView != null)
            {
                return itemView.MinWidth;
            }

            // An item without a FrameworkElement view gets a minimum of 1.
            return 1;
        }

        /// <summary>
        /// Gets the height of the item min.
        /// </summary>
        /// <returns>The item min height.</returns>
        private double GetItemMinHeight()
        {
            var itemView = ItemToResize.View as FrameworkElement;
            if (itemView != null)
            {
                return itemView.MinHeight;
            }

            return 1;
        }

        #region IDisposable implement

        /// <summary>
        /// 清空
        /// </summary>
        public void Dispose()
        {
            // Disposing aborts, so an operation that was never committed is cancelled.
            this.Abort();
        }

        #endregion
    }
}
