/*
 * Drives an interactive resize of one design item. Start opens a resize PlacementOperation and
 * builds a GraphicAlgorithm from the item's original bounds, the drag alignment and its graphic
 * parameters. Each Resize call turns a drag delta into a size, limits it through ProcessNewSize,
 * converts it to a rounded bound and applies it. Commit or Abort then closes the operation.
 * Operation and GraphicAlgorithm are state shared by these methods and are set only by Start, so
 * Start must run before Resize.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
    /// <summary>
    /// 实现图形尺寸改变的 <see cref="IResizeOperation"/>。
    /// </summary>
    /// <remarks>
    /// 封装了图形改变尺寸所需要的算法和处理逻辑。
    /// </remarks>
    public class ResizeOperation : IResizeOperation, IDisposable
    {
        /// <summary>
        /// 自主记录与控件比例隔离的宽高
        /// </summary>
        private readonly bool _isSameSize;

        /// <summary>
        /// 获取当前变化域的选中的 <see cref="DesignItem"/>。
        /// </summary>
        protected DesignItem ItemToResize { get; private set; }

        /// <summary>
        /// 获取当前变化域的 <see cref="ICSharpCode.WpfDesign.PlacementOperation"/> 。
        /// </summary>
        protected PlacementOperation Operation { get; set; }

        /// <summary>
        /// 获取指示尺寸改变逻辑的 <see cref="Algorithm.GraphicAlgorithm"/> 对象。
        /// </summary>
        protected GraphicAlgorithm GraphicAlgorithm { get; set; }

        /// <summary>
        /// 初始化 <see cref="ResizeOperation"/> 实例。
        /// </summary>
        /// <param name="itemToResize">需要改变尺寸的图形。</param>
        public ResizeOperation(DesignItem itemToResize)
            : this(itemToResize, false)
        {
        }

        /// <summary>
        /// 初始化 <see cref="ResizeOperation"/> 实例。
        /// </summary>
        /// <param name="itemToResize">需要改变尺寸的图形。</param>
        /// <param name="isSameSize">记录宽高比</param>
        public ResizeOperation(DesignItem itemToResize, bool isSameSize)
        {
            // A null item is rejected here so that every later member can dereference ItemToResize
            // without checking it.
            if (itemToResize == null)
            {
                throw new ArgumentNullException("itemToResize");
            }
            ItemToResize = itemToResize;
            _isSameSize = isSameSize;
        }

        #region IResizeOperation 成员

        /// <summary>
        /// 开始图形改变尺寸的操作。
        /// </summary>
        /// <param name="alignment">改变尺寸时使用的拖动方向对齐方式。</param>
        public virtual void Start(PlacementAlignment alignment)
        {
            // The operation is started for exactly one item, which is why the following lines read
            // PlacedItems[0].
            Operation = PlacementOperation.Start(new[] { ItemToResize }, PlacementType.Resize);
            Operation.PlacedItems[0].ResizeThumbAlignment = alignment;
            // The algorithm is built from the bounds the item had when the drag began plus the
            // alignment; Resize later reads its GraphicBound, GraphicParam and DragAlignment back.
            GraphicAlgorithm = new GraphicAlgorithm(
                  Operation.PlacedItems[0].OriginalBounds,
                  alignment,
                  DesignItemExtension.CreateGraphicParam(ItemToResize));
        }

        /// <summary>
        /// 图形改变尺寸拖动。
        /// </summary>
        /// <param name="delta">拖动的偏移量。</param>
        public virtual void Resize(Vector delta)
        {
            // The candidate size comes from the algorithm's current bound size, the drag delta,
            // the graphic parameters and the alignment.
            Size newSize = GraphicAlgorithm.GetNewSize(GraphicAlgorithm.GraphicBound.Size, delta, GraphicAlgorithm.GraphicParam, GraphicAlgorithm.DragAlignment);
            // Limiting happens before DragTo, so the resulting rectangle is computed from the
            // already clamped size.
            ProcessNewSize(ref newSize);
            Rect newSizeRect = GraphicAlgorithm.DragTo(newSize).Round();
            // When DragTo yields an empty rect there is no bound to apply, and the item is left
            // unchanged for this delta.
            if (newSizeRect == Rect.Empty)
            {
                return;
            }
            ResizeCore(newSizeRect);
        }

        /// <summary>
        /// 根据新的大小，调整图形的位置或大小。
        /// </summary>
        /// <param name="newBound">根据所选拖动点Drag Point计算到的新的图形位置。</param>
        protected virtual void ResizeCore(Rect newBound)
        {
            // 手动改点Resize              
            PointsGraphicsBase pointsGraphicsBase = ItemToResize.View as PointsGraphicsBase;
            // Point-based shapes recompute their own points from the new bound. The point string
            // is written back into the design property so the change is recorded on the item.
            // Placement is then applied with false, whereas other views use true.
            if (pointsGraphicsBase != null)
            {
                pointsGraphicsBase.ChangeBounds(newBound);
                ItemToResize.Properties.GetProperty(PointsGraphicsBase.PointCollectionStringProperty).SetValue(pointsGraphicsBase.PointCollectionString);
                DesignBounds.PlacementBounds.ApplyPlacementPositions(Operation, new[] { newBound }, false);
            }
            else
            {
                DesignBounds.PlacementBounds.ApplyPlacementPositions(Operation, new[] { newBound }, true);
            }
        }

        /// <summary>
        /// 结束图形改变尺寸的操作。
        /// </summary>
        public virtual void Commit()
        {
            // Clearing Operation makes repeated Commit or Abort calls no-ops, and a later Dispose
            // does not abort an operation that was already committed.
            if (Operation != null)
            {
                Operation.Commit();
                Operation = null;
            }
        }

        /// <summary>
        /// 取消图形改变尺寸的操作。
        /// </summary>
        public virtual void Abort()
        {
            if (Operation != null)
            {
                Operation.Abort();
                Operation = null;
            }
        }

        /// <summary>
        /// This is an overridable hook that clamps each dimension to the view's minimum. For
        /// example, a minimum of 10x10 turns 4x20 into 10x20. It may then restrict the size
        /// further.
        /// </summary>
        protected virtual void ProcessNewSize(ref Size newSize)
        {
            double minWidth = GetMinWidth();
            double minHeight = GetMinHeight();
            if (newSize.Width < minWidth)
            {
                newSize.Width = minWidth;
            }
            if (newSize.Height < minHeight)
            {
                newSize.Height = minHeight;
            }
            // 控件比例can非1时控件size变化与图形bound间存在误差，通过重置size绕开控件变化影响图形bound
            if (_isSameSize)
            {
                // The restriction uses the drag alignment and a ratio argument of 1.0, and it is
                // applied only after the minimum clamping.
                newSize = Algorithm.GraphicAlgorithm.GetRestrictSize(newSize, GraphicAlgorithm.DragAlignment, 1.0);
            }
        }

        /// <summary>
        /// WPF's MinWidth defaults to 0, so an element with no minimum set imposes a floor of 0.
        /// Views that are not FrameworkElements get a floor of 1.
        /// </summary>
        private double GetMinWidth()
        {
            var pc = ItemToResize.View as FrameworkElement;
            if (pc != null)
            {
                return pc.MinWidth;
            }
            return 1;
        }

        /// <summary>
        /// Same rule as GetMinWidth, applied to height.
        /// </summary>
        private double GetMinHeight()
        {
            var pc = ItemToResize.View as FrameworkElement;
            if (pc != null)
            {
                return pc.MinHeight;
            }
            return 1;
        }

        #endregion IResizeOperation 成员

        #region IDisposable 成员

        /// <summary>
        /// 执行与释放或重置非托管资源相关的应用程序定义的任务。
        /// </summary>
        public void Dispose()
        {
            // Disposing aborts any operation that is still open; after Commit or Abort it does
            // nothing.
            Abort();
        }

        #endregion IDisposable 成员
    }
}
