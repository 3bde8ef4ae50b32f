/*
 * Resizes one design item interactively: Start stores the drag alignment, the original bounds and
 * a rotated anchor point, Resize turns each drag delta into preview bounds on the current view,
 * and Commit ends the preview and applies the last delta through a ResizeOperation. Start must
 * come first, as Resize and Commit read its state; Abort and Dispose only end the preview.
 */
using System;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Algorithm;

namespace ResizeOperations {
    /// <summary>
    /// Implements operations for resizing components.
    /// </summary>
    internal class DesignItemResizer : IResizeOperation, IDisposable {
        readonly DesignItem itemToResize;
        PlacementAlignment dragAlignment;
        Rect itemToResizeOriginBounds;
        Vector totalRealDragVector;
        /// <summary>
        /// Anchor point from Start, already rotated and translated into document coordinates; new
        /// bounds are built around it.
        /// </summary>
        Point fixedPointF;

        IResizableView ResizableView {
            // Fetched again on every access, so each call talks to whatever view the services hold
            // at that moment.
            get { return (IResizableView)itemToResize.Services.GetCurrentView(); }
        }

        public DesignItemResizer(DesignItem itemToResize) {
            if (itemToResize == null)
                throw new ArgumentNullException("itemToResize");
            this.itemToResize = itemToResize;
        }

        /// <summary>
        /// 命令开始
        /// </summary>
        /// <param name="alignment"></param>
        public void Start(PlacementAlignment alignment) {
            var v = itemToResize.View as FrameworkElement;
            this.dragAlignment = alignment;
            this.itemToResizeOriginBounds = v.XamlBounds();
            var cc = itemToResize.GetGraphicParam();
            this.fixedPointF = GetFixedPointF(dragAlignment,itemToResizeOriginBounds,cc);
            // A DesignContextHandler is started with the graphic parameters as well; any other
            // view gets only the original bounds.
            if (ResizableView is DesignContextHandler)
                ((DesignContextHandler) ResizableView).StartChange(itemToResizeOriginBounds,cc);
            else
                ResizableView.Start(itemToResizeOriginBounds);
        }

        /// <summary>
        ///获取指定的对齐方式相对于<paramref name="bounds"/>的位置
        /// </summary>
        /// <returns></returns>
        private static Point GetFixedPointF(PlacementAlignment alignment,Rect bounds,GraphicParam rotate) {
            var fixedPoint = AlignmentCalculator.GetAbsoluteFixedPoint(alignment);
            // Scales the alignment fraction by the item size, e.g. (0.5, 1) on a 200 by 80 item
            // gives (100, 80), then rotates it and shifts it by the top-left corner.
            var fixedPointTF = new Point(fixedPoint.X * bounds.Width, fixedPoint.Y * bounds.Height);
            var m = GraphicAlgorithm.GetRotateMatrix(bounds.Size, rotate);
            m.Translate(bounds.Left, bounds.Top);
            return m.Transform(fixedPointTF);
        }
        /// <summary>
        /// Resizes the component preview by the given drag distance.
        /// </summary>
        /// <param name="delta">Distance to resize the component. The <see cref="PlacementAlignment"/> specified in the Start method determines whether
        /// this distance gets added to Width, Height or both.</param>
        public void Resize(Vector delta) {
            // Overwritten, not added to: delta is treated as the full drag since Start, and Commit
            // replays only the last value.
            this.totalRealDragVector = delta;
            var gp = itemToResize.GetGraphicParam();
            var fp = AlignmentCalculator.GetRelativeFixedPoint(this.dragAlignment);
            // Mirrors the relative point, e.g. (0, 0) becomes (1, 1), before it is passed to
            // GetNewBound.
            fp = new Point(1-fp.X,1-fp.Y);
            var newSize = GraphicAlgorithm.GetNewSize(this.itemToResizeOriginBounds.Size, delta, gp, this.dragAlignment); //新的大小
            var newBound = GraphicAlgorithm.GetNewBound(this.fixedPointF, fp, gp, newSize);
            ResizableView.UpdateBounds(newBound);
        }

        public void Commit() {
            ResizableView.End();
            // The preview ends first, then the real change is applied; if Resize never ran, the
            // delta is a zero vector.
            ResizeItem(this.totalRealDragVector);
        }

        public void Abort() {
            ResizableView.End();
        }

        #region DesignItem changes
        void ResizeItem(Vector delta) {
            using (var op = new ResizeOperation(itemToResize)) {
                op.Start(dragAlignment);
                op.Resize(delta);
                op.Commit();
            }
        }
        #endregion

        public void Dispose() {
            Abort();
        }
    }
}
